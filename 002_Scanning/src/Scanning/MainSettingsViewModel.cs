namespace Scanning
{
    using System.Collections.Generic;
    using System.Windows.Input;

    using VelneRio.ViewModels;
    using VelneRio.ViewModels.Dialogs;

    using MainSettingType = VelneRio.ViewModels.Dialogs.MainSettingType;

    internal sealed class MainSettingsViewModel : TabbedSettingsBase
    {
        #region Static fields

        /// <summary>
        /// Stores <see cref="MainSettingType"/>.
        /// </summary>
        private static MainSettingType _savedTab;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MainSettingsViewModel"/> class.
        /// </summary>
        /// <param name="main"><see cref="MainSettingsViewModel2"/>.</param>
        public MainSettingsViewModel(MainSettingsViewModel2 main)
        {
            // The command can execute only while Tab is not None, as MainTab_CanExecute checks.
            MainTabCommand = new RelayCommand(ChangeTab, MainTab_CanExecute);

            Main = main;

            // The static _savedTab carries the last tab across dialog instances. On first use it
            // holds the enum's default value, which is then selected.
            ChangeTab(_savedTab);
        }
        #endregion

        #region Commands

        /// <summary>
        /// Gets Main tab <see cref="RelayCommand"/>.
        /// </summary>
        public ICommand MainTabCommand { get; private set; }

        /// <summary>
        /// Gets work task <see cref="ICommand"/>.
        /// </summary>
        public ICommand WorkTask { get; private set; }

        #endregion

        #region Properties

        /// <summary>
        /// Gets <see cref="MainSettingsViewModel2"/>.
        /// </summary>
        public MainSettingsViewModel2 Main { get; private set; }
        #endregion

        #region Properties (for MVVM)

        /// <summary>
        /// Gets or sets active tab for this dialog.
        /// </summary>
        public MainSettingType Tab
        {
            get
            {
                return _tab;
            }

            set
            {
                // The callback copies each new tab into _savedTab, so the next dialog reopens on
                // the tab used last.
                this.SetProperty(
                    ref _tab,
                    value,
                    "Tab",
                    t => _savedTab = t);
            }
        }

        /// <summary>
        /// Stores active tab.
        /// </summary>
        private MainSettingType _tab= MainSettingType.None;
        #endregion

        #region Methods

        /// <summary>
        /// Change <see cref="MainSettingType"/> Tab.
        /// </summary>
        /// <param name="opt"><see cref="MainSettingType"/>.</param>
        private void ChangeTab(object opt)
        {
            // The parameter is cast directly, so a command parameter that is not a MainSettingType
            // throws InvalidCastException.
            Tab = (MainSettingType)opt;

            base.SelectTab(Tab);
        }

        /// <summary>
        /// Gets available tabs for this dialog.
        /// </summary>
        /// <returns><see cref="List{SettingsTab}"/> of <see cref="SettingsTab"/>.</returns>
        protected override List<SettingsTab> GetTabs()
        {
            // Main is the only tab this dialog offers.
            return new List<SettingsTab> { Main };
        }
        #endregion
        
        #region methods command
        /// <summary>
        /// Gets value when Main tab not Active.
        /// </summary>
        /// <param name="sender">Object where function start.</param>
        /// <returns><see langword="true"/> if corrects data; otherwise, <see langword="false"/>. </returns>
        private bool MainTab_CanExecute(object sender)
        {
            return Tab != MainSettingType.None;
        }
        #endregion
    }
}
