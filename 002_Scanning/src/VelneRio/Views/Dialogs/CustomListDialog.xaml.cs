using System.Windows;
using Scanning;

namespace VelneRio.Views.Dialogs
{
    internal partial class CustomListDialog : DialogWindow
    {
        public CustomListDialog(UrlListViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.AttachDataGrid(dataGrid);
            // Text files dropped on the dialog are loaded like the ones chosen with the upload command.
            Drop += (sender, e) =>
            {
                if (e.Data.GetData(DataFormats.FileDrop) is string[] fileNames)
                    viewModel.LoadUrlsFromFiles(fileNames);
            };
        }
    }
}
