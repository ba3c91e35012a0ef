/*
 * Refreshes rows from IssueItem2 items, given the issue parameter set.
 */
using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    interface IIssueRowsUpdater
    {
        void RefreshRows(List<IssueItem2> items, HashSet<IssueParameterType> issueParameters);
    }
}
