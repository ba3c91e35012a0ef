/*
 * Drives a crawl from a dialog panel: it checks the typed URL, creates a crawler and timer on
 * first start, and turns crawler events into bindable progress, counts, elapsed time and taskbar
 * state. Start and Continue both reach Continue; when no crawler exists it first goes through
 * RequestClosePreloader to clear old results, then RunScan builds the crawler on a worker task via
 * Start, wires its events and starts it, while a later Continue resumes the same crawler. The
 * pause, finish and error handlers copy roaming scan settings, timings and counts into the scan
 * model shared through IScanModelHolder. A null _scanner means there is nothing to resume, and
 * ResetScanner restores that state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shell;
using VelneRio.Models.Project;
using VelneRio.Models.Scan;
using VelneRio.Models.Settings;
using VelneRio.Models.Types;
using VelneRio.Properties;
using VelneRio.ViewHelper;
using VelneRio.ViewModels.Windows;

namespace Scanning
{
    internal sealed class ScanViewModel : DialogViewModel2
    {
        #region Events

        /// <summary>
        /// Hides the base member with new; raised through EventInvoker after settings change in
        /// ApplyScanModel, Clear and SelectedUrlChanged.
        /// </summary>
        public new event Action WorkTask;

        /// <summary>
        /// Carries the loaded model's parameter set, which is null when the model has no
        /// ScanSettings.
        /// </summary>
        public event Action<HashSet<ParameterType>> ProjectParametersRequested;

        /// <summary>
        /// Raised from IsStopChange with the new IsStop value.
        /// </summary>
        public event Action<bool> StopStateChanged;

        #endregion Events

        #region Commands

        /// <summary>
        /// Start and Continue share one handler, which tells a new crawl from a resume by whether
        /// _scanner is set.
        /// </summary>
        public ICommand StartCommand { get; private set; }

        public ICommand ContinueCommand { get; private set; }

        /// <summary>
        /// Enabled only while a crawler exists and is not paused.
        /// </summary>
        public ICommand PauseCommand { get; private set; }

        /// <summary>
        /// Enabled only while a crawler exists and is paused.
        /// </summary>
        public ICommand StopCommand { get; private set; }

        public ICommand RestartCommand { get; private set; }

        public ICommand ClearCommand { get; private set; }

        /// <summary>
        /// Puts the normalized _currentUrl back into the box when the field loses focus.
        /// </summary>
        public ICommand URLLostFocusCommand { get; private set; }

        public ICommand URLEnterCommand { get; private set; }

        public ICommand DeleteLastUrlCommand { get; private set; }

        #endregion Commands

        #region Properties

        /// <summary>
        /// Each assignment runs URLChanged, which normalizes the text into _currentUrl and
        /// recomputes CanStart.
        /// </summary>
        public string Url
        {
            get { return _url; }
            set
            {
                SetProperty(ref _url, value, "Url", URLChanged);
            }
        }

        /// <summary>
        /// SelectedUrlChanged copies a picked entry into Url and then resets this back to null, so
        /// the same entry can be picked again.
        /// </summary>
        public string SelectedUrl
        {
            get { return _selectedUrl; }
            set
            {
                SetProperty(ref _selectedUrl, value, "SelectedUrl", SelectedUrlChanged);
            }
        }

        public float Progress
        {
            get { return _progress; }
            set { SetProperty(ref _progress, value, "Progress"); }
        }

        /// <summary>
        /// Each change flips IsStop to the opposite value through IsWorkingChanged.
        /// </summary>
        public bool IsWorking
        {
            get { return _isWorking; }
            private set { SetProperty(ref _isWorking, value, "IsWorking", IsWorkingChanged); }
        }

        public bool IsStop
        {
            get { return _isStop; }
            private set { SetProperty(ref _isStop, value, "IsStop", IsStopChange); }
        }

        public bool WasStarted
        {
            get { return _wasStarted; }
            private set { SetProperty(ref _wasStarted, value, "WasStarted"); }
        }

        public bool IsComplete
        {
            get { return _isComplete; }
            set { SetProperty(ref _isComplete, value, "IsComplete"); }
        }

        public bool CanContinue
        {
            get { return _canContinue; }
            private set { SetProperty(ref _canContinue, value, "CanContinue"); }
        }

        public bool CanStart
        {
            get { return _canStart; }
            set { SetProperty(ref _canStart, value, "CanStart"); }
        }

        public bool HasResults
        {
            get { return _hasResults; }
            set { SetProperty(ref _hasResults, value, "HasResults"); }
        }

        public int CrawledURLs
        {
            get { return _crawledURLs; }
            set { SetProperty(ref _crawledURLs, value, "CrawledURLs"); }
        }

        public int InQueue
        {
            get { return _inQueue; }
            private set { SetProperty(ref _inQueue, value, "InQueue"); }
        }

        public int WorkingThreads
        {
            get { return _workingThreads; }
            set { SetProperty(ref _workingThreads, value, "WorkingThreads"); }
        }

        public TimeSpan TimeSpan
        {
            get { return _timeSpan; }
            set { SetProperty(ref _timeSpan, value, "TimeSpan"); }
        }

        public bool ShowSpinner
        {
            get { return _showSpinner; }
            set { SetProperty(ref _showSpinner, value, "ShowSpinner"); }
        }

        public TaskbarItemProgressState TaskbarItemProgressState
        {
            get { return _taskbarItemProgressState; }
            set { SetProperty(ref _taskbarItemProgressState, value, "TaskbarItemProgressState"); }
        }

        public CollectionView LastUrls
        {
            get { return _lastUrls; }
            set { SetProperty(ref _lastUrls, value, "LastUrls"); }
        }

        #endregion Properties

        #region Fields

        readonly IDatabaseManager _dbPathService;
        readonly IScanItemRowsUpdater _rowService;
        readonly ICrawlingStorage _saveLinkService;
        readonly IScanModelHolder _scanModelBridge;
        readonly IFilterService _filterService;
        /// <summary>
        /// The first entry is the default scheme put in front of a URL typed without one.
        /// </summary>
        readonly string[] _protocols;

        readonly IssuesViewModel _issuesPanel;
        readonly ScanDataGridsMainViewModel _dataGridsModel;

        /// <summary>
        /// Null when there is no crawl to resume; set in Start and cleared by ResetScanner.
        /// </summary>
        ICrawler _scanner;
        TickTimer _timer;
        /// <summary>
        /// Normalized form of Url; it goes to local settings only when it parses.
        /// </summary>
        string _currentUrl;

        string _url;
        string _selectedUrl;
        float _progress;

        bool _isWorking;
        bool _isStop;

        bool _wasStarted;
        bool _isComplete;
        bool _canContinue;
        bool _canStart;
        bool _hasResults;

        int _crawledURLs;
        int _inQueue;
        int _workingThreads;

        TimeSpan _timeSpan;

        bool _showSpinner;

        TaskbarItemProgressState _taskbarItemProgressState;

        CollectionView _lastUrls;

        #endregion Fields

        #region Constructors

        public ScanViewModel(
            IDatabaseManager dbPathService,
            IScanItemRowsUpdater rowService,
            ICrawlingStorage saveLinkService,
            IScanModelHolder scanModelBridge,
            IssuesViewModel issuesPanel,
            ScanDataGridsMainViewModel dataGridsModel,
            IFilterService filterService)
        {
            _dbPathService = dbPathService;
            _rowService = rowService;
            _saveLinkService = saveLinkService;
            _scanModelBridge = scanModelBridge;
            _issuesPanel = issuesPanel;
            _dataGridsModel = dataGridsModel;
            _filterService = filterService;

            _protocols = new[] { "https://", "http://" };

            // Starts in the stopped state; with no crawler yet, CanContinue comes out false.
            IsStop = true;

            StartCommand = new RelayCommand(Continue);
            ContinueCommand = new RelayCommand(Continue);
            PauseCommand = new RelayCommand(Pause, CanPauseCanStop);
            StopCommand = new RelayCommand(Stop, CanStartCanContinue);
            RestartCommand = new RelayCommand(ReStart);
            ClearCommand = new RelayCommand(Clear);
            URLLostFocusCommand = new RelayCommand(ResetUrl);
            URLEnterCommand = new RelayCommand(ScanWebsite);
            DeleteLastUrlCommand = new RelayCommand(DeleteLastUrl);

            // Assigning Url runs URLChanged, so the saved URL is checked and CanStart is set
            // before the panel is shown.
            Url = base.LocalSettings.CrawlingURL;
            UpdateLastUrls(base.RoamingSettings.LastURLs);
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Does nothing when no scan model is loaded.
        /// </summary>
        public void RefreshRows(ParameterFilter filter)
        {
            var scanModel = _scanModelBridge.GetScanModel();

            if (scanModel == null)
                return;

            _rowService.RefreshRows(scanModel.Items, filter);
        }

        /// <summary>
        /// Loads the current scan model into the panel. When applyProjectSettigns is true, the
        /// model's scan type, parameters and settings are also pushed into the roaming settings.
        /// </summary>
        public void ApplyScanModel(bool applyProjectSettigns)
        {
            // GetScanModel must return a model here, because its members are used without a null
            // check.
            var scanModel = _scanModelBridge.GetScanModel();

            RunOnUiThread(() =>
            {
                // Marking the loaded model as saved lets RequestClosePreloader clear it later
                // without asking.
                scanModel.IsSaved = true;

                // A custom-list scan has no single URL, so the box keeps its current text.
                if (scanModel.ProjectModel.ScanType != ScanType.CustomList)
                    Url = scanModel.ProjectModel.URL;

                if (applyProjectSettigns)
                {
                    if (scanModel.ScanSettings != null)
                        base.RoamingSettings.SetScanType(scanModel.ScanSettings.ScanType);

                    ProjectParametersRequested?.Invoke(scanModel.ScanSettings?.Parameters);

                    base.RoamingSettings.SetScan(scanModel.ScanSettings);
                    EventInvoker.Raise(WorkTask);
                }


                CrawledURLs = scanModel.ProjectModel.CrawledURLs;
                TimeSpan = scanModel.ProjectModel.ScanTime;

                if (scanModel.Items.Count() > 0)
                    HasResults = true;
            });
            // Rows are gathered outside the UI lambda and given to the grids, then the filters are
            // reset for the new row set.
            var rows = scanModel.Items.Select(i => i.Row).ToList();
            _dataGridsModel.SetAllResults(rows);
            _filterService.ResetFilter();
        }

        /// <summary>
        /// Clears everything and returns true when nothing would be lost: no results, no model, a
        /// saved model, or the user agreeing to clear. Short-circuit order means the prompt appears
        /// only for unsaved results. On false, state is left as it was.
        /// </summary>
        public new bool RequestClosePreloader()
        {
            var scanModel = _scanModelBridge.GetScanModel();

            if (!HasResults || scanModel == null || scanModel.IsSaved || ConfirmClear())
            {
                // Dropping the crawler before clearing makes the next Continue create a fresh one.
                ResetScanner();

                Clear();

                CanContinue = false;
                WasStarted = false;
                CrawledURLs = 0;
                InQueue = 0;
                WorkingThreads = 0;
                TimeSpan = default(TimeSpan);

                StatusNotifier.SetStatus(AppStatus.Ready);

                return true;
            }

            return false;
        }

        #endregion Public Methods

        #region Event Handlers

        void ResetUrl(object obj)
        {
            Url = _currentUrl;
        }

        /// <summary>
        /// Enter first writes the normalized URL back into the box, then starts only if that URL
        /// parsed.
        /// </summary>
        void ScanWebsite(object obj)
        {
            ResetUrl(null);

            if (CanStart)
                Continue(null);
        }

        void ReStart(object obj)
        {
            if (RequestClosePreloader())
            {
                Continue(obj);
            }
        }

        /// <summary>
        /// Without a crawler, old results must be cleared or the user must agree to drop them, and
        /// a refusal aborts. With a crawler, the crawl resumes and keeps its results.
        /// </summary>
        void Continue(object obj)
        {
            if (_scanner == null && !RequestClosePreloader())
                return;

            IsComplete = false;

            IsWorking = true;
            TaskbarItemProgressState = TaskbarItemProgressState.Normal;

            LicenseManager.RunIfLicensed(RunScan);
        }

        /// <summary>
        /// This only asks for a pause; the spinner stays until OnScannerScanPaused runs
        /// ApplyPausedState.
        /// </summary>
        void Pause(object obj)
        {
            ShowSpinner = true;
            _scanner.Pause();
            StatusNotifier.SetStatus(AppStatus.Pausing);
        }

        /// <summary>
        /// After confirmation the crawler is dropped but results stay, because Clear is not called,
        /// so HasResults is unchanged.
        /// </summary>
        void Stop(object obj)
        {
            if (!ConfirmWithOption(Resources.Confirm_Scan_TextBlock_StopCrawling, ConfirmDialogType.StopCrawling))
                return;

            ResetScanner();

            CanContinue = false;
            WasStarted = false;
            TaskbarItemProgressState = TaskbarItemProgressState.None;

            StatusNotifier.SetStatus(AppStatus.Stoped);
        }

        /// <summary>
        /// The command form ignores whether the clear happened.
        /// </summary>
        void Clear(object obj)
        {
            RequestClosePreloader();
        }

        /// <summary>
        /// The URL arrives as an object from the binding. OnPropertyChanged is called with the
        /// formatted message, and a false result cancels the deletion.
        /// </summary>
        void DeleteLastUrl(object url)
        {
            if (string.IsNullOrEmpty((string)url))
                return;

            if (!OnPropertyChanged(string.Format(Resources.Confirm_Scan_URLComboBox_TextFormat_DeleteProject, (string)url)))
                return;

            base.RoamingSettings.DeleteLastUrl((string)url);
            UpdateLastUrls(base.RoamingSettings.LastURLs);

            AlertService.RaiseAlertShown(Alert.ProjectDeleted);
        }

        #endregion Event Handlers

        #region Methods

        /// <summary>
        /// _scanner is nulled before IsWorking goes false. The resulting IsStopChange then sees no
        /// crawler and sets CanContinue to false; the other order would leave Continue offered for
        /// a discarded crawler.
        /// </summary>
        void ResetScanner()
        {
            _scanner = null;

            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
                _timer = null;
            }

            IsWorking = false;
            ShowSpinner = false;
        }

        /// <summary>
        /// Resets progress and results, removes the shared scan model, returns the grids to their
        /// default action and raises WorkTask on the UI thread.
        /// </summary>
        void Clear()
        {
            Progress = 0;

            HasResults = false;
            TaskbarItemProgressState = TaskbarItemProgressState.None;

            _scanModelBridge.SetScanModel(null);
            _dataGridsModel.RunDefaultAction();

            RunOnUiThread(RaiseApplySettings);
        }

        void RaiseApplySettings()
        {
            EventInvoker.Raise(WorkTask);
        }

        void URLChanged(string url)
        {
            url = (url ?? string.Empty).Trim();

            _currentUrl = url;

            if (!string.IsNullOrWhiteSpace(url)
                && string.IsNullOrEmpty(_protocols.FirstOrDefault(p => url.StartsWith(p, StringComparison.InvariantCultureIgnoreCase))))
            {
                _currentUrl = _protocols.First() + url;
            }

            Uri correctedUrl = WebHelper.ParseUriOrNull(_currentUrl);

            CanStart = correctedUrl != null;

            if (CanStart)
            {
                _currentUrl = correctedUrl.ToString();

                base.LocalSettings.CrawlingURL = _currentUrl;
            }
        }

        /// <summary>
        /// The empty check also ends the second pass caused by setting SelectedUrl to null. Stored
        /// settings for the URL are offered only when their Hash differs from the current scan's,
        /// and OnPropertyChanged's result decides whether they are applied.
        /// </summary>
        void SelectedUrlChanged(string url)
        {
            if (string.IsNullOrEmpty(url))
                return;

            Url = url;

            SelectedUrl = null;

            ScanSettings scan = base.RoamingSettings.GetScanForUrl(url);

            if (scan == null)
                return;

            if (scan.Hash == base.RoamingSettings.Scan.Hash)
                return;

            if (OnPropertyChanged(string.Format(Resources.Confirm_Scan_URLComboBox_TextFormat_ApplyProjectSettings)))
            {
                base.RoamingSettings.SetScan(scan);
                EventInvoker.Raise(WorkTask);
                AlertService.RaiseAlertShown(Alert.ScanSettingsApplied);
            }
        }

        /// <summary>
        /// Progress is crawled over crawled plus queued. Example: 70 crawled and 30 in queue gives
        /// 70/100 = 0.7. The finish handler passes 0, which makes progress 1 once anything was
        /// crawled. Values are computed on the calling thread and assigned on the UI thread.
        /// </summary>
        void UpdateProgress(int inQueue)
        {
            if (_scanner == null)
                return;

            int crawledURLs = (int)_scanner.CrawledURLs;
            int total = 0;

            total = inQueue + crawledURLs;

            var progress = (float)crawledURLs / total;

            RunOnUiThread(() =>
            {
                Progress = progress;
                InQueue = inQueue;
                CrawledURLs = crawledURLs;
                WorkingThreads = (int)_scanner.WorkingThreads;
            });
        }

        /// <summary>
        /// Custom-list scans are not added to the recent-URL list. Otherwise the URL is saved with
        /// its scan and the list is rebuilt.
        /// </summary>
        void UpdateLastUrls(string url)
        {
            if(base.RoamingSettings.ScanType == ScanType.CustomList)
            {
                return;
            }

            base.RoamingSettings.SaveScan(url);
            UpdateLastUrls(base.RoamingSettings.LastURLs);
        }

        /// <summary>
        /// The collection view is rebuilt on the UI thread because the combo box binds to it.
        /// </summary>
        void UpdateLastUrls(IList<string> lastUrls)
        {
            RunOnUiThread(() => LastUrls = lastUrls.ToListCollectionView());
        }

        bool ConfirmClear()
        {
            return ConfirmWithOption(Resources.Confirm_Scan_TextBlock_ClearResults, ConfirmDialogType.Results);
        }

        bool CanPauseCanStop(object obj)
        {
            return _scanner != null && !_scanner.Paused;
        }

        bool CanStartCanContinue(object obj)
        {
            return _scanner != null && _scanner.Paused;
        }

        void IsWorkingChanged(bool isWorking)
        {
            IsStop = !isWorking;
        }

        void IsStopChange(bool value)
        {
            // Continue is offered only when stopped and a scanner exists to resume.
            CanContinue = value && _scanner != null;
            EventInvoker.Raise(StopStateChanged, value);
        }

        /// <summary>
        /// On first run it resets the elapsed time, creates a new database through CreateNew and
        /// awaits Start on a worker task, so _scanner and _timer exist afterward. A resume skips
        /// all of this. Both paths then remember the URL, refresh rows, mark the model unsaved and
        /// start the crawler and timer.
        /// </summary>
        async void RunScan()
        {
            if (_scanner == null)
            {
                ShowSpinner = true;
                TimeSpan = default(TimeSpan);
                _dbPathService.CreateNew();

                await Task.Factory.StartNew(Start);
            }
            else
            {
                StatusNotifier.SetStatus(AppStatus.ContinuesCrawling);
            }

            UpdateLastUrls(Url);

            _rowService.Refresh();

            // An unsaved model makes RequestClosePreloader ask before discarding results.
            _scanModelBridge.GetScanModel().IsSaved = false;

            _scanner.Start();

            _timer.StopWithReset(false);

            StatusNotifier.SetStatus(AppStatus.ProcessCrawling);
        }

        /// <summary>
        /// Runs on a worker task. The crawler is resolved by the current scan type and its handlers
        /// are attached before Initialize. The new model goes into the holder with a cloned
        /// settings snapshot and its item handler, so items the crawler adds reach
        /// OnScanModelAddedScanItemModel.
        /// </summary>
        void Start()
        {
            StatusNotifier.SetStatus(AppStatus.StartingCrawling);

            _scanner = ServiceLocator.Resolve<ICrawler>(base.RoamingSettings.ScanType);
            _timer = new TickTimer();

            // Subscribe events
            _scanner.CountChanged += UpdateProgress;
            _scanner.ScanFinished += OnScannerScanFinished;
            _scanner.ScanPaused += OnScannerScanPaused;
            _scanner.ProgressStateChanged += OnScannerProgressStateChanged;
            _scanner.ErrorOccurred += OnScannerErrorOccurred;
            _timer.Ticked += OnTimerUpdated;

            ScanModel scanModel = new ScanModel();
            // The model takes a copy of the settings. Later edits to the roaming settings do not
            // change the settings recorded for this crawl until finish or pause copies them again.
            scanModel.ScanSettings = base.RoamingSettings.Scan.Clone();
            scanModel.AddedScanItemModel += OnScanModelAddedScanItemModel;

            _scanModelBridge.SetScanModel(scanModel);

            ProjectModel projectModel = scanModel.ProjectModel;

            projectModel.ScanType = base.RoamingSettings.ScanType;
            projectModel.StartDate = DateTime.UtcNow;

            // A custom list starts without a seed URL, so the domain comes from local settings,
            // and the root name is the domain, a resource text and the list's URL count.
            if (base.RoamingSettings.ScanType == ScanType.CustomList)
            {
                _scanner.Initialize(scanModel);

                projectModel.Domain = base.LocalSettings.CustomUrlListFirstDomain;

                projectModel.RootName = projectModel.Domain + Resources.Protocol_Monitor_Text_and_MoreAssets + base.LocalSettings.CustomUrlListCount;
            }
            else
            {
                _scanner.Initialize(Url, scanModel);

                projectModel.URL = Url;
                projectModel.Domain = _scanner.Seed.GetDomain();
                projectModel.RootName = projectModel.Domain;
            }

            // UI-bound state is applied on the UI thread once the crawler is ready.
            RunOnUiThread(FinishedGetCrawlingResource);
        }

        /// <summary>
        /// Stores the latest settings, end time, elapsed time and crawled count in the model. It
        /// pushes a final progress update, saves the URL, then drops the crawler so the next Start
        /// begins a new crawl.
        /// </summary>
        private void OnScannerScanFinished()
        {
            ScanModel scanModel = _scanModelBridge.GetScanModel();

            scanModel.ScanSettings = base.RoamingSettings.Scan.Clone();

            ProjectModel projectModel = scanModel.ProjectModel;

            projectModel.IsComplete = true;
            projectModel.EndDate = DateTime.UtcNow;
            projectModel.ScanTime = _timer.ElapsedTime();
            projectModel.CrawledURLs = (int)_scanner.CrawledURLs;

            UpdateProgress(0);
            UpdateLastUrls(Url);

            RunOnUiThread(() =>
            {
                CrawledURLs = (int)_scanner.CrawledURLs;
                WorkingThreads = 0;
                TaskbarItemProgressState = TaskbarItemProgressState.None;
                IsComplete = projectModel.IsComplete;
            });

            ResetScanner();

            AlertService.RaiseAlertShown(Alert.ScanFinished);

            StatusNotifier.SetStatus(AppStatus.CompletedCrawling);
        }

        /// <summary>
        /// The timer is stopped before ElapsedTime is read, so the recorded scan time matches the
        /// pause. The crawler is kept, so when ApplyPausedState clears IsWorking, IsStopChange sets
        /// CanContinue to true.
        /// </summary>
        void OnScannerScanPaused()
        {
            _timer.Stop();

            ScanModel scanModel = _scanModelBridge.GetScanModel();
            scanModel.ScanSettings = base.RoamingSettings.Scan.Clone();

            ProjectModel projectModel = scanModel.ProjectModel;
            projectModel.EndDate = DateTime.UtcNow;
            projectModel.ScanTime = _timer.ElapsedTime();
            projectModel.CrawledURLs = (int)_scanner.CrawledURLs;

            RunOnUiThread(ApplyPausedState);

            UpdateLastUrls(Url);

            StatusNotifier.SetStatus(AppStatus.Paused);
        }

        void ApplyPausedState()
        {
            CrawledURLs = (int)_scanner.CrawledURLs;
            IsWorking = false;
            ShowSpinner = false;
            WorkingThreads = 0;
            TaskbarItemProgressState = TaskbarItemProgressState.Paused;
        }

        /// <summary>
        /// The warning is shown on a separate task so the crawler's callback does not wait on it. A
        /// pause is then requested at once.
        /// </summary>
        void OnScannerErrorOccurred(Func<string> message)
        {
            Task.Factory.StartNew(() =>
            {
                ShowWarning(message, null, false);
                RunOnUiThread(SetPausedProgressState);
            });

            PauseCommand.Execute(null);
        }

        /// <summary>
        /// The crawler's taskbar state is mirrored on the UI thread.
        /// </summary>
        void OnScannerProgressStateChanged(TaskbarItemProgressState state)
        {
            RunOnUiThread(
                () => TaskbarItemProgressState = state);
        }

        void SetPausedProgressState()
        {
            TaskbarItemProgressState = TaskbarItemProgressState.Paused;
        }

        void OnTimerUpdated(TimeSpan timeSpan)
        {
            TimeSpan = timeSpan;
        }

        /// <summary>
        /// Each new item gets its row initialized and its values added to the filters on the
        /// calling thread. The row is appended to the grid on the UI thread.
        /// </summary>
        private void OnScanModelAddedScanItemModel(ScanItemModel scanItemModel)
        {
            _rowService.InitRow(scanItemModel);

            _filterService.AddToFilters(scanItemModel);

            RunOnUiThread(() =>
            {
                HasResults = true;
                _dataGridsModel.AllResults.Add(scanItemModel.Row);
            });
        }

        /// <summary>
        /// Closes the grid preloader and hides the spinner. Setting WasStarted marks that a crawler
        /// was initialized.
        /// </summary>
        void FinishedGetCrawlingResource()
        {
            _dataGridsModel.RequestClosePreloader();
            ShowSpinner = false;
            WasStarted = true;
        }

        #endregion Methods
    }
}
