namespace VelneRio.Models.Filters
{
    /// <summary>
    /// A table's last filter and whether it was in effect, kept to restore the table's filter.
    /// </summary>
    internal sealed class FilterStateModel
    {
        public FilterModel Filter { get; }

        public bool IsFiltered { get; }

        public FilterStateModel(FilterModel filter, bool isFiltered)
        {
            Filter = filter;
            IsFiltered = isFiltered;
        }
    }
}
