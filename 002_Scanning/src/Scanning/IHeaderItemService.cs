/*
 * Builds ListItem lists for one ParameterType, either from a link id or from LinkRecord rows;
 * Initialize receives the header parameter types.
 */
using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    interface IHeaderItemService
    {
        void Initialize(HashSet<HeaderParameterType> headerParameterTypes);

        List<ListItem> GetItems(int linkId, ParameterType parameter);

        List<ListItem> GetRowsItems(List<LinkRecord> rows, ParameterType parameter);
    }
}
