namespace VelneRio.Services.Implementations
{
    internal static class RowService
    {
        /// <summary>
        /// The issues table's column titles, as its grid shows them: this prefix and the column.
        /// </summary>
        public const string IssuesFileNamePartsExport = "Parameters_";
    }
}
