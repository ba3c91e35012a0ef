/*
 * A settings tab for the general preferences: the interface language and a set of on/off flags for
 * opening saved or exported files, asking for confirmation, and opening the XML window. Reset
 * first runs the base reset, then reads default values from the dynamic Presets.Main.Settings
 * object and writes each one into its property. The language is matched against the Langs list
 * through the injected culture service, so Langs should be filled before Reset is called.
 */
using VelneRio.ViewModels.Dialogs;
using System.Collections.Generic;

namespace Scanning
{
    internal sealed class MainSettingsViewModel2 : SettingsTab
    {

        /// <summary>
        /// The culture service is used only in Reset, to pick the preset language out of Langs.
        /// </summary>
        private readonly ICultureService _langService;

        public MainSettingsViewModel2(ICultureService langService)
        {
            _langService = langService;
        }

        #region Properties

        /// <summary>
        /// Tells the dialog which settings section this tab is, by returning MainSettingType.Main.
        /// </summary>
        public override object TypeKey => MainSettingType.Main;

        public override bool IsResettable => true;


        public override string GetTabName() => VelneRio.Properties.Resources.MainSettings_Tab_Button_Main;

        /// <summary>
        /// The languages offered for choice; Reset chooses SelectedLang from this list, so its
        /// contents decide what Reset can select.
        /// </summary>
        private List<Language2> _langs;
        public List<Language2> Langs
        {
            get => _langs;
            set => SetProperty(ref _langs, value, nameof(Langs), null);
        }

        private Language2 _selectedLang;
        public Language2 SelectedLang
        {
            get => _selectedLang;
            set => SetProperty(ref _selectedLang, value, nameof(SelectedLang), null);
        }

        private bool _openSavedProjectFolder;
        public bool OpenSavedProjectFolder
        {
            get => _openSavedProjectFolder;
            set => SetProperty(ref _openSavedProjectFolder, value, nameof(OpenSavedProjectFolder), null);
        }

        private bool _openExportedFile;
        public bool OpenExportedFile
        {
            get => _openExportedFile;
            set => SetProperty(ref _openExportedFile, value, nameof(OpenExportedFile), null);
        }

        private bool _openSavedCustomListTextFile;
        public bool OpenSavedCustomListTextFile
        {
            get => _openSavedCustomListTextFile;
            set => SetProperty(ref _openSavedCustomListTextFile, value, nameof(OpenSavedCustomListTextFile), null);
        }

        private bool _confirmCloseApp;
        public bool ConfirmCloseApp
        {
            get => _confirmCloseApp;
            set => SetProperty(ref _confirmCloseApp, value, nameof(ConfirmCloseApp), null);
        }

        private bool _confirmClearResult;
        public bool ConfirmClearResult
        {
            get => _confirmClearResult;
            set => SetProperty(ref _confirmClearResult, value, nameof(ConfirmClearResult), null);
        }

        private bool _confirmStopCrawling;
        public bool ConfirmStopCrawling
        {
            get => _confirmStopCrawling;
            set => SetProperty(ref _confirmStopCrawling, value, nameof(ConfirmStopCrawling), null);
        }

        private bool _openXMLWindowWhenAddedAllURLs;
        public bool OpenXMLWindowWhenAddedAllURLs
        {
            get => _openXMLWindowWhenAddedAllURLs;
            set => SetProperty(ref _openXMLWindowWhenAddedAllURLs, value, nameof(OpenXMLWindowWhenAddedAllURLs), null);
        }

        #endregion

        public override void Reset()
        {
            // The base reset runs first, so the preset values assigned below are the last ones
            // written.
            base.Reset();

            // Because this is dynamic, member names are resolved only at run time; a missing
            // member or a value that cannot convert to bool throws RuntimeBinderException at the
            // line that reads it.
            dynamic settings = Presets.Main.Settings;


            // The culture service receives the current Langs list and the preset's language value,
            // and its result becomes the selection.
            SelectedLang = _langService.GetFirst(Langs, settings.Language);
            OpenSavedProjectFolder = settings.OpenSavedProjectFolder;
            OpenExportedFile = settings.OpenExportedFile;
            OpenSavedCustomListTextFile = settings.OpenSavedCustomListTextFile;
            ConfirmCloseApp = settings.ConfirmCloseApp;
            ConfirmClearResult = settings.ConfirmClearResult;
            ConfirmStopCrawling = settings.ConfirmStopCrawling;
            OpenXMLWindowWhenAddedAllURLs = settings.OpenXMLWindowWhenAddedAllURLs;
        }
        
    }
}
