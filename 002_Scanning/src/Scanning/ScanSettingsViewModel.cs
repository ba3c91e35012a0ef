/*
 * The Open command resolves a fresh dialog model, fills it from RoamingSettings, and shows the
 * dialog. On confirmation, the edits are copied onto a clone of the scan settings and onto the
 * settings held directly by RoamingSettings. The clone is then hashed, stored and saved.
 * SetDialogValues and SetSettingsFromDialog mirror each other tab by tab, so a setting added to
 * one must be added to the other. The settings that follow depend on the loaded scan: with one,
 * its own parameters are reapplied; without one, CrawlingSettingsAction is raised.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using VelneRio.Models.Settings;
using VelneRio.Models.Types;
using VelneRio.ViewHelper;

namespace Scanning
{
    /// <summary>
    /// Opens the scan settings dialog from the main window: fills its tabs from the current scan
    /// settings and, when confirmed, writes them back, saves them and asks for them to be applied.
    /// </summary>
    internal sealed class ScanSettingsViewModel : DialogViewModel2
    {
        /// <summary>
        /// Raised after saving, only when no loaded scan has settings.
        /// </summary>
        public event Action CrawlingSettingsAction;

        /// <summary>
        /// Raised with the parameters of the results on screen when the settings change while
        /// results are shown, so the grids keep the columns of those results.
        /// </summary>
        public event Action<HashSet<ParameterType>> ApplyProjectParametersAction;

        /// <summary>
        /// Used only to decide which event follows a confirmed dialog.
        /// </summary>
        private readonly IScanModelHolder _scanModelHolder;

        public ICommand Open { get; private set; }

        public ScanSettingsViewModel(IScanModelHolder scanModelHolder)
        {
            _scanModelHolder = scanModelHolder;
            // No predicate is given, so the command is always enabled.
            Open = new RelayCommand(OnOpen);
        }

        private void OnOpen(object obj)
        {
            // A new dialog model for each opening, so a cancelled dialog's edits are simply
            // dropped.
            var model = ServiceLocator.Resolve<ScanSettingsDialogViewModel>();
            SetDialogValues(model);

            // Anything but an explicit true, such as cancel or close, leaves every setting
            // unchanged.
            if (ShowDialog(new VelneRio.Views.Dialogs.ScanSettingsDialog(model), false) != true)
                return;

            // Edits go onto a clone that then replaces the stored settings through SetScan.
            var scan = RoamingSettings.Scan.Clone();
            SetSettingsFromDialog(model, scan);
            // The hash is computed after every field is set, so it covers the final values.
            scan.CalculateHash();
            RoamingSettings.SetScan(scan);
            // Saved after SetScan, so the stored data includes both the clone and the values
            // assigned directly on RoamingSettings.
            RoamingSettings.Save();
            AlertService.RaiseAlertShown(Alert.ScanSettingsSaved);

            var scanModel = _scanModelHolder.GetScanModel();
            // With a loaded scan that has settings, the grids keep that scan's parameters rather
            // than the newly chosen ones.
            if (scanModel != null && scanModel.ScanSettings != null)
                ApplyProjectParametersAction?.Invoke(scanModel.ScanSettings.Parameters);
            else
                EventInvoker.Raise(CrawlingSettingsAction);
        }

        private void SetDialogValues(ScanSettingsDialogViewModel model)
        {
            var scan = RoamingSettings.Scan;

            model.Main.Initialize(scan.ScanType);
            model.Main.IncludeSubDomains = scan.IncludeSubDomains;
            model.Main.IncludeExternalLinks = scan.IncludeExternalLinks;
            model.Main.IncludeJavaScript = scan.IncludeJavaScript;
            model.Main.IncludeCSS = scan.IncludeCSS;
            model.Main.IncludeImages = scan.IncludeImages;
            model.Main.IncludeOther = scan.IncludeOther;
            model.Main.IncludeLinksExceptCssAndCanonical = scan.IncludeLinksExceptCssAndCanonical;
            model.Main.IncludeAnchor = scan.IncludeAnchor;

            // A copy of the parameter set, so ticking boxes in the dialog cannot change the stored
            // settings before confirmation.
            model.Parameters.Initialize(new HashSet<ParameterType>(scan.Parameters));

            model.Advanced.IncludeRobotsTxt = scan.IncludeRobotsTxt;
            model.Advanced.IncludeXRobotsTag = scan.IncludeXRobotsTag;
            model.Advanced.IncludeMetaNameRobots = scan.IncludeMetaNameRobots;
            model.Advanced.IncludeMetaRefresh = scan.IncludeMetaRefresh;
            model.Advanced.IncludeRelCanonical = scan.IncludeRelCanonical;
            model.Advanced.IncludeRelNextPrev = scan.IncludeRelNextPrev;
            model.Advanced.IncludeRelNofollow = scan.IncludeRelNofollow;
            model.Advanced.Analyze4xx = scan.Analyze4xx;
            model.Advanced.EnableCookies = scan.EnableCookies;

            // The custom agents come from RoamingSettings, while the selected agents come from the
            // scan settings.
            model.UserAgents.Initialize(RoamingSettings.CustomHTTPRequestUserAgent, RoamingSettings.CustomRobotsUserAgent, scan.HttpRequestUserAgent, scan.RobotsUserAgent);

            model.Speed.Initialize(scan.ThreadCount, scan.DelayBetweenRequests);
            model.Speed.UseTooManyRequestStop = scan.UseTooManyRequestStop;
            model.Speed.UseTimeoutStop = scan.UseTimeoutStop;

            model.Constraints.Initialize(scan.ResultCount, scan.ScanDeep, scan.RequestTimeout, scan.RedirectsLimit, scan.CanonicalsLimit);

            // Proxy values live on RoamingSettings, not on the scan settings that are cloned and
            // hashed.
            model.Proxy.UseProxy = RoamingSettings.UseProxy;
            model.Proxy.Initialize(RoamingSettings.WebProxy);

            model.Rules.UseRules = scan.UseRules;
            model.Rules.ScanFiltered = scan.RulesScanFiltered;
            model.Rules.Initialize(scan.RulesSaveModel);
        }

        private void SetSettingsFromDialog(ScanSettingsDialogViewModel model, ScanSettings scan)
        {
            // Any setting left out here keeps its old value in the clone.
            scan.ScanType = model.Main.SelectedScanType.Item;
            scan.IncludeSubDomains = model.Main.IncludeSubDomains;
            scan.IncludeExternalLinks = model.Main.IncludeExternalLinks;
            scan.IncludeJavaScript = model.Main.IncludeJavaScript;
            scan.IncludeCSS = model.Main.IncludeCSS;
            scan.IncludeImages = model.Main.IncludeImages;
            scan.IncludeOther = model.Main.IncludeOther;
            scan.IncludeLinksExceptCssAndCanonical = model.Main.IncludeLinksExceptCssAndCanonical;
            scan.IncludeAnchor = model.Main.IncludeAnchor;

            scan.Parameters = model.Parameters.GetChecked();

            scan.IncludeRobotsTxt = model.Advanced.IncludeRobotsTxt;
            scan.IncludeXRobotsTag = model.Advanced.IncludeXRobotsTag;
            scan.IncludeMetaNameRobots = model.Advanced.IncludeMetaNameRobots;
            scan.IncludeMetaRefresh = model.Advanced.IncludeMetaRefresh;
            scan.IncludeRelCanonical = model.Advanced.IncludeRelCanonical;
            scan.IncludeRelNextPrev = model.Advanced.IncludeRelNextPrev;
            scan.IncludeRelNofollow = model.Advanced.IncludeRelNofollow;
            scan.Analyze4xx = model.Advanced.Analyze4xx;
            scan.EnableCookies = model.Advanced.EnableCookies;

            // The custom agent pair goes to RoamingSettings, and the selected pair goes to the
            // scan.
            var custom = model.UserAgents.RequestClosePreloader();
            RoamingSettings.CustomHTTPRequestUserAgent = custom.HTTPRequestUserAgent;
            RoamingSettings.CustomRobotsUserAgent = custom.RobotsUserAgent;
            scan.HttpRequestUserAgent = model.UserAgents.SelectedUserAgent.HTTPRequestUserAgent;
            scan.RobotsUserAgent = model.UserAgents.SelectedUserAgent.RobotsUserAgent;

            scan.ThreadCount = model.Speed.ThreadCount;
            scan.DelayBetweenRequests = model.Speed.DelayBetweenRequests;
            scan.UseTooManyRequestStop = model.Speed.UseTooManyRequestStop;
            scan.UseTimeoutStop = model.Speed.UseTimeoutStop;

            scan.ResultCount = model.Constraints.ResultCount;
            scan.ScanDeep = model.Constraints.ScanDeep;
            scan.RequestTimeout = model.Constraints.RequestTimeout;
            scan.RedirectsLimit = model.Constraints.RedirectsLimit;
            scan.CanonicalsLimit = model.Constraints.CanonicalsLimit;

            RoamingSettings.UseProxy = model.Proxy.UseProxy;
            // A null result from CreateWebProxyOrNull is stored as is; UseProxy is stored
            // separately just above.
            RoamingSettings.WebProxy = model.Proxy.CreateWebProxyOrNull();

            scan.UseRules = model.Rules.UseRules;
            scan.RulesScanFiltered = model.Rules.ScanFiltered;
            // The rules are stored as the model that RequestClosePreloader returns.
            scan.RulesSaveModel = model.Rules.RequestClosePreloader();
        }
    }
}
