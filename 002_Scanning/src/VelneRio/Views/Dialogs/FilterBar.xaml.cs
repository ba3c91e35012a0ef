/*
 * A user control whose content all comes from its markup.
 */
using System.Windows.Controls;

namespace VelneRio.Views.Dialogs
{
    internal partial class FilterBar : UserControl
    {
        public FilterBar()
        {
            InitializeComponent();
        }
    }
}
