/*
 * Shows the XML sitemap dialog for a SitemapViewModel, which fills the grid, receives the selected
 * issues and is closed with the window; Refresh runs the view model's refresh command.
 */
using System.Linq;
using Scanning;
using VelneRio.ViewModels.Dialogs.XMLSitemap;

namespace VelneRio.Views.Dialogs
{
    internal partial class XMLSitemapDialog : DialogWindow
    {
        private readonly SitemapViewModel _viewModel;

        public XMLSitemapDialog(SitemapViewModel viewModel)
        {
            InitializeComponent();
            DataContext = _viewModel = viewModel;
            viewModel.InitializeDataGrid(dataGrid);
            // Each selection change sends a new list of every selected issue, not just the added
            // or removed ones.
            issues.SelectionChanged += (sender, e) => viewModel.IssuesPanel.SetSelectedIssues(issues.SelectedItems.Cast<SitemapIssueItem>().ToList());
            Closed += (sender, e) => viewModel.Close();
        }

        /// <summary>
        /// Reloads the rows as the refresh command does; nothing happens while a load runs.
        /// </summary>
        public void Refresh()
        {
            // Checking CanExecute first makes Refresh a no-op whenever the command is disabled.
            if (_viewModel.RefreshCommand.CanExecute(null))
                _viewModel.RefreshCommand.Execute(null);
        }
    }
}
