/*
 * Backs a save-project dialog that asks for a project name and a target folder. The folder starts
 * from the path provider's stored projects folder, and a folder picked through Browse is written
 * back to the provider. The name is checked through IDataErrorInfo, and the Save command stays
 * disabled until the name is valid. RequestClosePreloader turns a name that already exists as a
 * .projx file in the folder into a free numbered variant.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using VelneRio.Properties;

namespace Scanning
{
    internal sealed class SaveProjectViewModel : DialogViewModel, IDataErrorInfo
    {
        private readonly IPathProvider _pathService;
        private string _name;
        private string _path;
        private bool _openSavedProjectFolder;

        public SaveProjectViewModel(IPathProvider pathService)
        {
            _pathService = pathService;
            Save = new RelayCommand(Save_Execute, Save_CanExecute);
            Browse = new RelayCommand(Browse_Execute);
            // The initial checkbox state comes from the provider; the setter below passes
            // SetProperty a callback that stores later changes back on the provider.
            OpenSavedProjectFolder = _pathService.OpenSavedProjectFolder;
            var projectsFolderPath = _pathService.ProjectsFolderPath;
            // A null or empty stored folder falls back to My Documents.
            Path = string.IsNullOrEmpty(projectsFolderPath)
                ? _pathService.GetMyDocumentsPath()
                : projectsFolderPath;
        }

        public ICommand Save { get; private set; }
        public ICommand Browse { get; private set; }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name), null); }
        }
        public string Path
        {
            get { return _path; }
            set { SetProperty(ref _path, value, nameof(Path), null); }
        }
        public bool OpenSavedProjectFolder
        {
            get { return _openSavedProjectFolder; }
            set { SetProperty(ref _openSavedProjectFolder, value, nameof(OpenSavedProjectFolder), flag => _pathService.OpenSavedProjectFolder = flag); }
        }

        /// <summary>
        /// The index starts at 1 and is bumped before the first suffix is built. With Report.projx
        /// and Report (2).projx present, the name Report becomes Report (3); the bare name is kept
        /// when no file matches.
        /// </summary>
        public void RequestClosePreloader()
        {
            var name = Name;
            var index = 1;
            var testName = name;
            while (System.IO.File.Exists(System.IO.Path.Combine(Path, testName + ".projx")))
            {
                index++;
                testName = $"{name} ({index})";
            }
            Name = testName;
        }

        public string Error
        {
            // Only per-property errors are offered; reading the summary Error throws.
            get { throw new NotSupportedException(); }
        }
        public string this[string columnName]
        {
            get { return GetNameError(columnName); }
        }

        private bool IsValid()
        {
            return string.IsNullOrEmpty(GetNameError(nameof(Name)));
        }

        private void Browse_Execute(object commandParameter)
        {
            var dialog = new System.Windows.Forms.FolderBrowserDialog();
            dialog.SelectedPath = Path;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Path = dialog.SelectedPath;
                // Stored on the provider so the next dialog opens in this folder.
                _pathService.ProjectsFolderPath = Path;
            }
        }
        private string GetNameError(string name)
        {
            var errorMessage = string.Empty;
            // Only Name is validated; any other property name reaching the indexer throws
            // NotSupportedException.
            if (name == nameof(Name))
            {
                // Blank is checked first, so a whitespace-only name gets the empty-name message
                // rather than the invalid-character one; an empty string means valid.
                if (string.IsNullOrWhiteSpace(Name))
                {
                    errorMessage = VelneRio.Properties.Resources.SaveProject_Error_TextBlock_NameIsEmpty;
                }
                else if (Name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) != -1)
                {
                    errorMessage = VelneRio.Properties.Resources.SaveProject_Error_TextBlock_NameContainsInvalidFileNameChars;
                }
                return errorMessage;
            }
            throw new NotSupportedException();
        }

        private void Save_Execute(object commandParameter)
        {
            DialogResult = true;
        }
        /// <summary>
        /// Save is enabled only while GetNameError returns an empty string for Name.
        /// </summary>
        private bool Save_CanExecute(object commandParameter)
        {
            return IsValid();
        }
    }
}
