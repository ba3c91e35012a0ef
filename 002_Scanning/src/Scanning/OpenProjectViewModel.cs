/*
 * Lets the user choose a .projx project file, loads it off the UI thread, and enables Open only
 * after a usable project has loaded. The constructor preloads the last opened path if that file
 * still exists, and Browse replaces Path and reloads. LoadProject shows a spinner and fetches the
 * project through IProjectStorage on a worker task. Back on the UI thread it sets HasProject,
 * OpenProjectModel and IsErrorLoading from the result. Open only sets DialogResult to true.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Win32;
using VelneRio.Models.Project;
using VelneRio.Properties;

namespace Scanning
{
    internal sealed class OpenProjectViewModel : DialogViewModel
    {
        private readonly IProjectStorage _projectService;
        private string _path;
        private bool _hasProject;
        private ProjectInfoViewModel _openProjectModel;
        private bool _applyScanSettings;
        private bool _showSpinner;
        private bool _isErrorLoading;

        public ICommand BrowsePath { get; private set; }
        public ICommand Open { get; private set; }

        public OpenProjectViewModel(IProjectStorage projectService)
        {
            _projectService = projectService;

            BrowsePath = new RelayCommand(Browse);
            Open = new RelayCommand(OpenProject, CanOpen);

            var path = LocalSettings.LastOpenedProjectPath;
            if (File.Exists(path))
            {
                Path = path;

                LoadProject();
            }
        }

        public string Path
        {
            get => _path;
            set => SetProperty(ref _path, value, nameof(Path), null);
        }

        public bool HasProject
        {
            get => _hasProject;
            // The callback passed to SetProperty runs RunDefaultAction. CanOpen returns this flag,
            // so it gates the Open command.
            set => SetProperty(ref _hasProject, value, nameof(HasProject), (b) => RunDefaultAction());
        }

        public ProjectInfoViewModel OpenProjectModel
        {
            get => _openProjectModel;
            set => SetProperty(ref _openProjectModel, value, nameof(OpenProjectModel), null);
        }

        public bool ApplyScanSettings
        {
            get => _applyScanSettings;
            set => SetProperty(ref _applyScanSettings, value, nameof(ApplyScanSettings), null);
        }

        public bool ShowSpinner
        {
            get => _showSpinner;
            set => SetProperty(ref _showSpinner, value, nameof(ShowSpinner), null);
        }

        public bool IsErrorLoading
        {
            get => _isErrorLoading;
            set => SetProperty(ref _isErrorLoading, value, nameof(IsErrorLoading), null);
        }

        private void Browse(object p)
        {
            var dialog = new OpenFileDialog();
            dialog.Filter = "VelneRio_2_Project|*.projx";

            // Only the file name of the current path is pre-filled, not its folder.
            if (!string.IsNullOrEmpty(Path))
            {
                dialog.FileName = System.IO.Path.GetFileName(Path);
            }

            // Cancelling the picker leaves Path and any loaded project as they were.
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            Path = dialog.FileName;

            LoadProject();
        }

        /// <summary>
        /// Started without awaiting from both the constructor and Browse. Its result is applied
        /// through RunOnUiThread because the continuation may run off the UI thread.
        /// </summary>
        private async void LoadProject()
        {
            ProjectModel projectModel = null;
            ShowSpinner = true;
            projectModel = await Task.Factory.StartNew<ProjectModel>(GetProject);

            RunOnUiThread(() =>
            {
                IsErrorLoading = false;
                if (projectModel != null)
                {
                    HasProject = true;
                    // A version 1 project shows a warning. HasProject goes true and then back to
                    // false, and no new OpenProjectModel is built.
                    if (projectModel.Version == 1)
                    {
                        ShowWarning(() => Resources.Warning_Project_TextBlock_OpenOldVersion, null, false);

                        HasProject = false;
                    }
                    else
                    {
                        OpenProjectModel = new ProjectInfoViewModel(projectModel);
                    }
                }

                // This check runs after the branch above. For a version 0 project, that branch
                // first builds an OpenProjectModel, and this block then clears it and flags an
                // error. A null result takes only this path.
                if (projectModel == null || projectModel.Version == 0)
                {
                    HasProject = false;
                    IsErrorLoading = true;
                    OpenProjectModel = null;
                }

                ShowSpinner = false;
            });
        }

        private void OpenProject(object p)
        {
            DialogResult = true;
        }

        private bool CanOpen(object p)
        {
            return HasProject;
        }

        private ProjectModel GetProject()
        {
            // This runs on the worker task started by LoadProject, so the 250 ms pause delays the
            // result without blocking the UI.
            Thread.Sleep(250);
            return _projectService.GetProject(Path);
        }
    }
}
