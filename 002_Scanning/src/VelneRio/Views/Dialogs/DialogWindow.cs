using System.Windows;
using System.Windows.Data;
using VelneRio.Components.Infrastructure;

namespace VelneRio.Views.Dialogs
{
    /// <summary>
    /// Base of every dialog view. The view model's DialogResult is bound to the window's, so a
    /// view model closes its dialog by setting DialogResult.
    /// </summary>
    internal class DialogWindow : Window
    {
        public DialogWindow()
        {
            // DialogViewModel2.ShowDialog centres on the screen only when there is no owner.
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SetBinding(AttachedProperties.DialogResultProperty, new Binding("DialogResult"));
        }
    }
}
