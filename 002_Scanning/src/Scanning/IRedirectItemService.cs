/*
 * Builds RedirectResultRow lists either from a link id or from LinkRecord rows; Initialize
 * receives the redirect parameter types.
 */
using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    interface IRedirectItemService
    {
        void Initialize(HashSet<RedirectParameterType> redirectParameterTypes);

        List<RedirectResultRow> GetItems(int linkId);

        List<RedirectResultRow> GetRowsItems(List<LinkRecord> rows);
    }
}
