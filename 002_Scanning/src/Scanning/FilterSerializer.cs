/*
 * Converts filter models to and from a string-based save form. Each enum-valued field is stored as
 * its member name plus its runtime type's simple name, and is restored by looking that name up in
 * a fixed registry built in the constructor. Absent fields stay null in both directions, and a
 * restore that fails to parse yields null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneRio.Models.Filters;
using VelneRio.Models.Types;
using VelneRio.Models.Types.Filters;

namespace Scanning
{
    internal sealed class FilterSerializer : IFilterModelMapper
    {
        /// <summary>
        /// Keyed by simple type name, so a saved type name must match one of the registered enum
        /// names exactly; ToDictionary throws if two registered types share a name.
        /// </summary>
        private readonly Dictionary<string, Type> _enumTypes;

        public FilterSerializer()
        {
            List<Type> enumTypes = new List<Type>();
            enumTypes.Add(typeof(ConditionType));
            enumTypes.Add(typeof(CommonFilterType));
            enumTypes.Add(typeof(ComparableCompareType));
            enumTypes.Add(typeof(StringCompareType));
            enumTypes.Add(typeof(StringAdditionalCompareType));
            enumTypes.Add(typeof(ParameterType));
            enumTypes.Add(typeof(ErrorType));
            _enumTypes = enumTypes.ToDictionary(type => type.Name, type => type);
        }

        public FilterSaveModel GetFilterSaveModel(FilterModel filter)
        {
            if (filter == null)
            {
                return null;
            }
            FilterSaveModel saveModel = new FilterSaveModel();
            if (filter.Condition != null)
            {
                // An enum's ToString gives its member name, which is the form Enum.Parse reads
                // back during restore.
                saveModel.Condition = filter.Condition.ToString();
                saveModel.ConditionType = filter.Condition.GetType().Name;
            }
            if (filter.Parameter != null)
            {
                saveModel.Parameter = filter.Parameter.ToString();
                saveModel.ParameterType = filter.Parameter.GetType().Name;
            }
            if (filter.Compare != null)
            {
                saveModel.Compare = filter.Compare.ToString();
                saveModel.CompareType = filter.Compare.GetType().Name;
            }
            if (filter.SecondCompare != null)
            {
                saveModel.SecondCompare = filter.SecondCompare.ToString();
                saveModel.SecondCompareType = filter.SecondCompare.GetType().Name;
            }
            saveModel.Value = filter.Value;
            return saveModel;
        }

        public FilterModel GetFilterModel(FilterSaveModel saveFilter)
        {
            if (saveFilter == null)
            {
                return null;
            }
            try
            {
                // Enum.Parse throws on an unknown member name, and the catch turns that into a
                // null result, so one bad field discards the whole filter.
                return new FilterModel
                {
                    Condition = ParseEnum(saveFilter.ConditionType, saveFilter.Condition),
                    Parameter = ParseEnum(saveFilter.ParameterType, saveFilter.Parameter),
                    Compare = ParseEnum(saveFilter.CompareType, saveFilter.Compare),
                    SecondCompare = ParseEnum(saveFilter.SecondCompareType, saveFilter.SecondCompare),
                    Value = saveFilter.Value
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        private Enum ParseEnum(string typeName, string value)
        {
            if (string.IsNullOrEmpty(typeName) || string.IsNullOrEmpty(value))
            {
                return null;
            }
            Type enumType;
            // An unregistered type name nulls only this field instead of failing the whole
            // restore.
            if (!_enumTypes.TryGetValue(typeName, out enumType))
            {
                return null;
            }
            // Case-sensitive here, and numeric strings are also accepted by Enum.Parse.
            return Enum.Parse(enumType, value) as Enum;
        }
    }
}
