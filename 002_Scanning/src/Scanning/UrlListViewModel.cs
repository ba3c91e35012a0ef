/*
 * Backs a dialog for editing a list of URL entries shown in a data grid. The constructor wires the
 * commands and loads the saved list. Each bulk action (load files, paste, remove duplicates,
 * delete, clear, save) creates a fresh CustomListTaskManager, copies URLs inside RunOnUiThread,
 * hands the copy to IUrlListService and replaces the collection with the result. The TaskManager
 * property always holds the most recently created task manager: most Can* checks read its
 * IsWorking, and SaveTxtFile and OK await its WorkTask. OK commits or cancels any grid edit,
 * removes duplicates, saves through the service and records the first domain and count before
 * setting DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using VelneRio.Components.Controls.DataGrids;
using VelneRio.Models.Settings;
using VelneRio.Properties;
using VelneRio.ViewModels.Dialogs.CustomList;
using Xceed.Wpf.DataGrid;

namespace Scanning
{
    internal sealed class UrlListViewModel : DialogViewModel
    {
        #region Construction
        public UrlListViewModel(IUrlListService urlsService)
        {
            _urlsService = urlsService;
            {
                // TaskManager is assigned before the commands exist, so every Can* method that
                // reads TaskManager.IsWorking finds a non-null manager from the start.
                TaskManager = new CustomListTaskManager();

                AddURLCommand = new RelayCommand(AddURL, CanAddURL);
                BeginEditCommand = new RelayCommand(BeginEdit, CanBeginEdit);
                CancelEditCommand = new RelayCommand(CancelEdit, CanCancelEdit);
                DeleteDuplicatesCommand = new RelayCommand(DeleteDuplicates, CanDeleteDuplicates);
                DeleteURLCommand = new RelayCommand(DeleteURL, CanDeleteURL);
                OKCommand = new RelayCommand(OK, CanOK);
                OpenURLInBrowserCommand = new RelayCommand(OpenURLInBrowser, CanOpenURLInBrowser);
                PasteURLsCommand = new RelayCommand(PasteURLs, CanPasteURLs);
                SaveTxtFileCommand = new RelayCommand(SaveTxtFile, CanSaveTxtFile);
                UploadTxtFileURLsCommand = new RelayCommand(UploadTxtFileURLs, CanUploadTxtFileURLs);
                ViewSourcePageCommand = new RelayCommand(ViewSourcePage, CanViewSourcePage);
                ClearAllCommand = new RelayCommand(ClearAll, CanClearAll);

                // SetURLs(null) installs an empty collection first, so URLs.Count in
                // CanDeleteDuplicates, CanClearAll and CanSaveTxtFile never sees null before
                // LoadSaved replaces it.
                SetURLs(null);
                LoadSaved();
            }
        }
        #endregion Construction

        #region Command properties
        public ICommand OpenURLInBrowserCommand { get; private set; }

        public ICommand ViewSourcePageCommand { get; private set; }

        public ICommand CancelEditCommand { get; private set; }

        public ICommand BeginEditCommand { get; private set; }

        public ICommand AddURLCommand { get; private set; }

        public ICommand DeleteURLCommand { get; private set; }

        public ICommand UploadTxtFileURLsCommand { get; private set; }

        public ICommand PasteURLsCommand { get; private set; }

        public ICommand DeleteDuplicatesCommand { get; private set; }

        public ICommand ClearAllCommand { get; private set; }

        public ICommand SaveTxtFileCommand { get; private set; }

        public ICommand OKCommand { get; private set; }
        #endregion Command properties

        #region URLs
        private readonly IUrlListService _urlsService;

        public ObservableRangeCollection<UrlEntry> URLs
        {
            get { return _urls; }
            // SetProperty replaces the whole collection rather than editing it, so bindings see a
            // new instance each time SetURLs runs.
            set { SetProperty(ref _urls, value, StringTable.a(1252)); }
        }
        #endregion URLs

        #region TaskManager
        public CustomListTaskManager TaskManager
        {
            get { return _taskManager; }
            set { SetProperty(ref _taskManager, value, StringTable.a(1249)); }
        }
        #endregion TaskManager

        #region Status bars
        public bool IsWorking
        {
            get { return _isWorking; }
            private set { SetProperty(ref _isWorking, value, StringTable.a(2228)); }
        }

        public string WorkTask
        {
            get { return _statusMassage; }
            private set { SetProperty(ref _statusMassage, value, StringTable.a(1269)); }
        }
        #endregion Status bars

        #region DataGrid
        private BaseDataGrid _dataGrid;
        private List<UrlEntry> _selectedRows;
        private bool _hasSelected;
        private UrlEntry _singleRow;

        /// <summary>
        /// AddURL, BeginEdit, CancelEdit and OK use _dataGrid without a null check, so this must
        /// run before those commands execute. A second call subscribes to the new grid while the
        /// old grid's subscription stays in place.
        /// </summary>
        public void AttachDataGrid(BaseDataGrid dataGrid)
        {
            _dataGrid = dataGrid;
            _dataGrid.SelectionChanged += DataGrid_SelectionChanged;
        }

        /// <summary>
        /// The service merges the files into a copy of the current list and reports through
        /// statusBar. The collection is replaced only when that summary has results.
        /// </summary>
        public void LoadUrlsFromFiles(string[] fileNames)
        {
            CustomListTaskManager loadActionStatusBar = CreateTaskManager(Resources.CustomList_StatusBar_Status_TextBlock_LoadingURLsFromFiles);
            loadActionStatusBar.RunOnUiThread(() =>
            {
                List<UrlEntry> currentURLs = null;
                // Reads URLs through RunOnUiThread and works on the copied list, so the service
                // never touches the bound collection.
                RunOnUiThread(() => currentURLs = URLs.ToList());

                List<UrlEntry> urls = _urlsService.LoadTxtFile(currentURLs, fileNames, out var statusBar);

                // When the summary has no results, the task manager shows the FilesIsEmpty message
                // and the existing list stays as it was.
                if (!statusBar.HasResults())
                {
                    loadActionStatusBar.ExecuteWithErrorMessage(() => Resources.CustomList_StatusBar_Status_TextBlock_FilesIsEmpty);
                    return;
                }

                RunOnUiThread(() =>
                {
                    SetURLs(urls);
                });
                loadActionStatusBar.BindStatusBar(new CustomListSummary(statusBar));
            });
        }
        #endregion DataGrid

        #region Loading Saved
        private void LoadSaved()
        {
            // Runs LoadSavedURLs under a task manager with the LoadingSaved status, making
            // IsWorking true so the commands that check it stay disabled while loading.
            CreateTaskManager(Resources.CustomList_StatusBar_Status_TextBlock_LoadingSaved).RunOnUiThread(LoadSavedURLs);
        }

        private void LoadSavedURLs()
        {
            List<UrlEntry> savedURLs = _urlsService.Load();
            RunOnUiThread(() =>
            {
                SetURLs(savedURLs);
            });
        }
        #endregion Loading Saved

        #region Grid navigation

        private void OpenURLInBrowser(object parameter)
        {
            // Repeats the CanOpenURLInBrowser test, so a direct call with no single selected row,
            // or with an empty URL, does nothing.
            if (_singleRow == null || String.IsNullOrEmpty(_singleRow.URL))
            {
                return;
            }

            CustomListTaskManager openStatusBar = CreateTaskManager(Resources.CustomList_StatusBar_Status_TextBlock_OpeningURL);
            openStatusBar.RunOnUiThread(() =>
            {
                // Only a URL that WebHelper can parse reaches GoUrl; anything else shows the
                // InvalidURL message instead.
                Uri uri = WebHelper.ParseUriOrNull(_singleRow.URL);
                if (uri != null)
                {
                    GoUrl(uri.ToString());
                    return;
                }

                openStatusBar.ExecuteWithErrorMessage(() => Resources.CustomList_StatusBar_Status_TextBlock_InvalidURL);
            });
        }

        private void ViewSourcePage(object parameter)
        {
            if (_singleRow == null || String.IsNullOrEmpty(_singleRow.URL))
            {
                return;
            }

            OpenViewPageSourceDialog(_singleRow.URL);
        }
        #endregion Grid navigation

        #region Grid editing

        private void AddURL(object parameter)
        {
            // Picks the last row whose URL parses and has an HTTP scheme; rows with empty or
            // non-HTTP URLs are skipped.
            UrlEntry lastRow = URLs.ToList().LastOrDefault(r =>
            {
                if (String.IsNullOrEmpty(r.URL))
                {
                    return false;
                }
                Uri uri = WebHelper.ParseUriOrNull(r.URL);
                return uri != null && WebHelper.IsHttpScheme(uri);
            });

            string newURL = lastRow != null
                ? string.Concat(new Uri(lastRow.URL).GetLeftPart(UriPartial.Authority), StringTable.a(3127))
                : StringTable.a(2242);
            UrlEntry row = _urlsService.CreateNew(newURL);

            URLs.Add(row);

            // Selecting the new row fires DataGrid_SelectionChanged, which makes it _singleRow.
            _dataGrid.SelectedItem = row;
        }

        private void DeleteURL(object parameter)
        {
            if (_selectedRows == null)
            {
                return;
            }

            // Keeps the list captured at selection time. DataGrid_SelectionChanged assigns a new
            // list to _selectedRows, so later selection changes do not alter what is deleted or
            // reported.
            List<UrlEntry> deleteURLs = _selectedRows;
            CustomListTaskManager deleteActionStatusBar = CreateTaskManager(Resources.CustomList_StatusBar_Status_TextBlock_DeletingURL);
            deleteActionStatusBar.RunOnUiThread(() =>
            {
                // Up to 50 rows are removed one Remove call at a time. For example, 120 selected
                // rows go through a single RemoveRange call instead.
                const int limit = 50;
                int count = deleteURLs.Count;

                if (count <= limit)
                {
                    RunOnUiThread(() =>
                    {
                        foreach (UrlEntry row in deleteURLs)
                        {
                            URLs.Remove(row);
                        }
                    });
                }
                else
                {
                    RunOnUiThread(() =>
                    {
                        URLs.RemoveRange(deleteURLs);
                    });
                }
                // The summary lists the URLs of the deleted rows, taken from deleteURLs.
                CustomListSummary statusBar = new CustomListSummary();
                statusBar.SetDeletedUrls(deleteURLs.Select(r => r.URL).ToList());
                deleteActionStatusBar.BindStatusBar(statusBar);
            });
        }

        private void UploadTxtFileURLs(object parameter)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = StringTable.a(1275);
            openFileDialog.Multiselect = true;

            // The dialog opens in the remembered folder only when that folder is set and still
            // exists.
            string folderPath = base.LocalSettings.LastCustomListFolderPath;
            if (!string.IsNullOrWhiteSpace(folderPath) && Directory.Exists(folderPath))
            {
                openFileDialog.InitialDirectory = folderPath;
            }

            bool? result = openFileDialog.ShowDialog();
            if (result == true)
            {
                string[] filesCheck = openFileDialog.FileNames;
                if (filesCheck.Length != 0)
                {
                    // Remembers the directory of the first selected file for the next open or save
                    // dialog.
                    base.LocalSettings.LastCustomListFolderPath = Path.GetDirectoryName(filesCheck[0]);
                    LoadUrlsFromFiles(filesCheck);
                }
            }
        }

        private void PasteURLs(object parameter)
        {
            CustomListTaskManager pasteActionStatusBar = CreateTaskManager(Resources.CustomList_StatusBar_Status_TextBlock_CopingFromClipboard);
            pasteActionStatusBar.RunOnUiThread(() =>
            {
                List<UrlEntry> currentURLs = null;
                string text = null;
                RunOnUiThread(() =>
                {
                    currentURLs = URLs.ToList();
                    // Either Unicode or plain text qualifies. When the clipboard holds neither,
                    // text stays null and is passed on as null.
                    if (Clipboard.ContainsText(TextDataFormat.UnicodeText) || Clipboard.ContainsText(TextDataFormat.Text))
                    {
                        text = Clipboard.GetText();
                    }
                });

                // The service builds the new list from the current rows and the pasted text. An
                // empty result summary shows the ClipboadIsEmpty message and leaves the list
                // untouched.
                List<UrlEntry> urls = _urlsService.PasteURLsFromClipboard(currentURLs, text, out var statusBar);
                if (!statusBar.HasResults())
                {
                    pasteActionStatusBar.ExecuteWithErrorMessage(() => Resources.CustomList_StatusBar_Status_TextBlock_ClipboadIsEmpty);
                    return;
                }

                RunOnUiThread(() =>
                {
                    SetURLs(urls);
                });
                pasteActionStatusBar.BindStatusBar(new CustomListSummary(statusBar));
            });
        }

        private void DeleteDuplicates(object parameter)
        {
            // Passes a completed status as well as the working status, so the task manager carries
            // a message for when the run ends.
            CustomListTaskManager validationActionStatusBar = CreateTaskManager(Resources.CustomList_StatusBar_Status_TextBlock_ValidatingURLs, Resources.CustomList_StatusBar_Status_TextBlock_Validated);
            validationActionStatusBar.RunOnUiThread(() =>
            {
                List<UrlEntry> currentURLs = null;
                RunOnUiThread(() => currentURLs = URLs.ToList());

                List<UrlEntry> urls = _urlsService.DeleteDuplicates(currentURLs, out var statusBar);

                // The collection is replaced with the service result even when nothing was
                // removed. The summary is bound only when it has results.
                RunOnUiThread(() =>
                {
                    SetURLs(urls);
                });
                if (statusBar.HasResults())
                {
                    validationActionStatusBar.BindStatusBar(new CustomListSummary(statusBar));
                }
            });
        }

        private void ClearAll(object parameter)
        {
            CustomListTaskManager clearActionStatusBar = CreateTaskManager(Resources.CustomList_StatusBar_Status_TextBlock_CleaningALL);
            clearActionStatusBar.RunOnUiThread(() =>
            {
                CustomListSummary statusBar = new CustomListSummary();

                RunOnUiThread(() =>
                {
                    // The deleted URLs are collected in the same UI call that clears the list, so
                    // the summary matches exactly what was removed.
                    statusBar.SetDeletedUrls(URLs.Select(r => r.URL).ToList());
                    SetURLs(null);
                });
                clearActionStatusBar.BindStatusBar(statusBar);
                // The service's id counter is reset once the list is empty.
                _urlsService.ResetId();
            });
        }

        private async void SaveTxtFile(object parameter)
        {
            // DeleteDuplicates replaces TaskManager, so this await waits for that
            // duplicate-removal run before URLs.Count is checked.
            DeleteDuplicates(null);
            await TaskManager.WorkTask;

            if (URLs.Count != 0)
            {
                RunOnUiThread(SaveToTxtFile);
            }
        }

        private void SaveToTxtFile()
        {
            CustomListTaskManager saveActionStatusBar = CreateTaskManager(Resources.CustomList_StatusBar_Status_TextBlock_SavingInTXTFile, Resources.CustomList_StatusBar_Status_TextBlock_FileIsSaved);
            saveActionStatusBar.RunOnUiThread(() =>
            {
                List<UrlEntry> currentURLs = null;
                string filePath = null;

                RunOnUiThread(() =>
                {
                    currentURLs = URLs.ToList();

                    string firstDomain = GetFirstDomain(currentURLs);
                    // DateTime.Now and the host of the first HTTP URL fill the format. When
                    // GetFirstDomain returns null, string.Format inserts an empty string there.
                    string fileName = string.Format(StringTable.a(2864), DateTime.Now, firstDomain, StringTable.a(2827), StringTable.a(1191));
                    fileName = GetUniqueFileName(fileName);
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.FileName = fileName;
                    saveFileDialog.Filter = StringTable.a(1193);

                    string folderPath = base.LocalSettings.LastCustomListFolderPath;
                    if (!string.IsNullOrWhiteSpace(folderPath) && Directory.Exists(folderPath))
                    {
                        saveFileDialog.InitialDirectory = folderPath;
                    }

                    bool? result = saveFileDialog.ShowDialog();
                    // On cancel the preloader is closed. filePath stays null, and the check below
                    // ends the work without saving.
                    if (result != true)
                    {
                        saveActionStatusBar.RequestClosePreloader();
                        return;
                    }

                    filePath = saveFileDialog.FileName;
                    string convertString = Path.GetExtension(filePath);
                    string txtExtension = StringTable.a(1242);
                    // The comparison is ordinal, so any other extension keeps its text and gets
                    // the expected extension appended after it, for example "list.csv" becomes
                    // "list.csv" followed by that extension.
                    if (convertString != txtExtension)
                    {
                        filePath = filePath + txtExtension;
                    }
                    base.LocalSettings.LastCustomListFolderPath = Path.GetDirectoryName(filePath);
                });

                // A null path means the dialog was cancelled inside the UI call above.
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    return;
                }

                _urlsService.SaveToFile(currentURLs, filePath);

                RunOnUiThread(() =>
                {
                    // The saved file is opened with its associated program only when the roaming
                    // setting asks for it.
                    if (base.RoamingSettings.OpenSavedCustomListTextFile)
                    {
                        Process.Start(filePath);
                    }
                });
            });
        }
        #endregion Grid editing

        #region OK
        private async void OK(object parameter)
        {
            try
            {
                // Commits any in-progress grid edit. If committing throws, the edit is cancelled
                // so the save can continue with the last committed values.
                _dataGrid.EndEdit();
            }
            catch (Exception)
            {
                _dataGrid.CancelEdit();
            }

            // Duplicate removal runs and is awaited before SaveURLs, so the saved list and stored
            // count are already deduplicated.
            DeleteDuplicates(null);
            await TaskManager.WorkTask;

            RunOnUiThread(SaveURLs);
        }

        private void SaveURLs()
        {
            CreateTaskManager(Resources.CustomList_StatusBar_Status_TextBlock_Saving).RunOnUiThread(SaveURLsAndClose);
        }

        /// <summary>
        /// Saves a copy of URLs through the service, then stores the first HTTP host and the row
        /// count in LocalSettings. DialogResult is set to true only after that.
        /// </summary>
        private void SaveURLsAndClose()
        {
            List<UrlEntry> currentURLs = null;
            RunOnUiThread(() => currentURLs = URLs.ToList());

            _urlsService.Save(currentURLs);

            RunOnUiThread(() =>
            {
                base.LocalSettings.CustomUrlListFirstDomain = GetFirstDomain(currentURLs);
                base.LocalSettings.CustomUrlListCount = currentURLs.Count;
                LocalSettings.Save();

                DialogResult = true;
            });
        }
        #endregion OK

        #region Selected rows
        private void DataGrid_SelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            // Flags are cleared first, so an empty or null selection leaves _hasSelected false and
            // _singleRow null.
            _hasSelected = false;

            _singleRow = null;
            _selectedRows = _dataGrid.GetSelectedRows<UrlEntry>();
            if (_selectedRows == null || _selectedRows.Count == 0)
            {
                return;
            }

            _hasSelected = true;
            if (_selectedRows.Count == 1)
            {
                // _singleRow is set only for exactly one selected row. With two or more rows, the
                // browser and view-source commands stay disabled.
                _singleRow = _selectedRows[0];
            }
        }
        #endregion Selected rows

        #region Object changes

        private CustomListTaskManager _taskManager;

        private ObservableRangeCollection<UrlEntry> _urls;

        private bool _isWorking;

        private string _statusMassage;

        #endregion Object changes

        #region Commands
        #region Status bar
        /// <summary>
        /// Every call replaces the shared TaskManager, so the Can* checks and the awaits in
        /// SaveTxtFile and OK always see the latest operation.
        /// </summary>
        private CustomListTaskManager CreateTaskManager(string status, string completedStatus = null)
        {
            TaskManager = new CustomListTaskManager(status, completedStatus);
            return TaskManager;
        }
        #endregion Status bar

        #region Set URLs
        private void SetURLs(List<UrlEntry> urls)
        {
            // A null argument yields an empty collection rather than a null URLs, which the Can*
            // checks and ToList calls depend on.
            URLs = urls != null ? new ObservableRangeCollection<UrlEntry>(urls) : new ObservableRangeCollection<UrlEntry>();
        }
        #endregion Set URLs

        #region Set List name
        private string GetUniqueFileName(string fileName)
        {
            // Without a remembered folder there is nothing to check against, and the name is
            // returned as given.
            if (string.IsNullOrWhiteSpace(base.LocalSettings.LastCustomListFolderPath))
            {
                return fileName;
            }

            string extension = StringTable.a(1242);
            string uniqueFileName = fileName;
            int num = 1;
            // Checks only the remembered folder, not the folder finally picked in the dialog. The
            // returned name carries no extension.
            while (File.Exists(Path.Combine(base.LocalSettings.LastCustomListFolderPath, uniqueFileName) + extension))
            {
                // The suffix is always built from the original fileName: the first clash tries
                // number 2, the next tries 3, and so on, rather than stacking suffixes.
                uniqueFileName = string.Concat(fileName, StringTable.a(2809), ++num, StringTable.a(2756));
            }

            return uniqueFileName;
        }
        #endregion Set List name

        #region First domain
        private string GetFirstDomain(List<UrlEntry> urls)
        {
            if (urls == null)
            {
                return null;
            }

            // Only the first row with a non-empty URL is considered. If that row is not HTTP, the
            // result is null even when later rows are HTTP.
            UrlEntry firstRow = urls.FirstOrDefault(r => !String.IsNullOrEmpty(r.URL));
            if (firstRow == null)
            {
                return null;
            }

            Uri uri = WebHelper.ParseUriOrNull(firstRow.URL);
            if (WebHelper.IsHttpScheme(uri))
            {
                return uri.Host;
            }
            return null;
        }
        #endregion First domain

        #region Open web browser
        private bool CanOpenURLInBrowser(object parameter)
        {
            return _singleRow != null
                   && !String.IsNullOrEmpty(_singleRow.URL);
        }
        #endregion Open web browser

        #region View source page
        private bool CanViewSourcePage(object parameter)
        {
            return _singleRow != null
                   && !String.IsNullOrEmpty(_singleRow.URL);
        }
        #endregion View source page

        #region Cancel edit
        private void CancelEdit(object parameter)
        {
            _dataGrid.CancelEdit();
        }

        private bool CanCancelEdit(object parameter)
        {
            // The null check lets the command be queried before AttachDataGrid runs. Editing stays
            // cancellable only while no task is running.
            return _dataGrid != null
                   && _dataGrid.IsBeingEdited
                   && !TaskManager.IsWorking;
        }
        #endregion Cancel edit

        #region Begin edit
        private void BeginEdit(object parameter)
        {
            _dataGrid.BeginEdit();
        }

        private bool CanBeginEdit(object parameter)
        {
            // _hasSelected comes from DataGrid_SelectionChanged, so this is false until the grid
            // reports a non-empty selection.
            return _hasSelected
                   && !TaskManager.IsWorking;
        }
        #endregion Begin edit

        #region Add URL
        private bool CanAddURL(object parameter)
        {
            return !TaskManager.IsWorking;
        }
        #endregion Add URL

        #region Delete URL
        private bool CanDeleteURL(object parameter)
        {
            return _hasSelected
                   && !TaskManager.IsWorking;
        }
        #endregion Delete URL

        #region Upload TXT file(s) of URLs
        private bool CanUploadTxtFileURLs(object parameter)
        {
            return !TaskManager.IsWorking;
        }
        #endregion Upload TXT file(s) of URLs

        #region Paste URLs
        private bool CanPasteURLs(object parameter)
        {
            return !TaskManager.IsWorking;
        }
        #endregion Paste URLs

        #region Delete duplicates
        private bool CanDeleteDuplicates(object parameter)
        {
            // The same three-part rule (rows present, no task running) governs DeleteDuplicates,
            // ClearAll and SaveTxtFile.
            return URLs.Count > 0
                   && !TaskManager.IsWorking;
        }
        #endregion Delete duplicates

        #region Clear all
        private bool CanClearAll(object parameter)
        {
            return URLs.Count > 0
                   && !TaskManager.IsWorking;
        }
        #endregion Clear all

        #region Save to txt file
        private bool CanSaveTxtFile(object parameter)
        {
            return URLs.Count > 0
                   && !TaskManager.IsWorking;
        }
        #endregion Save to txt file

        #region OK
        private bool CanOK(object parameter)
        {
            return !TaskManager.IsWorking;
        }
        #endregion OK
        #endregion Commands
    }
}
