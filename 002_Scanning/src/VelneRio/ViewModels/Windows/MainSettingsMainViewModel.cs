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
using Scanning;

namespace VelneRio.ViewModels.Windows
{
    /// <summary>
    /// Dialog command for the general settings. Saves the roaming settings only when the dialog was
    /// confirmed and the settings' hash differs from the one taken before it opened.
    /// </summary>
    internal sealed class MainSettingsMainViewModel : DialogViewModel2
    {
        private readonly ICultureService _langService;

        #region
        public ICommand Open { get; private set; }

        public MainSettingsMainViewModel(ICultureService langService)
        {
            _langService = langService;

            Open = new RelayCommand(OnOpenExecute);
        }
        #endregion

        #region OpenOptions
        /// <summary>
        /// Order matters: fill the model, take the hash, show the dialog, write back, hash again.
        /// The hash must be taken before the dialog so the second one reflects exactly what was
        /// written back.
        /// </summary>
        private void OnOpenExecute(object obj)
        {
            var model = ServiceLocator.Resolve<MainSettingsViewModel>();

            SetModelSettingsValue(model);

            var options = new MainSettingsDialog(model);
            var hash = RequestClosePreloader();
            var isSaved = ShowDialog(options, false);

            // A cancelled or closed dialog (false or null) leaves the user settings untouched.
            if (isSaved != true) return;

            SetUserSettingFromDialogValue(model);

            // Re-confirming with nothing changed yields the same hash, so there is no save and no
            // "saved" alert.
            if (hash == RequestClosePreloader()) return;

            RoamingSettings.Save();
            AlertService.RaiseAlertShown(VelneRio.ViewHelper.Alert.MainSettingsIsSaved);
        }
        #endregion

        #region SetModelSettingsValue
        /// <summary>
        /// Copies the current user settings into the dialog model. The Confirm* flags are the
        /// negation of the "don't show confirm dialog" state.
        /// </summary>
        private void SetModelSettingsValue(MainSettingsViewModel model)
        {
            var main = model.Main;

            main.ConfirmCloseApp = !WorkTask.DontShowConfirmDialog(ConfirmDialogType.Exit);
            main.OpenExportedFile = WorkTask.OpenExportedFile;
            main.OpenSavedProjectFolder = WorkTask.OpenSavedProjectFolder;
            main.OpenSavedCustomListTextFile = WorkTask.OpenSavedCustomListTextFile;
            main.ConfirmStopCrawling = !WorkTask.DontShowConfirmDialog(ConfirmDialogType.StopCrawling);
            main.OpenXMLWindowWhenAddedAllURLs = WorkTask.OpenXMLWindowWhenAddedAllURLs;

            main.Langs = _langService.GetLanguages();
            // Falls back to the first entry in Langs when the current culture is not in the list.
            main.SelectedLang = _langService.GetCurrentOrFirst(main.Langs);

            main.ConfirmClearResult = !WorkTask.DontShowConfirmDialog(ConfirmDialogType.Results);
        }
        #endregion

        #region SetUserSettingFromDialogValue
        private void SetUserSettingFromDialogValue(MainSettingsViewModel model)
        {
            var main = model.Main;

            // SelectedLang must be set when the dialog is confirmed. The culture and the stored
            // language are both taken from its abbreviation.
            var lang = main.SelectedLang.Abbreviations;
            _langService.SetCulture(lang);
            WorkTask.Language = lang;

            // The checkbox means "ask", while the stored flag means "skip", so the value is
            // inverted on the way back.
            WorkTask.SetConfirmDialogVisibility(ConfirmDialogType.Exit, !main.ConfirmCloseApp);
            WorkTask.OpenExportedFile = main.OpenExportedFile;
            WorkTask.OpenSavedProjectFolder = main.OpenSavedProjectFolder;
            WorkTask.OpenSavedCustomListTextFile = main.OpenSavedCustomListTextFile;
            WorkTask.SetConfirmDialogVisibility(ConfirmDialogType.StopCrawling, !main.ConfirmStopCrawling);
            WorkTask.OpenXMLWindowWhenAddedAllURLs = main.OpenXMLWindowWhenAddedAllURLs;

            WorkTask.SetConfirmDialogVisibility(ConfirmDialogType.Results, !main.ConfirmClearResult);
        }
        #endregion


        #region GetCurrentModelHash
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

        /// <summary>
        /// Returns a hash of the serialized settings snapshot, so two snapshots with equal values
        /// give equal strings. Only the fields listed here count towards change detection.
        /// </summary>
        public new string RequestClosePreloader()
        {
            var currentModel = new SettingsHashModel
            {
                Language = WorkTask.Language,
                OpenExportedFile = WorkTask.OpenExportedFile,
                OpenSavedProjectFolder = WorkTask.OpenSavedProjectFolder,
                OpenSavedCustomListTextFile = WorkTask.OpenSavedCustomListTextFile,
                OpenXMLWindowWhenAddedAllURLs = WorkTask.OpenXMLWindowWhenAddedAllURLs,
                SkipConfirmDialogs = WorkTask.SkipConfirmDialogs
            };

            // The same converters must be used on both calls, or equal settings could serialize
            // differently and trigger a save.
            return JsonHasher.ComputeMd5(JsonConvert.SerializeObject(currentModel, SettingsConverters()));
        }

        private JsonConverter[] SettingsConverters()
        {
            return new JsonConverter[]
            {
                ViewTimer.Create()
            };
        }
        #endregion
    }
}
