/*
 * Fills the parameter cells of scan item rows. Refresh caches columns for the parameters in the
 * current scan settings, and the public InitRow uses that cache, so Refresh must run first.
 * RefreshRows instead builds columns from a given filter and refills every item in the list. Each
 * cell gets the item's value or the column default, plus a style taken from the highest severity
 * among the errors that match the column.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VelneRio.Models.Scan;
using VelneRio.Models.Types;

namespace Scanning
{
    internal sealed partial class ScanRowPresenter : IScanItemRowsUpdater
    {
        private readonly ISettingsProvider _settings;
        private readonly IParameterInfoProvider _parameters;
        private readonly IErrorInfoProvider _errors;
        private readonly ISeverityStyleProvider _colorService;

        /// <summary>
        /// Null until Refresh runs, and replaced as a whole on each later call.
        /// </summary>
        private ParameterColumn[] _fillModels;

        public ScanRowPresenter(
            ISettingsProvider settings,
            IParameterInfoProvider parameters,
            IErrorInfoProvider errors,
            ISeverityStyleProvider colorService)
        {
            _settings = settings;
            _parameters = parameters;
            _errors = errors;
            _colorService = colorService;
        }

        public void Refresh()
        {
            _fillModels = GetFillModels(_settings.Scan.Parameters);
        }

        public void InitRow(ScanItemModel scanItem)
        {
            InitRow(scanItem, _fillModels);
        }

        public void RefreshRows(List<ScanItemModel> scanItems, ParameterFilter parametersState)
        {
            // A null or empty list returns before the filter is read, so a null parametersState
            // causes no error in that case.
            if (null == scanItems || 0 == scanItems.Count)
            {
                return;
            }

            var fillModels = GetFillModels(parametersState.Parameters);

            foreach (var scanItem in scanItems)
            {
                InitRow(scanItem, fillModels);
            }
        }

        private void InitRow(ScanItemModel scanItem, ParameterColumn[] fillModels)
        {
            // An existing row is reused, so refilling overwrites its cells in place. Otherwise a
            // new record is created with the error count as it stands now.
            var row = scanItem.Row ?? new LinkRecord(scanItem.Id, scanItem.Errors.Count, scanItem);

            var errors = scanItem.Errors
                .Select(GetErrorInfo)
                .ToList();

            ParameterColumn fillModel;

            for (var i = 0; i < fillModels.Length; i++)
            {
                fillModel = fillModels[i];

                object paramValue;

                // A parameter missing from the item falls back to the column default rather than
                // being left out.
                if (!scanItem.Params.TryGetValue(fillModel.Parameter, out paramValue))
                {
                    paramValue = fillModel.DefaultValue;
                }

                var parameters = row.Parameters as IDictionary<string, object>;

                // Keying by column name keeps one cell per parameter, and a refill replaces that
                // cell.
                parameters[fillModel.Name] = fillModel.CreateCell(paramValue, GetParameterStyle(errors, fillModel.Parameter));
            }

            scanItem.InitRow(row);
        }

        private Style GetParameterStyle(List<IssueRecord> errors, ParameterType parameter)
        {
            if (0 < errors.Count)
            {
                var errorsFiltered = errors
                    .Where(e => e.Parameter == parameter || parameter == ParameterType.URL)
                    .ToList();

                if (0 < errorsFiltered.Count)
                {
                    return _colorService.GetStyle(errorsFiltered.Max(error => error.Severity));
                }

            }

            // With no errors, or none matching, the cell gets no severity style.
            return null;
        }

        private partial class ParameterColumn : ColumnBase2
        {
            public ParameterColumn(string title, ParameterType parameter, object defaultValue, string toolTip, CellType cellType) :
                base(title, defaultValue, toolTip, cellType)
            {
                Parameter = parameter;
            }
        }
    }
}
