/*
 * Exports a data grid to a file the user chooses. It collects the visible columns in display
 * order, asks for a target path and format, then runs the matching exporter on a background thread
 * while a preloader message is shown. The exporter is resolved from the service locator by the
 * chosen export type. Aborting or failing removes the partial file and resets the application
 * status to Ready.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using VelneRio.Components.Controls.DataGridColumns;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Extensions;
using VelneRio.Models.Types;
using VelneRio.Properties;
using VelneRio.ViewHelper;

namespace Scanning
{
    internal sealed class DataGridExporter : IGridExporter
    {
        private readonly ExportModule _dialogs;
        private readonly ISettingsProvider _settings;

        public DataGridExporter(ExportModule dialogs, ISettingsProvider settings)
        {
            _dialogs = dialogs;
            _settings = settings;
        }

        public void Export(BaseDataGrid dataGrid, string baseResourceKey, string typeName)
        {
            // Output column order follows DisplayIndex, so columns reordered by the user export as
            // shown, and hidden columns are left out.
            var columns = dataGrid.Columns.Cast<BaseDataGridTextColumn>().Where(c => c.IsVisible)
                .OrderBy(c => c.DisplayIndex).Select(c => c.Type).ToList();
            if (columns.Count == 0)
            {
                _dialogs.ShowWarning(() => Resources.Warning_Export_TextBlock_SelectAnyColumns, null, false);
                return;
            }

            ExportType exportType;
            string filePath = _dialogs.ShowExportDialog(typeName, out exportType);
            // A blank path means no file was chosen, so nothing is exported.
            if (filePath.IsBlank()) return;

            var thread = new Thread(() =>
            {
                // Used by both the abort path and the error path. It removes the incomplete file,
                // ignoring any delete error, then sets the status back to Ready.
                Action cleanup = () =>
                {
                    try
                    {
                        File.Delete(filePath);
                    }
                    catch (Exception)
                    {
                    }
                    StatusNotifier.SetStatus(AppStatus.Ready);
                };
                try
                {
                    var rows = dataGrid.Items.Cast<ModelBase>().ToList();
                    ServiceLocator.Resolve<IRowsExporter>(exportType).Export(filePath, rows, columns, baseResourceKey);
                    AlertService.RaiseAlertShown(Alert.ExportIsSuccess);

                    // The exported file is opened only when the roaming setting asks for it, and
                    // only after success.
                    if (_settings.Roaming.OpenExportedFile) Process.Start(filePath);
                }
                catch (ThreadAbortException)
                {
                    cleanup();
                }
                catch (Exception ex)
                {
                    cleanup();
                    _dialogs.ShowWarning(() => ex.Message, null, false);
                }
                finally
                {
                    ((DialogViewModel2)_dialogs).RequestClosePreloader();
                }
            });
            // The worker thread is started through the callback handed to the message dialog, and
            // the finally block above closes the preloader when the work ends.
            bool? result = _dialogs.ShowMessage2(Resources.Preloader_Export_TextBlock_ExportToExcel, thread.Start, false);
            // Only an explicit false result counts as cancellation. Then the worker is aborted,
            // and its ThreadAbortException handler deletes the partial file.
            if (result == false)
            {
                thread.Abort();
                StatusNotifier.SetStatus(AppStatus.Ready);
            }
        }
    }
}
