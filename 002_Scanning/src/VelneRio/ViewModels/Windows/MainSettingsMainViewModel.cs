/*
 * Opens the main settings dialog and persists its changes. The Open command copies RoamingSettings
 * into a fresh MainSettingsViewModel and fingerprints the current settings. It then shows the
 * dialog and, only on a true result, writes the values back and sets the culture. Only when a
 * second fingerprint differs from the first does it save RoamingSettings and raise the saved
 * alert. Both fingerprints come from RequestClosePreloader, which hashes a JSON snapshot of
 * selected settings.
 */
#pragma warning disable 1587

/// <summary>
///  MainSettingsMainViewModel
/// </summary>

#pragma warning restore 1587

using System.Collections.Generic;
using System.Windows.Input;
using VelneRio.Models.Settings;
using VelneRio.Views.Dialogs;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Scanning;

namespace VelneRio.ViewModels.Windows
{
    internal sealed class MainSettingsMainViewModel : DialogViewModel2
    {
        private readonly ICultureService _langService;

        #region
        /// <summary>
        /// Bound by the view; the command parameter is ignored by OnOpenExecute.
        /// </summary>
        public ICommand Open { get; private set; }

        public MainSettingsMainViewModel(ICultureService langService)
        {
            _langService = langService;

            Open = new RelayCommand(OnOpenExecute);
        }
        #endregion

        #region OpenOptions
        private void OnOpenExecute(object obj)
        {
            var model = ServiceLocator.Resolve<MainSettingsViewModel>();

            SetModelSettingsValue(model);

            var options = new MainSettingsDialog(model);
            // Taken before the dialog is shown so it reflects the settings as they were.
            var hash = RequestClosePreloader();
            var isSaved = ShowDialog(options, false);

            // A false or null dialog result leaves RoamingSettings untouched.
            if (isSaved != true) return;

            SetUserSettingFromDialogValue(model);

            // Equal hashes mean nothing in the snapshot changed, so Save and the alert are
            // skipped, although SetCulture has already run.
            if (hash == RequestClosePreloader()) return;

            RoamingSettings.Save();
            AlertService.RaiseAlertShown(VelneRio.ViewHelper.Alert.MainSettingsIsSaved);
        }
        #endregion

        #region SetModelSettingsValue
        private void SetModelSettingsValue(MainSettingsViewModel model)
        {
            var main = model.Main;

            // The dialog shows confirm flags while the store keeps don't-show flags, so each is
            // negated: DontShowConfirmDialog(Exit) true gives ConfirmCloseApp false.
            main.ConfirmCloseApp = !RoamingSettings.DontShowConfirmDialog(ConfirmDialogType.Exit);
            main.OpenExportedFile = RoamingSettings.OpenExportedFile;
            main.OpenSavedProjectFolder = RoamingSettings.OpenSavedProjectFolder;
            main.OpenSavedCustomListTextFile = RoamingSettings.OpenSavedCustomListTextFile;
            main.ConfirmStopCrawling = !RoamingSettings.DontShowConfirmDialog(ConfirmDialogType.StopCrawling);
            main.OpenXMLWindowWhenAddedAllURLs = RoamingSettings.OpenXMLWindowWhenAddedAllURLs;

            main.Langs = _langService.GetLanguages();
            // Picks the current language from the list just loaded, falling back to the first one.
            main.SelectedLang = _langService.GetCurrentOrFirst(main.Langs);

            main.ConfirmClearResult = !RoamingSettings.DontShowConfirmDialog(ConfirmDialogType.Results);
        }
        #endregion

        #region SetUserSettingFromDialogValue
        private void SetUserSettingFromDialogValue(MainSettingsViewModel model)
        {
            var main = model.Main;

            // Expects SelectedLang to be set; its Code goes both to the culture service and to
            // RoamingSettings.Language.
            var lang = main.SelectedLang.Code;
            _langService.SetCulture(lang);
            RoamingSettings.Language = lang;

            // Negated again, the reverse of the read in SetModelSettingsValue, so an unchanged
            // checkbox restores the stored value.
            RoamingSettings.SetConfirmDialogVisibility(ConfirmDialogType.Exit, !main.ConfirmCloseApp);
            RoamingSettings.OpenExportedFile = main.OpenExportedFile;
            RoamingSettings.OpenSavedProjectFolder = main.OpenSavedProjectFolder;
            RoamingSettings.OpenSavedCustomListTextFile = main.OpenSavedCustomListTextFile;
            RoamingSettings.SetConfirmDialogVisibility(ConfirmDialogType.StopCrawling, !main.ConfirmStopCrawling);
            RoamingSettings.OpenXMLWindowWhenAddedAllURLs = main.OpenXMLWindowWhenAddedAllURLs;

            RoamingSettings.SetConfirmDialogVisibility(ConfirmDialogType.Results, !main.ConfirmClearResult);
        }
        #endregion


        #region GetCurrentModelHash
        /// <summary>
        /// Gives the shape of the snapshot that is serialized and hashed for change detection.
        /// </summary>
        private class SettingsHashModel
        {
            public string Language { get; set; }
            public bool OpenExportedFile { get; set; }
            public bool OpenSavedProjectFolder { get; set; }
            public bool OpenSavedCustomListTextFile { get; set; }
            public bool OpenXMLWindowWhenAddedAllURLs { get; set; }
            public bool LoadStartPageOnStartup { get; set; }
            public Dictionary<ConfirmDialogType, bool> SkipConfirmDialogs { get; set; }
        }

        public new string RequestClosePreloader()
        {
            var currentModel = new SettingsHashModel
            {
                Language = RoamingSettings.Language,
                OpenExportedFile = RoamingSettings.OpenExportedFile,
                OpenSavedProjectFolder = RoamingSettings.OpenSavedProjectFolder,
                OpenSavedCustomListTextFile = RoamingSettings.OpenSavedCustomListTextFile,
                OpenXMLWindowWhenAddedAllURLs = RoamingSettings.OpenXMLWindowWhenAddedAllURLs,
                SkipConfirmDialogs = RoamingSettings.SkipConfirmDialogs
            };

            // The same settings give the same JSON and therefore the same MD5, which is what the
            // comparison in OnOpenExecute relies on.
            return JsonHasher.ComputeMd5(JsonConvert.SerializeObject(currentModel, SettingsConverters()));
        }

        /// <summary>
        /// StringEnumConverter writes enum values by name, so the JSON does not carry their numeric
        /// values.
        /// </summary>
        private JsonConverter[] SettingsConverters()
        {
            return new JsonConverter[]
            {
                new StringEnumConverter()
            };
        }
        #endregion
    }
}
