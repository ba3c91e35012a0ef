/*
 * Narrows an entity query to entities whose LinkId equals the Id of any given record; an empty
 * list matches nothing.
 */
using System.Collections.Generic;
using System.Linq;
using VelneRio.DomainModel.Entities;

namespace Scanning
{
	internal static class QueryFilter
	{
		public static IQueryable<T> Filter<T>(IQueryable<T> entities, List<LinkRecord> rows) where T : BaseDataEntity
		{
			List<int> ids = rows.Select(row => row.Id).ToList();
			return entities.Where(entity => ids.Contains(entity.LinkId));
		}
	}
}
