/*
 * Supplies a FilterEditorViewModel on request, taking no arguments.
 */
namespace Scanning
{
    interface IFilterViewModelProvider
    {
        FilterEditorViewModel GetFilterViewModel();
    }
}
