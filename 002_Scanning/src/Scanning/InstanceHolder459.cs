using System.Collections.Generic;
using System.Linq;
using VelbeZa;

namespace Scanning
{
	internal static class InstanceHolder459
	{
		public static List<string> a(IRobotsTxt robots)
		{
			return robots?.Sitemaps.ToList();
		}
	}
}
