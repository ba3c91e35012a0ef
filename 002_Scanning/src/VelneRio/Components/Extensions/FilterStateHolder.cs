using System.Collections.Generic;
using VelneRio.Models.Filters;
using VelneRio.Models.Types;

namespace VelneRio.Components.Extensions
{
    internal static class FilterStateHolder
    {
        /// <summary>
        /// An empty store of the last filter per parameter.
        /// </summary>
        public static Dictionary<ParameterType, FilterStateModel> GetNewDictionary()
        {
            return new Dictionary<ParameterType, FilterStateModel>();
        }
    }
}
