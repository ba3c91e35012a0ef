/*
 * A user control built only from its markup, with no code of its own.
 */
using System.Windows.Controls;

namespace VelneRio.Views.Dialogs
{
    internal partial class FilterEditor : UserControl
    {
        public FilterEditor()
        {
            InitializeComponent();
        }
    }
}
