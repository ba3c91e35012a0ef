/*
 * Filter over IssueItem2 lists that produces IssueRow results, filtered through an editor view
 * model or reset. Initialize takes the issue parameter set together with an IIssueItemService, and
 * IsFiltered changes are announced by event.
 */
using System;
using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    interface IIssueFilter
    {
        event Action<Boolean> IsFilteredChanged;

        Boolean IsFiltered { get; }

        void Initialize(HashSet<IssueParameterType> issueParameters,  IIssueItemService itemService);

        FilterEditorViewModel GetFilterViewModel();
        
        List<IssueRow> Filter(List<IssueItem2> items, FilterEditorViewModel filter);

        List<IssueRow> Reset(List<IssueItem2> items);
    }
}
