/*
 * View model for a quick scan-settings dialog that mirrors the scan, roaming and local settings as
 * bindable properties. Each property setter passes a handler to SetProperty, and the handlers
 * clamp out-of-range input and write accepted values straight back into the settings provider.
 * RequestClosePreloader goes the other way: it reloads every property from the settings and
 * rebuilds the scan-type list. It runs once in the constructor and again whenever the roaming scan
 * settings or the culture change. Selecting a scan type also switches which URL-input control is
 * visible and recomputes the extra thread count.
 */
using VelneRio.Models.Settings;
using VelneRio.Models.Types;
using VelneRio.ViewModels.Common.Settings;
using Scanning;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneRio.ViewModels.Windows
{
    internal sealed class QuickSettingsMainViewModel : DialogViewModel2
    {
        /// <summary>
        /// Source and sink for every value shown here: each handler writes to its Scan or Roaming
        /// section at once, so nothing in this class buffers edits.
        /// </summary>
        private readonly ISettingsProvider _settings;

        private bool _isOpen;
        private List<CrawlingModeItem> _scanTypes;
        private CrawlingModeItem _selectedScanType;
        private bool _includeSubDomains;
        private bool _includeExternalLinks;
        private int _threads;
        private int _additionThreads;
        private int _delay;
        private bool _pause429;
        private bool _pauseTimeout;
        private int _maxURLs;
        private int _maxDepth;
        private bool _useProxy;
        private bool _showUrlTextBox;
        private bool _showCustomListButton;
        /// <summary>
        /// Loaded from the local settings section and never written back by this class.
        /// </summary>
        private bool _proxyIsValid;
        /// <summary>
        /// True only when exactly one thread is set; DelayMargin follows it as 3 or 0.
        /// </summary>
        private bool _showDelay;
        private double _delayMargin;

        public ScanViewModel Scan { get; private set; }

        public QuickSettingsMainViewModel(ScanViewModel scan, ISettingsProvider settings, ICultureService localizationManager)
        {
            _settings = settings;

            // Subscribed before Scan is set and before the first reload, so a settings change from
            // elsewhere refreshes all fields from storage.
            _settings.Roaming.ScanSettingsChanged += RequestClosePreloader;

            Scan = scan;

            localizationManager.CultureChanged += RequestClosePreloader;
            // The initial load fills every property before the dialog is shown.
            RequestClosePreloader();
        }

        /// <summary>
        /// Rebuilds the scan-type items in enum order and copies each stored setting into its
        /// property. Assigning a property runs its handler, so the loaded values go through the
        /// same clamping and write-back as user edits.
        /// </summary>
        public void RequestClosePreloader()
        {
            var scanTypes = from ScanType st in Enum.GetValues(typeof(ScanType)) orderby st select st;

            ScanTypes = scanTypes.Select(n => new CrawlingModeItem(n)).ToList();

            var scanSettings = _settings.Scan;

            IncludeSubDomains = scanSettings.IncludeSubDomains;
            IncludeExternalLinks = scanSettings.IncludeExternalLinks;
            Threads = _settings.Scan.ThreadCount;
            Delay = scanSettings.DelayBetweenRequests;
            Pause429 = scanSettings.UseTooManyRequestStop;
            PauseTimeout = scanSettings.UseTimeoutStop;
            MaxURLs = scanSettings.ResultCount;
            MaxDepth = scanSettings.ScanDeep;
            UseProxy = _settings.Roaming.UseProxy;
            ProxyIsValid = _settings.Local.ProxyIsValid;
            // Computed from the stored type here and again by the selection handler once
            // SelectedScanType is set below.
            AdditionThreads = GetAdditionThreads(scanSettings.ScanType);

            // Set last, after the list is replaced. First throws if the stored ScanType has no
            // matching item. The selection handler then writes the type back and updates
            // ShowUrlTextBox, ShowCustomListButton and AdditionThreads.
            SelectedScanType = ScanTypes.First(st => st.Item == scanSettings.ScanType);
        }

        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                // No handler: opening or closing the dialog changes no setting.
                SetProperty(ref _isOpen, value, nameof(IsOpen));
            }
        }

        public List<CrawlingModeItem> ScanTypes
        {
            get { return _scanTypes; }
            set
            {
                SetProperty(ref _scanTypes, value, nameof(ScanTypes));
            }
        }

        public CrawlingModeItem SelectedScanType
        {
            get { return _selectedScanType; }
            set
            {
                SetProperty(ref _selectedScanType, value, nameof(SelectedScanType), OnSelectedScanTypeChanged);
            }
        }

        public bool IncludeSubDomains
        {
            get { return _includeSubDomains; }
            set
            {
                SetProperty(ref _includeSubDomains, value, nameof(IncludeSubDomains), IncludeSubDomainsChanged);
            }
        }

        public bool IncludeExternalLinks
        {
            get { return _includeExternalLinks; }
            set
            {
                SetProperty(ref _includeExternalLinks, value, nameof(IncludeExternalLinks), IncludeExternalLinksChanged);
            }
        }

        public int Threads
        {
            get { return _threads; }
            set
            {
                SetProperty(ref _threads, value, nameof(Threads), ThreadCountChanged);
            }
        }

        public int AdditionThreads
        {
            get { return _additionThreads; }
            set
            {
                SetProperty(ref _additionThreads, value, nameof(AdditionThreads));
            }
        }

        public int Delay
        {
            get { return _delay; }
            set
            {
                SetProperty(ref _delay, value, nameof(Delay), DelayBetweenRequestsChanged);
            }
        }

        public bool Pause429
        {
            get { return _pause429; }
            set
            {
                SetProperty(ref _pause429, value, nameof(Pause429), UseTooManyRequestStopChanged);
            }
        }

        public bool PauseTimeout
        {
            get { return _pauseTimeout; }
            set
            {
                SetProperty(ref _pauseTimeout, value, nameof(PauseTimeout), UseTimeoutStopChanged);
            }
        }

        public int MaxURLs
        {
            get { return _maxURLs; }
            set
            {
                SetProperty(ref _maxURLs, value, nameof(MaxURLs), MaxURLsChanged);

            }
        }

        public int MaxDepth
        {
            get { return _maxDepth; }
            set
            {
                SetProperty(ref _maxDepth, value, nameof(MaxDepth), MaxDepthChanged);
            }
        }

        public bool UseProxy
        {
            get { return _useProxy; }
            set
            {
                SetProperty(ref _useProxy, value, nameof(UseProxy), UseProxyChanged);
            }
        }

        public bool ShowUrlTextBox
        {
            get { return _showUrlTextBox; }
            set
            {
                SetProperty(ref _showUrlTextBox, value, nameof(ShowUrlTextBox));
            }
        }

        public bool ShowCustomListButton
        {
            get { return _showCustomListButton; }
            set
            {
                SetProperty(ref _showCustomListButton, value, nameof(ShowCustomListButton));
            }
        }

        public bool ProxyIsValid
        {
            get { return _proxyIsValid; }
            set
            {
                SetProperty(ref _proxyIsValid, value, nameof(ProxyIsValid));
            }
        }

        public bool ShowDelay
        {
            get { return _showDelay; }
            set
            {
                SetProperty(ref _showDelay, value, nameof(ShowDelay));
            }
        }

        public double DelayMargin
        {
            get { return _delayMargin; }
            set
            {
                SetProperty(ref _delayMargin, value, nameof(DelayMargin));
            }
        }

        /// <summary>
        /// Only asks the scan settings to recompute their hash; no property of this view model
        /// changes.
        /// </summary>
        public void RunDefaultAction()
        {
            _settings.Scan.CalculateHash();
        }

        #region Handlers

        private void OnSelectedScanTypeChanged(CrawlingModeItem st)
        {
            // A null selection, such as one a bound list can send while its items are being
            // replaced, leaves the stored type and dependent flags untouched.
            if (st == null)
                return;

            _settings.Scan.ScanType = st.Item;

            ShowCustomListInfo(st.Item);

            AdditionThreads = GetAdditionThreads(st.Item);
        }

        /// <summary>
        /// Keeps the thread count within 1 to 100. For example, 150 is assigned back as 100 and 0
        /// as 1. The clamped value goes back through the property, so the out-of-range value is
        /// never written to settings by this call.
        /// </summary>
        private void ThreadCountChanged(int threads)
        {
            if (threads < 1)
            {
                Threads = 1;
                return;
            }

            if (threads > 100)
            {
                Threads = 100;
                return;
            }

            _settings.Scan.ThreadCount = threads;

            // With 4 threads, ShowDelay becomes false and DelayMargin becomes 0. With 1 thread,
            // they become true and 3.
            ShowDelay = threads == 1;
            DelayMargin = ShowDelay ? 3 : 0;
        }

        /// <summary>
        /// Negative delays are replaced by 0 through the property. There is no upper bound, so any
        /// non-negative value is stored.
        /// </summary>
        private void DelayBetweenRequestsChanged(int delay)
        {
            if (delay < 0)
            {
                Delay = 0;
                return;
            }

            _settings.Scan.DelayBetweenRequests = delay;
        }

        /// <summary>
        /// Same lower clamp as the delay, for the result limit stored as ResultCount. Large values
        /// pass unchanged.
        /// </summary>
        private void MaxURLsChanged(int value)
        {
            if (value < 0)
            {
                MaxURLs = 0;
                return;
            }

            _settings.Scan.ResultCount = value;
        }

        /// <summary>
        /// Negative depths become 0, and any other depth is stored as ScanDeep.
        /// </summary>
        private void MaxDepthChanged(int deep)
        {
            if (deep < 0)
            {
                MaxDepth = 0;
                return;
            }

            _settings.Scan.ScanDeep = deep;
        }

        private int GetAdditionThreads(ScanType scanType)
        {
            // Google mode is shown with one extra thread on top of Threads. Every other mode adds
            // none.
            switch (scanType)
            {
                case ScanType.Google:
                    return 1;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Exactly one of the two controls is visible: the custom-list button for CustomList, and
        /// the URL text box for every other type.
        /// </summary>
        private void ShowCustomListInfo(ScanType scanType)
        {
            if (scanType == ScanType.CustomList)
            {
                ShowUrlTextBox = false;
                ShowCustomListButton = true;
            }
            else
            {
                ShowUrlTextBox = true;
                ShowCustomListButton = false;
            }
        }

        /// <summary>
        /// Plain write-through with no validation, as in the other bool handlers below.
        /// </summary>
        private void IncludeSubDomainsChanged(bool flag)
        {
            _settings.Scan.IncludeSubDomains = flag;
        }

        private void IncludeExternalLinksChanged(bool flag)
        {
            _settings.Scan.IncludeExternalLinks = flag;
        }

        private void UseTooManyRequestStopChanged(bool flag)
        {
            _settings.Scan.UseTooManyRequestStop = flag;
        }

        private void UseTimeoutStopChanged(bool flag)
        {
            _settings.Scan.UseTimeoutStop = flag;
        }

        /// <summary>
        /// Unlike the other handlers, this writes to the roaming section, the same one
        /// RequestClosePreloader reads UseProxy from.
        /// </summary>
        private void UseProxyChanged(bool flag)
        {
            _settings.Roaming.UseProxy = flag;
        }

        #endregion Handlers
    }
}
