/*
 * Backs a dialog that offers two ways on: start the scan or open the project. Each command first
 * closes the dialog with a true result, then runs the matching command on the scan or project view
 * model. The settings and success-alert view models are only exposed as properties here.
 */
using System.Windows.Input;

namespace Scanning
{
    internal sealed class StartScanViewModel : DialogViewModel
    {
        public StartScanViewModel(ScanViewModel scan, ProjectViewModel project, ScanSettingsViewModel scanSettings, SuccessAlertViewModel successAlert)
        {
            Scan = scan;
            Project = project;
            ScanSettings = scanSettings;
            SuccessAlert = successAlert;

            StartCommand = new RelayCommand(StartCommand_Execute);
            OpenCommand = new RelayCommand(OpenCommand_Execute);
        }

        public ScanViewModel Scan { get; private set; }
        public ProjectViewModel Project { get; private set; }
        public ScanSettingsViewModel ScanSettings { get; private set; }
        public SuccessAlertViewModel SuccessAlert { get; private set; }

        public ICommand StartCommand { get; private set; }
        public ICommand OpenCommand { get; private set; }

        private void StartCommand_Execute(object commandParameter)
        {
            DialogResult = true;
            // Passes null, so the scan's start command receives no parameter.
            Scan.StartCommand.Execute(null);
        }
        private void OpenCommand_Execute(object commandParameter)
        {
            DialogResult = true;
            // Also passes null to the project's Open command, after the dialog result is already
            // set.
            Project.Open.Execute(null);
        }
    }
}
