using VelneRio.Models.Types;

namespace VelneRio.Services.Filters
{
    internal static class ExportHelper
    {
        /// <summary>
        /// The name a table's export is offered under: the parameter, the rows it holds and the
        /// filter of the results they came from.
        /// </summary>
        public static string CreateCurrentExportPath(ParameterType parameterType, string rowsName, string exportFiltersName)
        {
            return string.Concat(parameterType, rowsName, exportFiltersName);
        }
    }
}
