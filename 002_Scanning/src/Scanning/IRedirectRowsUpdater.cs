/*
 * Refreshes rows from RedirectResultRow items, given the redirect parameter types.
 */
using VelneRio.Models.Types;
using System.Collections.Generic;

namespace Scanning
{
    interface IRedirectRowsUpdater
    {
        void RefreshRows(List<RedirectResultRow> items, HashSet<RedirectParameterType> redirectParameterTypes);
    }
}
