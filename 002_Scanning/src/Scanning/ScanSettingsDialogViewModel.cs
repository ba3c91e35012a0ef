/*
 * Drives a tabbed scan-settings dialog over eight tab view models, which are exposed as properties
 * and handed to the base class through GetTabs. Each tab command opens the tab passed as its
 * parameter, and it is disabled while that tab is already selected. The selected tab is copied
 * into a static field, so a later instance of the dialog reopens on the last tab used. Save runs
 * the proxy tab's RequestClosePreloader on a background task. On success the dialog closes;
 * otherwise the proxy tab is shown. Either way, the Saving flag is cleared on the UI thread
 * afterwards.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using VelneRio.ViewModels.Dialogs;

namespace Scanning
{
    internal sealed class ScanSettingsDialogViewModel : TabbedSettingsBase
    {
        /// <summary>
        /// Because this field is static, it outlives each dialog instance. Until a tab is chosen,
        /// it holds the default ScanSettingType value, which is the tab the first dialog opens on.
        /// </summary>
        private static ScanSettingType _savedTab;
        private ScanSettingType _tab;
        private bool _saving;

        public ScanSettingsDialogViewModel(ScanSettingsViewModel2 mainTab,
            AdvancedScanSettings advancedTab, SpeedSettings speedTab, ConstraintsSettings constraintsTab, ProxySettingsViewModel proxyTab, RulesSettings rulesTab,
            ParametersTabViewModel parameters, UserAgentSettingsTab userAgentsTab)
        {
            Main = mainTab;
            Parameters = parameters;
            Advanced = advancedTab;
            UserAgents = userAgentsTab;
            Speed = speedTab;
            Constraints = constraintsTab;
            Proxy = proxyTab;
            Rules = rulesTab;

            // All tab commands share OpenSavedTab. The command parameter must be a boxed
            // ScanSettingType, or the cast in OpenSavedTab throws.
            MainTabCommand = new RelayCommand(OpenSavedTab, MainTab_CanExecute);
            ParametersTabCommand = new RelayCommand(OpenSavedTab, Parameters_CanExecute);
            AdvancedTabCommand = new RelayCommand(OpenSavedTab, Advanced_CanExecute);
            UserAgentsTabCommand = new RelayCommand(OpenSavedTab, UserAgents_CanExecute);
            SpeedTabCommand = new RelayCommand(OpenSavedTab, Speed_CanExecute);
            ConstraintsTabCommand = new RelayCommand(OpenSavedTab, Constraints_CanExecute);
            RulesTabCommand = new RelayCommand(OpenSavedTab, Rules_CanExecute);
            ProxyTabCommand = new RelayCommand(OpenSavedTab, Proxy_CanExecute);
            SaveCommand = new RelayCommand(Save_Execute);
            // Runs last, after every tab property and command has been assigned, and restores the
            // tab used in the previous dialog.
            OpenSavedTab(_savedTab);
        }

        public ScanSettingsViewModel2 Main { get; private set; }
        public ParametersTabViewModel Parameters { get; private set; }
        public AdvancedScanSettings Advanced { get; private set; }
        public UserAgentSettingsTab UserAgents { get; private set; }
        public SpeedSettings Speed { get; private set; }
        public ConstraintsSettings Constraints { get; private set; }
        public ProxySettingsViewModel Proxy { get; private set; }
        public RulesSettings Rules { get; private set; }

        public ICommand MainTabCommand { get; private set; }
        public ICommand ParametersTabCommand { get; private set; }
        public ICommand AdvancedTabCommand { get; private set; }
        public ICommand UserAgentsTabCommand { get; private set; }
        public ICommand SpeedTabCommand { get; private set; }
        public ICommand ConstraintsTabCommand { get; private set; }
        public ICommand RulesTabCommand { get; private set; }
        public ICommand ProxyTabCommand { get; private set; }

        public ScanSettingType Tab
        {
            get { return _tab; }
            // Passes SetProperty a callback that copies the new tab into the static _savedTab.
            private set { SetProperty(ref _tab, value, nameof(Tab), tab => _savedTab = tab); }
        }
        public bool Saving
        {
            get { return _saving; }
            set { SetProperty(ref _saving, value, nameof(Saving), null); }
        }

        private void OpenSavedTab(object tab)
        {
            Tab = (ScanSettingType) tab;
            // Tab is assigned first, so Tab and the saved tab already hold the new value when
            // SelectTab runs.
            SelectTab(Tab);
        }
        private async void Save_Execute(object commandParameter)
        {
            // Saving stays true while the background save runs; StopSaving is queued on the UI
            // thread after the task finishes, whether the dialog closed or the proxy tab was
            // shown.
            Saving = true;
            await Task.Factory.StartNew(ProxyList_Save);
            RunOnUiThread(StopSaving);
        }

        protected override List<SettingsTab> GetTabs()
        {
            var tabs = new List<SettingsTab>();
            tabs.Add(Main);
            tabs.Add(Parameters);
            tabs.Add(Advanced);
            tabs.Add(UserAgents);
            tabs.Add(Speed);
            tabs.Add(Constraints);
            tabs.Add(Proxy);
            tabs.Add(Rules);
            return tabs;
        }
        /// <summary>
        /// Each CanExecute disables its own tab's command while that tab is current; for example,
        /// MainTabCommand is off while Tab is Main.
        /// </summary>
        private bool MainTab_CanExecute(object commandParameter)
        {
            return Tab != ScanSettingType.Main;
        }
        private bool Parameters_CanExecute(object commandParameter)
        {
            return Tab != ScanSettingType.Parameters;
        }
        private bool Advanced_CanExecute(object commandParameter)
        {
            return Tab != ScanSettingType.Advanced;
        }
        private bool UserAgents_CanExecute(object commandParameter)
        {
            return Tab != ScanSettingType.UserAgents;
        }
        private bool Speed_CanExecute(object commandParameter)
        {
            return Tab != ScanSettingType.Speed;
        }
        private bool Constraints_CanExecute(object commandParameter)
        {
            return Tab != ScanSettingType.Constraints;
        }
        private bool Rules_CanExecute(object commandParameter)
        {
            return Tab != ScanSettingType.Rules;
        }
        private bool Proxy_CanExecute(object commandParameter)
        {
            return Tab != ScanSettingType.Proxy;
        }

        private void ProxyList_Save()
        {
            // Runs on the background task, so every UI change goes through RunOnUiThread. A false
            // result keeps the dialog open and switches to the proxy tab.
            if (!Proxy.RequestClosePreloader())
            {
                RunOnUiThread(ShowProxyTab);
                return;
            }
            RunOnUiThread(CloseDialog);
        }
        private void ShowProxyTab()
        {
            Tab = ScanSettingType.Proxy;
            base.RunDefaultAction();
        }
        private void CloseDialog()
        {
            // An existing DialogResult is left untouched so that a result already set is not
            // overwritten.
            if (!DialogResult.HasValue)
            {
                DialogResult = true;
            }
        }
        private void StopSaving()
        {
            Saving = false;
        }
    }
}
