/*
 * Filter over RedirectResultRow lists that produces RowPayload results, filtered through an editor
 * view model or reset. Initialize receives the redirect parameters, and IsFiltered changes are
 * announced by event.
 */
using System;
using System.Collections.Generic;
using VelneRio.Models.Types;

namespace Scanning
{
    interface IRedirectFilter
    {
        event Action<Boolean> IsFilteredChanged;
        Boolean IsFiltered { get; }

        void Initialize(HashSet<RedirectParameterType> redirectParameters);

        FilterEditorViewModel GetFilterViewModel();

        List<RowPayload> Filter(List<RedirectResultRow> items, FilterEditorViewModel filter);
        
        List<RowPayload> Reset(List<RedirectResultRow> items);
    }
}
