/*
 * Shows the save dialog for exporting problem URLs and the captcha dialog, and passes requests on
 * to the XML sitemap module. ShowExportDialog builds a suggested name through
 * CreateSuggestFileName and GetNonExistentFileName, then runs a save dialog on the UI thread. It
 * forces the extension of the chosen filter and stores the folder and filter index in local
 * settings, which the next call reads back. Filter index 1 means CSV and 2 means XLSX in every
 * method here.
 */
using VelneRio.Models;
using VelneRio.Models.Settings;
using VelneRio.Models.Types;
using VelneRio.Views.Dialogs;
using Microsoft.Win32;
using System.IO;
using System;

namespace Scanning
{
    sealed class ExportModule : DialogViewModel2
    {
        private readonly IScanModelHolder _scanModelBridge;
        private readonly ISettingsProvider _settings;
        private readonly XmlSitemapModule _xmlSitemapModule;

        public ExportModule(IScanModelHolder scanModelBridge, ISettingsProvider settings, XmlSitemapModule xmlSitemapModule)
        {
            _scanModelBridge = scanModelBridge;
            _settings = settings;
            _xmlSitemapModule = xmlSitemapModule;
        }

        public string ShowExportDialog(string fileName, out ExportType exportType)
        {
            var suggestFileName = CreateSuggestFileName(fileName);
            string filePath = null;
            int filterIndex = -1;
            // The delegate writes filePath and filterIndex, which are read after RunOnUiThread
            // returns, so the result depends on the dialog having closed by then.
            RunOnUiThread(new System.Action(delegate
            {
                var fileDialog = new SaveFileDialog();
                fileDialog.FileName = suggestFileName;
                fileDialog.Filter = "Csv (*.csv)|*.csv|Excel (*.xlsx)|*.xlsx";
                var localSettings = _settings.Local;
                if (!string.IsNullOrEmpty(localSettings.LastExportFolderPath))
                {
                    fileDialog.InitialDirectory = localSettings.LastExportFolderPath;
                }
                // Filter indices are 1-based, so a stored 0 means no earlier choice and the dialog
                // keeps its default filter.
                if (localSettings.LastExportFilterIndex > 0)
                {
                    fileDialog.FilterIndex = localSettings.LastExportFilterIndex;
                }
                // Cancelling leaves filePath null, and the check after the delegate turns that
                // into ExportType.None and a null return.
                if (fileDialog.ShowDialog() != true)
                {
                    return;
                }
                filePath = fileDialog.FileName;
                filterIndex = fileDialog.FilterIndex;
                var extension = Path.GetExtension(filePath);
                var exportFormat = ConvertFilterIndexToExtension(filterIndex);
                // Path.GetExtension returns the leading dot while the converter returns the
                // extension without it, so this comparison never matches and the extension is
                // always replaced: 'report.txt' with filter 2 becomes 'report.xlsx'.
                if (extension != exportFormat)
                {
                    filePath = Path.ChangeExtension(filePath, exportFormat);
                }
                // Remembering folder and filter lets the next dialog open there, and lets
                // GetNonExistentFileName look in that folder for name clashes.
                localSettings.LastExportFolderPath = Path.GetDirectoryName(filePath);
                localSettings.LastExportFilterIndex = filterIndex;
            }));
            if (string.IsNullOrEmpty(filePath))
            {
                exportType = ExportType.None;
                return null;
            }
            if (filterIndex == 1)
                exportType = ExportType.CSV;
            else if (filterIndex == 2)
                exportType = ExportType.XLSX;
            else
                throw new Exception("Wrong file filter index: " + filterIndex);
            return filePath;
        }

        private string CreateSuggestFileName(string fileName)
        {
            // The placeholders are the current time, the project's root name, the data type enum
            // value and the caller's fileName, which is appended last.
            var fileNamePattern = "{0:dd_MM_yyyy_HH_mm_ss}_{1}_{2}_problem_urls{3}";
            var projectModel = _scanModelBridge.GetScanModel().ProjectModel;

            // DateTime.Now is written with underscores only, so the name holds no ':' or '/'.
            var suggestFileName = string.Format(fileNamePattern, DateTime.Now, projectModel.RootName, DownloadedDataType.SitemapUrls, fileName);

            suggestFileName = GetNonExistentFileName(suggestFileName);
            return suggestFileName;
        }

        private string GetNonExistentFileName(string fileName)
        {
            var localSettings = _settings.Local;
            // With no stored folder or filter there is nowhere to check for clashes, so the name
            // is returned unchanged.
            if (string.IsNullOrEmpty(localSettings.LastExportFolderPath) || localSettings.LastExportFilterIndex == 0)
            {
                return fileName;
            }
            var uniqueFileName = fileName;
            var extension = ConvertFilterIndexToExtension(localSettings.LastExportFilterIndex);
            // The counter is pre-incremented, so the first candidate carries 2 and later ones 3, 4
            // and so on. Each candidate is built from the original fileName, not from the previous
            // candidate, and the loop stops at the first one that does not exist with the stored
            // filter's extension.
            var counter = 1;
            while (File.Exists(Path.ChangeExtension(Path.Combine(localSettings.LastExportFolderPath, uniqueFileName), extension)))
            {
                uniqueFileName = string.Concat(fileName, StringTable.Get(2809), ++counter, StringTable.Get(2756));
            }
            return uniqueFileName;
        }

        /// <summary>
        /// Maps the 1-based dialog filter index to an extension without a dot; any other index
        /// throws.
        /// </summary>
        private string ConvertFilterIndexToExtension(int filterIndex)
        {
            switch (filterIndex)
            {
                case 1: return "csv";
                case 2: return "xlsx";
                default: throw new Exception("Wrong file filter index: " + filterIndex);
            }
        }

        public CaptchaResult ShowCaptchaDialog(byte[] imageBytes)
        {
            var viewModel = ServiceLocator.Resolve<ImageTextDialog>();
            bool? result = null;
            RunOnUiThread(delegate
            {
                viewModel.Initialize(imageBytes);
                var dialog = new CaptchaDialog(viewModel);
                result = ShowDialog(dialog, false);
            });
            // The view model is resolved outside the UI delegate and read afterwards, supplying
            // the confirmation flag from its WorkTask and the entered Text.
            return new CaptchaResult(result, viewModel.WorkTask, viewModel.Text);
        }

        public void RequestClosePreloader()
        {
            // Opening the sitemap dialog here is governed by a roaming setting; when it is off
            // nothing happens.
            if(!RoamingSettings.OpenXMLWindowWhenAddedAllURLs)
            {
                return;
            }
            RunOnUiThread(OpenXmlSitemapDialog);
        }

        public void RunDefaultAction()
        {
            // Delegates to the sitemap module, which only refreshes a sitemap dialog that is
            // already open.
            _xmlSitemapModule.RequestClosePreloader();
        }

        private void OpenXmlSitemapDialog()
        {
            _xmlSitemapModule.OpenCommand.Execute(null);
        }
    }
}
