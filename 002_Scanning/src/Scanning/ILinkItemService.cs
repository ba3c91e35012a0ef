/*
 * Builds ItemModel lists for one ParameterType, either from a link id or from LinkRecord rows;
 * Initialize receives the link parameters.
 */
using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    interface ILinkItemService
    {
        void Initialize(HashSet<LinkParameterType> linkParameters);

        List<ItemModel> GetItems(int linkId, ParameterType parameter);

        List<ItemModel> GetRowsItems(List<LinkRecord> rows, ParameterType parameter);
    }
}
