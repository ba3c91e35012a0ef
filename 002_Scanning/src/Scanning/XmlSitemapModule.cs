/*
 * Keeps a count badge of XML sitemap issue types and owns at most one sitemap dialog. When the
 * scan model changes, the badge is cleared, the new model's mode creation is hooked and the badge
 * is recomputed. Once an XML sitemap mode exists, each change of its issue types rebuilds the
 * badge on the UI thread. OpenCommand and RequestClosePreloader either open the dialog or refresh
 * the one already shown.
 */
using System;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using VelneRio.Views.Dialogs;
using VelneRio.Models.Scan;
using VelneRio.Models.Scan.Sitemap;
using VelneRio.Models.Types;

namespace Scanning
{
    sealed class XmlSitemapModule : DialogViewModel2
    {
        private readonly IScanModelHolder _scanBridge;
        private readonly ISitemapErrorInfoProvider _errorsInfo;
		/// <summary>
		/// Non-null only while a dialog is shown; XMLSitemapDialog_Closed clears it so a later open
		/// creates a fresh dialog.
		/// </summary>
		private XMLSitemapDialog _opendXMLSitemapDialog;
        public ICommand OpenCommand { get; private set; }
        private CountBadge _notifyCount = null;
        public CountBadge NotifyCount
        {
            get { return _notifyCount; }
            set { SetProperty(ref _notifyCount, value, nameof(NotifyCount), null); }
        }

        public XmlSitemapModule(IScanModelHolder scanBridge, ISitemapErrorInfoProvider errorsInfo)
        {
            _scanBridge = scanBridge;
            _errorsInfo = errorsInfo;
            _scanBridge.ScanModelChanged += _scanBridge_ScanModelChanged;
            OpenCommand = new RelayCommand(xmlSitemap_Execute);
        }
				    
		public void RequestClosePreloader()
		{  
          RunOnUiThread(UpdateSitemapUI);
        }

        private void xmlSitemap_Execute(object param)
        {
            // A second open request refreshes the existing dialog instead of showing another one.
            if(_opendXMLSitemapDialog != null)
            {
                _opendXMLSitemapDialog.Refresh();
                return;
            }
            var sitemapViewModel = ServiceLocator.Resolve<SitemapViewModel>();
            _opendXMLSitemapDialog = new XMLSitemapDialog(sitemapViewModel);
            _opendXMLSitemapDialog.Closed += XMLSitemapDialog_Closed;
            ShowDialog(_opendXMLSitemapDialog, false);
        }

        private void ScanModel_ModeModelCreated(ScanType scanType)
        {
            if (scanType == ScanType.XmlSitemap)
            {
                // The handler is attached only for the XML sitemap mode; other scan types leave
                // the badge as the scan model change set it.
                _scanBridge.GetScanModel().SitemapMode.IssueTypesChanged += XMLSitemapComponent_IssueTypesChanged;
            }
        }

        private void XMLSitemapComponent_IssueTypesChanged()
        {
            var scan = _scanBridge.GetScanModel();
            // A missing scan, a missing sitemap mode or an empty issue type list leaves the
            // current badge unchanged.
            if(scan == null)
            {
                return;
            }
            SitemapModeModel sitemapModeModel = scan.SitemapMode;
            if (sitemapModeModel == null)
            {
                return;
            }
            var errorsTypes = sitemapModeModel.IssueTypes.ToArray();
            if (errorsTypes.Length == 0)
            {
                return;
            }
            var errorsInfo = errorsTypes.Select(GetErrorInfo).ToList();
            
            RunOnUiThread(() => {
                // Count is the number of issue types, not of issues, and the background follows
                // whichever severity has the largest enum value among them.
                NotifyCount = new CountBadge
                {
                    Count = errorsTypes.Length,
                    ShowCount = true,
                    Background = GetErrorTypeBrush(errorsInfo.Max(e => e.Severity))
                };
            });
        }

        private SolidColorBrush GetErrorTypeBrush(SeverityType severityType)
        {
            switch (severityType)
            {
                case SeverityType.Error: return new SolidColorBrush(Color.FromRgb(251, 81, 68));
                case SeverityType.Warning: return new SolidColorBrush(Color.FromRgb(245, 182, 16));
                case SeverityType.Notice: return new SolidColorBrush(Color.FromRgb(59, 136, 205));
            }
            // Any severity other than the three listed yields a null brush.
            return null;
        }

        private void _scanBridge_ScanModelChanged(ScanModel scanModel)
        {
            // Clearing first means a null model, or a new model without issues, shows no badge.
            NotifyCount = null;
            if (scanModel == null)
            {
                return;
            }
            scanModel.ModeModelCreated += ScanModel_ModeModelCreated;
            // Computes the badge at once in case the new model already holds sitemap issues.
            XMLSitemapComponent_IssueTypesChanged();
        }

        private void UpdateSitemapUI()
        {
            if(_opendXMLSitemapDialog != null)
            {
                _opendXMLSitemapDialog.Refresh();
            }
        }

        private void XMLSitemapDialog_Closed(object sender, EventArgs e)
        {
            _opendXMLSitemapDialog = null;
        }

        private SitemapIssueRecord GetErrorInfo(SitemapErrorType type)
        {
            return _errorsInfo.GetInfo(type);
        }
    }
}
