namespace VelneRio.Services.Files
{
    internal static class FileFilterConstants
    {
        /// <summary>
        /// The links tables' column titles, as their grids show them: this prefix and the column.
        /// </summary>
        public const string CsvExportFileName = "Parameters_";
    }
}
