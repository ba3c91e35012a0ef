namespace VelneRio.Models.Filters
{
    /// <summary>
    /// A filter condition as stored: each enum by its value name and its type name.
    /// </summary>
    internal sealed class FilterSaveModel
    {
        public string Condition { get; set; }

        public string ConditionType { get; set; }

        public string Parameter { get; set; }

        public string ParameterType { get; set; }

        public string Compare { get; set; }

        public string CompareType { get; set; }

        public string SecondCompare { get; set; }

        public string SecondCompareType { get; set; }

        public object Value { get; set; }
    }
}
