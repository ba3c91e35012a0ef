/*
 * Refreshes rows from header ListItem lists, given the set of header parameter types.
 */
using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    interface IHeaderRowsUpdater
    {
        void RefreshRows(List<ListItem> headerItems, HashSet<HeaderParameterType> headerParameterTypes);
    }
}
