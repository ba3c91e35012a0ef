/*
 * Refreshes rows from a ScanItem list, given the set of canonical chain parameter types.
 */
using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    interface ICanonicalChainRowsUpdater
    {
        void RefreshRows(List<ScanItem> items, HashSet<CanonicalChainParameterType> canonicalChainParameterTypes);
    }
}
