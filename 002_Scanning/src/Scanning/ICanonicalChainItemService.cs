/*
 * Builds ScanItem lists either for one link id or for LinkRecord rows; Initialize receives the
 * canonical chain parameter set.
 */
using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    interface ICanonicalChainItemService
    {
        void Initialize(HashSet<CanonicalChainParameterType> parameters);

        List<ScanItem> GetItems(int linkId);

        List<ScanItem> GetRowsItems(List<LinkRecord> rows);
    }
}
