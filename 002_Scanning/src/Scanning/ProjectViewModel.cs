/*
 * Lets the user save the current scan as a project or open a saved one, through two commands that
 * show a dialog and then hand a path to the project storage's asynchronous SaveAsync or OpenAsync.
 * The storage then reports progress through events. The handlers subscribed in the constructor
 * respond by showing or closing preloader messages, setting the application status, raising alerts
 * and updating the last opened project path. The only state carried between calls is the
 * apply-settings flag, which is set when opening from the dialog and read when the storage reports
 * the project opened.
 */
namespace Scanning
{
    #region

    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Input;
    using VelneRio.Models.Project;
    using VelneRio.Models.Scan;
    using VelneRio.Properties;
    using VelneRio.Utils;
    using VelneRio.ViewHelper;
    using VelneRio.Views.Dialogs;

    #endregion

    internal sealed class ProjectViewModel : DialogViewModel2
    {
        #region Fields

        private readonly IProjectStorage _projectService;
        private readonly IScanModelHolder _scanModelBridge;
        private readonly ScanViewModel _scan;
        /// <summary>
        /// Chosen in the open dialog and read later by OnProjectOpened to decide whether scan
        /// settings are applied and which alert appears.
        /// </summary>
        private bool _applyProjectSettigns;

        #endregion

        public ICommand Save { get; private set; }
        public ICommand Open { get; private set; }

        #region Constructors

        /// <summary>
        /// Every storage event is subscribed here, so save and open results reach this instance
        /// whether the operation started from a command or from OnPropertyChanged.
        /// </summary>
        public ProjectViewModel(ScanViewModel scan, IProjectStorage projectService, IScanModelHolder scanModelBridge)
        {
            this._scan = scan;
            this._projectService = projectService;
            this._scanModelBridge = scanModelBridge;
            this.Save = new RelayCommand(this.SaveHandler);
            this.Open = new RelayCommand(this.OpenHandler);


            this._projectService.SaveExists += this.OnProjectSaveExists;
            this._projectService.Saving += this.OnProjectSaving;
            this._projectService.Saved += this.OnProjectSaved;
            this._projectService.SaveError += this.OnProjectSaveError;

            this._projectService.Opening += this.OnProjectOpening;
            this._projectService.Opened += this.OnProjectOpened;
            this._projectService.OpenError += this.OnProjectOpenError;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Opens the given path directly, without the open dialog or a status change, and leaves
        /// the apply-settings flag at whatever the previous dialog open set.
        /// </summary>
        public void OnPropertyChanged(string filePath)
        {
            if (this._scan.RequestClosePreloader())
                this._projectService.OpenAsync(filePath);
        }


        #endregion

        #region Private methods

        // Save project

        private void SaveHandler(object obj)
        {
            var scanModel = this._scanModelBridge.GetScanModel();

            // A null scan model stops the save with an ArgumentNullException before any dialog is
            // shown.
            if (scanModel == null)
                throw new ArgumentNullException(Exceptions.ScanModelBridgeIsNull);

            var projectModel = scanModel.ProjectModel;

            var saveProjectViewModel = ServiceLocator.Resolve<SaveProjectViewModel>();
            // Proposes the root name followed by a space and the day, month and year joined by
            // underscores; the user may change it in the dialog.
            saveProjectViewModel.Name = projectModel.RootName + DateTime.Now.ToString(" dd_MM_yyy");
            saveProjectViewModel.RequestClosePreloader();

            var saveProjectDialog = new SaveProjectDialog(saveProjectViewModel);

            var dialogResult = this.ShowDialog(saveProjectDialog, false);

            // A cancelled or null dialog result leaves the project model untouched and the status
            // unchanged.
            if (dialogResult != true)
                return;

            StatusNotifier.SetStatus(AppStatus.SavingProject);

            // The result count and the chosen name are written to the shared project model before
            // SaveAsync starts; only the path is passed to the storage.
            projectModel.ResultCount = scanModel.Items.Count;
            projectModel.Name = saveProjectViewModel.Name;

            this._projectService.SaveAsync(saveProjectViewModel.Path);
        }

        // Open project

        private void OpenHandler(object obj)
        {
            var openProjectViewModel = ServiceLocator.Resolve<OpenProjectViewModel>();
            var openProjectDialog = new OpenProjectDialog(openProjectViewModel);


            var dialogResult = this.ShowDialog(openProjectDialog, false);

            var dialogResultValue = dialogResult.HasValue && dialogResult.Value;

            // The scan view model's RequestClosePreloader is called only after the dialog is
            // confirmed, and a false from it aborts the open before the flag or status changes.
            if (!dialogResultValue || !this._scan.RequestClosePreloader())
                return;

            this._applyProjectSettigns = openProjectViewModel.ApplyScanSettings;

            StatusNotifier.SetStatus(AppStatus.OpeningProject);

            // load project
            this._projectService.OpenAsync(openProjectViewModel.Path);
        }

        // Save

        private void OnProjectSaveExists()
        {
            // Only warns; whether the save then continues is decided by the storage.
            this.ShowWarning(() => Resources.Warning_Project_TextBlock_ProjectIsExists, null, false);
        }

        private void OnProjectSaving()
        {
            var dialogResult = this.ShowMessage2(Resources.Preloader_Project_TextBlock_SavingProject, null, false);

            // A false answer from the saving message cancels the save and returns the status to
            // Ready.
            if (dialogResult == false)
            {
                this._projectService.CancelSave();

                // set status
                StatusNotifier.SetStatus(AppStatus.Ready);
            }
        }

        private void OnProjectSaved(string path)
        {
            this.LocalSettings.LastOpenedProjectPath = path;

            this._scanModelBridge.GetScanModel().IsSaved = true;

            // show alert
            AlertService.RaiseAlertShown(Alert.ProjectSaved);

            this.RequestClosePreloader();

            // set status
            StatusNotifier.SetStatus(AppStatus.SavedProject);

            // The containing folder, not the project file, is passed to Process.Start, which opens
            // it in the shell.
            if (this.RoamingSettings.OpenSavedProjectFolder)
            {
                // open a project folder in a file manager
                Process.Start(Path.GetDirectoryName(path));
            }
        }

        private void OnProjectSaveError()
        {
            this.RequestClosePreloader();

            this.ShowWarning(() => Resources.Warning_Project_TextBlock_SaveError, null, false);

            StatusNotifier.SetStatus(AppStatus.Ready);
        }

        // Open

        private void OnProjectOpening()
        {
            var dialogResult = this.ShowMessage2(Resources.Preloader_Project_TextBlock_Opening, null, false);

            if (dialogResult == false)
            {
                // cancel open project
                this._projectService.CancelOpen();

                // The scan view model's preloader is closed through RunOnUiThread, unlike the
                // other preloader calls in this class.
                this.RunOnUiThread(() => this._scan.RequestClosePreloader());

                // set status
                StatusNotifier.SetStatus(AppStatus.Ready);
            }
        }

        private void OnProjectOpened(ProjectPackModel project)
        {
            // Applies the loaded scan model first, passing the flag, before the path is remembered
            // and the preloader is closed.
            this._scan.ApplyScanModel(this._applyProjectSettigns);

            this.LocalSettings.LastOpenedProjectPath = project.Path;

            this.RequestClosePreloader();

            // set status
            StatusNotifier.SetStatus(AppStatus.OpenedProject);

            // Without applied settings, the alert tells the user that only the scanning page could
            // be applied.
            if (this._applyProjectSettigns)
            {
                // show alert
                AlertService.RaiseAlertShown(Alert.ProjectOpened);
            }
            else
            {
                // show alert
                AlertService.RaiseAlertShown(Alert.ScanningPageOnlyCouldBeApplied);
            }
        }

        private void OnProjectOpenError()
        {
            this.RequestClosePreloader();

            this.ShowWarning(() => Resources.Warning_Project_TextBlock_OpenError, null, false);

            StatusNotifier.SetStatus(AppStatus.Ready);
        }

        #endregion
    }
}
