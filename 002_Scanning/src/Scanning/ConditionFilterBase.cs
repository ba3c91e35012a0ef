using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using VelneRio.Models.Common;
using VelneRio.Models.Types.Filters;
using VelneRio.Properties;

namespace Scanning
{
    /// <summary>
    /// Base for filter option providers: builds localized combo-box items for conditions and
    /// comparisons, and maps each comparison type to a predicate over a value and the filter input.
    /// </summary>
    internal abstract class ConditionFilterBase: IEnumFilterCompares
    {
        public abstract List<EnumComboBoxItem> GetCompares(Enum parameter, out FilterDataType dataType);

        protected List<EnumComboBoxItem> Conditions { get; private set; }

        protected ConditionFilterBase()
        {
            // Built once per instance, so later changes to resource strings are not picked up by
            // an existing filter.
            Conditions = InitConditions();
        }

        /// <summary>
        /// Returns a predicate taking the page value first and the filter input second; a null
        /// value is treated as empty.
        /// </summary>
        protected Func<string, string, bool> GetStringPredicate(StringCompareType compareType)
        {
            switch (compareType)
            {
                case StringCompareType.Contains:
                    return (value, text) =>
                    {
                        // An empty filter matches only an empty value here, while Starts and Ends
                        // reject every value when the filter is empty.
                        if (string.IsNullOrEmpty(text) && string.IsNullOrEmpty(value))
                            return true;
                        if (string.IsNullOrEmpty(text))
                            return false;
                        return (value ?? string.Empty).IndexOf(text, StringComparison.InvariantCultureIgnoreCase) != -1;
                    };
                case StringCompareType.Equal:
                    // Unlike the other string comparisons this one is case-sensitive and
                    // culture-sensitive, and null equals empty.
                    return (value, text) => string.Compare(value ?? string.Empty, text ?? string.Empty, false) == 0;
                case StringCompareType.Regex:
                    return (value, filterRegex) =>
                    {
                        try
                        {
                            // The pattern is compiled on every call; an empty pattern never
                            // matches.
                            return !string.IsNullOrEmpty(filterRegex) && new Regex(filterRegex, RegexOptions.IgnoreCase).IsMatch(value ?? string.Empty);
                        }
                        catch
                        {
                            // An invalid pattern is treated as "no match" instead of failing the
                            // whole filter.
                            return false;
                        }
                    };
                case StringCompareType.Starts:
                    return (value, text) => !string.IsNullOrEmpty(text) && (value ?? string.Empty).StartsWith(text, StringComparison.InvariantCultureIgnoreCase);
                case StringCompareType.Ends:
                    return (value, text) => !string.IsNullOrEmpty(text) && (value ?? string.Empty).EndsWith(text, StringComparison.InvariantCultureIgnoreCase);
                default:
                    throw new ArgumentOutOfRangeException("compareType", compareType, null);
            }
        }

        /// <summary>
        /// The value is compared against the filter, so Greater means value &gt; filter, e.g. 5
        /// Greater 3 is true.
        /// </summary>
        protected Func<T, T, bool> GetComparablePredicate<T>(ComparableCompareType compareType) where T : struct, IComparable<T>
        {
            switch (compareType)
            {
                case ComparableCompareType.Equal:
                    return (value, comparableFilter) => value.CompareTo(comparableFilter) == 0;
                case ComparableCompareType.GreaterOrEqual:
                    return (value, comparableFilter) => value.CompareTo(comparableFilter) >= 0;
                case ComparableCompareType.Greater:
                    return (value, comparableFilter) => value.CompareTo(comparableFilter) > 0;
                case ComparableCompareType.LessOrEqual:
                    return (value, comparableFilter) => value.CompareTo(comparableFilter) <= 0;
                case ComparableCompareType.Less:
                    return (value, comparableFilter) => value.CompareTo(comparableFilter) < 0;
                default:
                    throw new ArgumentOutOfRangeException("compareType", compareType, null);
            }
        }

        protected List<EnumComboBoxItem> GetStringCompareItems()
        {
            var compareTypes = Enum.GetValues(typeof(StringCompareType)).Cast<StringCompareType>().ToList();
            // Resource keys are "StringCompareType_" plus the enum name, e.g.
            // "StringCompareType_Contains"; a missing key gives a null label.
            var list = compareTypes.Select(compareType => new EnumComboBoxItem(compareType, Resources.ResourceManager.GetString(string.Format("StringCompareType_{0}", compareType)))).ToList();

            var additionalTypes = Enum.GetValues(typeof(StringAdditionalCompareType)).Cast<StringAdditionalCompareType>().ToList();
            // The additional types come after the base ones, so the list mixes two enum types and
            // callers must check the item's enum type.
            list.AddRange(additionalTypes.Select(additionalType => new EnumComboBoxItem(additionalType, Resources.ResourceManager.GetString(string.Format("StringAdditionalCompareType_{0}", additionalType)))));

            return list;
        }

        protected List<EnumComboBoxItem> GetComparableCompareItems()
        {
            var compareTypes = Enum.GetValues(typeof(ComparableCompareType)).Cast<ComparableCompareType>().ToList();
            return compareTypes.Select(compareType => new EnumComboBoxItem(compareType, Resources.ResourceManager.GetString(string.Format("ComparableCompareType_{0}", compareType)))).ToList();
        }

        protected List<EnumComboBoxItem> GetCommonFilterItems()
        {
            var compareTypes = Enum.GetValues(typeof(CommonFilterType)).Cast<CommonFilterType>();
            return compareTypes.Select(compareType => new EnumComboBoxItem(compareType, Resources.ResourceManager.GetString(string.Format("CommonFilterType_{0}", compareType)))).ToList();
        }

        private List<EnumComboBoxItem> InitConditions()
        {
            // Only these two values are offered, in this order, regardless of other ConditionType
            // members.
            var filterTypes = new[] { ConditionType.Include, ConditionType.Exclude };
            return filterTypes.Select(filterType => new EnumComboBoxItem(filterType, Resources.ResourceManager.GetString(string.Format("ConditionType_{0}", filterType)))).ToList();
        }
    }
}
