/*
 * Takes a ParameterFilter state through Initialize and returns a FilterEditorViewModel.
 */
namespace Scanning
{
    interface IParametersFilterViewModelProvider
    {
        void Initialize(ParameterFilter parametersState);

        FilterEditorViewModel GetFilterViewModel();
    }
}
