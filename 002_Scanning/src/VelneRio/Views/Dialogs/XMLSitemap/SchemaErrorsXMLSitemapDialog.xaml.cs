/*
 * Shows a dialog whose bindings read from the sitemap validation result given as its data context.
 */
using Scanning;

namespace VelneRio.Views.Dialogs.XMLSitemap
{
    internal partial class SchemaErrorsXMLSitemapDialog : DialogWindow
    {
        public SchemaErrorsXMLSitemapDialog(SitemapValidationResult viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
