using System.Collections.Generic;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Windows;

namespace Scanning
{
    /// <summary>
    /// Pushes the chosen parameters into the result grids, the rows, the filter editor, the issues
    /// panel and the overview. Each call passes the parameters shown before, so the grids add and
    /// remove only the columns that changed.
    /// </summary>
    internal sealed class SettingsApplier : ISettingsApplier
    {
        private readonly ISettingsProvider _settings;
        private readonly ScanDataGridsMainViewModel _dataGrids;
        private readonly ScanViewModel _scan;
        private readonly FilterViewModel _filter;
        private readonly IssuesViewModel _issues;
        private readonly OverviewViewModel _overview;
        private readonly IFilterService _filterService;
        private HashSet<ParameterType> _shown;

        public SettingsApplier(ISettingsProvider settings, ScanDataGridsMainViewModel dataGrids, ScanViewModel scan, FilterViewModel filter,
            IssuesViewModel issues, OverviewViewModel overview, IFilterService filterService)
        {
            _settings = settings;
            _dataGrids = dataGrids;
            _scan = scan;
            _filter = filter;
            _issues = issues;
            _overview = overview;
            _filterService = filterService;
        }

        public void ApplySettings(List<ParameterType> requiredUpdated = null)
        {
            ApplyProjectParameters(_settings.Scan.Parameters, requiredUpdated);
        }

        /// <summary>
        /// The parameters in requiredUpdated are shown besides the given ones: their values were
        /// just computed, as PageRank is after a crawl.
        /// </summary>
        public void ApplyProjectParameters(HashSet<ParameterType> parameters, List<ParameterType> requiredUpdated = null)
        {
            var shown = new HashSet<ParameterType>(parameters ?? _settings.Scan.Parameters);
            if (requiredUpdated != null)
                shown.UnionWith(requiredUpdated);

            var filter = new ParameterFilter(shown, _shown, false);
            _shown = shown;

            _dataGrids.InitializeScanColumns(filter);
            _scan.RefreshRows(filter);
            _filter.InitializeParameters(filter);
            _issues.ApplyParametersState(filter);
            _overview.ApplyParametersState(filter);
            _filterService.Refresh(filter);
        }
    }
}
