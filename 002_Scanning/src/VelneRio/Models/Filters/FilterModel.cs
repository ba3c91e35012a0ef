using System;

namespace VelneRio.Models.Filters
{
    /// <summary>
    /// One filter condition as chosen in the editor: condition, parameter, comparer, optional
    /// second comparer and the value compared with.
    /// </summary>
    internal sealed class FilterModel
    {
        public Enum Condition { get; set; }

        public Enum Parameter { get; set; }

        public Enum Compare { get; set; }

        public Enum SecondCompare { get; set; }

        public object Value { get; set; }
    }
}
