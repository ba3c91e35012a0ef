using System.Collections.Generic;
using System.Dynamic;

namespace Scanning
{
    /// <summary>
    /// A row of a result table. Its cells sit in one dynamic bag keyed by column name (the
    /// parameter's enum name), so the grid and the click handlers read a cell as
    /// Parameters.Name and the exporters read the bag as a dictionary.
    /// </summary>
    internal abstract class ModelBase
    {
        public dynamic Parameters { get; } = new ExpandoObject();

        public IDictionary<string, object> ParametersDictionary => (IDictionary<string, object>)Parameters;
    }
}
