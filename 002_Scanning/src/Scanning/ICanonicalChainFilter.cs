/*
 * Filter over canonical chain ScanItem lists that produces ReportRow lists, filtered through an
 * editor view model or reset. Initialize receives the parameter set, and changes to IsFiltered are
 * announced through an event.
 */
using VelneRio.Models.Types;
using System;
using System.Collections.Generic;

namespace Scanning
{
    interface ICanonicalChainFilter
    {
        event Action<bool> IsFilteredChanged;

        bool IsFiltered { get; }

        void Initialize(HashSet<CanonicalChainParameterType> canonicalChainParameters);

        FilterEditorViewModel GetFilterViewModel();

        List<ReportRow> Filter(List<ScanItem> items, FilterEditorViewModel filter);

        List<ReportRow> Reset(List<ScanItem> items);
    }
}
