/*
 * Builds IssueItem2 lists from a link id or from LinkRecord rows, and exposes string lookups keyed
 * by ParameterType, ErrorType and SeverityType. Initialize receives the issue parameter set.
 */
using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    interface IIssueItemService
    {
        Dictionary<ParameterType, string> Parameters { get; }

        Dictionary<ErrorType, string> Issues { get; }

        Dictionary<SeverityType, string> Severities { get; }

        void Initialize(HashSet<IssueParameterType> issueParameters);

        List<IssueItem2> GetItems(int linkId);

        List<IssueItem2> GetRowsItems(List<LinkRecord> rows);
    }
}
