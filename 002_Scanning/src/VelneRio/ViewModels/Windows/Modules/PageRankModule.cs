/*
 * Exposes a single command that resolves the PageRank view model from the service locator and
 * shows it in a PageRankDialog. The module keeps no state of its own.
 */
using System.Windows.Input;
using Scanning;
using VelneRio.Views.Dialogs;

namespace VelneRio.ViewModels.Windows.Modules
{
    internal sealed class PageRankModule : DialogViewModel2
    {
        public ICommand OpenCommand { get; private set; }

        public PageRankModule()
        {
            OpenCommand = new RelayCommand(OnOpen);
        }

        private void OnOpen(object obj)
        {
            var options = ServiceLocator.Resolve<PageRankViewModel>();
            var dialog = new PageRankDialog(options);
            ShowDialog(dialog, true);
        }

    }
}
