/*
 * Builds the comparer choices and the row predicates used by the scanning filters. Derived classes
 * answer GetCompares for each parameter, and the base turns enum values into combo-box items whose
 * display text is looked up in resources under keys of the form EnumType_Value. It also tells the
 * editor which data type its value takes. GetFilterFunc turns an editor's comparer and value into
 * a predicate over one value, and FilterRows applies it to each item through caller-supplied
 * delegates that read values and errors and project rows. The Include/Exclude list is built once
 * per instance in the constructor and exposed as Conditions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using VelneRio.Models.Common;
using VelneRio.Models.Types.Filters;
using VelneRio.Properties;

namespace Scanning
{
    internal abstract class ConditionFilterBase: IEnumFilterCompares
    {
        public abstract List<EnumComboBoxItem> GetCompares(Enum parameter, out FilterDataType dataType);

        /// <summary>
        /// Only the length comparison has a second comparer, which compares the length as a
        /// number.
        /// </summary>
        public List<EnumComboBoxItem> GetSecondCompares(Enum compare, out FilterDataType? dataType)
        {
            // A string comparer such as Contains gets null for both the list and the data type, so
            // the editor has no second comparer to show for it.
            if (compare is StringAdditionalCompareType)
            {
                dataType = FilterDataType.Long;
                return GetComparableCompareItems();
            }

            dataType = null;
            return null;
        }

        protected List<EnumComboBoxItem> Conditions { get; private set; }

        protected ConditionFilterBase()
        {
            // Built in the constructor, so the resource lookups for the condition texts happen
            // once per filter instance.
            Conditions = InitConditions();
        }

        /// <summary>
        /// The returned predicate takes the row value first and the filter text second, and treats
        /// null as empty. Contains, Starts and Ends ignore case, while Equal is case-sensitive.
        /// </summary>
        protected Func<string, string, bool> GetStringPredicate(StringCompareType compareType)
        {
            switch (compareType)
            {
                case StringCompareType.Contains:
                    return (value, text) =>
                    {
                        // An empty filter text matches only an empty value: value "" with text
                        // null gives true, but value "abc" with text "" gives false.
                        if (string.IsNullOrEmpty(text) && string.IsNullOrEmpty(value))
                            return true;
                        if (string.IsNullOrEmpty(text))
                            return false;
                        return (value ?? string.Empty).IndexOf(text, StringComparison.InvariantCultureIgnoreCase) != -1;
                    };
                case StringCompareType.Equal:
                    // Case counts here, so "Abc" against "abc" gives false.
                    return (value, text) => string.Compare(value ?? string.Empty, text ?? string.Empty, false) == 0;
                case StringCompareType.Regex:
                    return (value, filterRegex) =>
                    {
                        // The pattern is compiled on every call. An invalid pattern yields false
                        // instead of throwing, and an empty pattern never matches.
                        try
                        {
                            return !string.IsNullOrEmpty(filterRegex) && new Regex(filterRegex, RegexOptions.IgnoreCase).IsMatch(value ?? string.Empty);
                        }
                        catch
                        {
                            return false;
                        }
                    };
                case StringCompareType.Starts:
                    // An empty text never matches for Starts and Ends, unlike Contains, where it
                    // matches an empty value.
                    return (value, text) => !string.IsNullOrEmpty(text) && (value ?? string.Empty).StartsWith(text, StringComparison.InvariantCultureIgnoreCase);
                case StringCompareType.Ends:
                    return (value, text) => !string.IsNullOrEmpty(text) && (value ?? string.Empty).EndsWith(text, StringComparison.InvariantCultureIgnoreCase);
                default:
                    throw new ArgumentOutOfRangeException("compareType", compareType, null);
            }
        }

        /// <summary>
        /// The row value is on the left of CompareTo. For example, Greater with value 5 and filter
        /// 3 gives 5.CompareTo(3) &gt; 0, which is true.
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

        /// <summary>
        /// Returns a predicate over one value of a row, built from the editor's comparer and
        /// value. A comparer from a list of choices matches the chosen value or its display text.
        /// </summary>
        protected virtual Func<object, bool> GetFilterFunc(FilterEditorViewModel filter)
        {
            // Comparer and value are read once here and captured by the returned lambda, so later
            // edits to the editor do not change a predicate that is already built.
            var compare = filter.SelectedCompare.EnumKey;
            var filterValue = filter.Value;

            if (compare is StringCompareType)
            {
                var predicate = GetStringPredicate((StringCompareType)compare);
                var text = filterValue?.ToString();
                return value => predicate(value?.ToString(), text);
            }

            if (compare is StringAdditionalCompareType)
            {
                // The length test uses the second comparer, and a null row value has length 0. For
                // example, "hello" with LessOrEqual and 3 gives 5 <= 3, which is false.
                var predicate = GetComparablePredicate<long>((ComparableCompareType)filter.SelectedSecondCompare.EnumKey);
                var length = Convert.ToInt64(filterValue);
                return value => predicate((value?.ToString() ?? string.Empty).Length, length);
            }

            // This must come before the long branch, since both match ComparableCompareType.
            // Otherwise decimal values would be converted to whole numbers. A null row value never
            // matches a numeric comparer.
            if (compare is ComparableCompareType && filter.DataType == FilterDataType.Double)
            {
                var predicate = GetComparablePredicate<double>((ComparableCompareType)compare);
                var number = Convert.ToDouble(filterValue);
                return value => value != null && predicate(Convert.ToDouble(value), number);
            }

            if (compare is ComparableCompareType)
            {
                var predicate = GetComparablePredicate<long>((ComparableCompareType)compare);
                var number = Convert.ToInt64(filterValue);
                return value => value != null && predicate(Convert.ToInt64(value), number);
            }

            // Compares taken from a list of choices fall through to here. A row value matches when
            // it equals the chosen enum value or is a string equal to that choice's display text.
            var choiceText = filter.SelectedCompare.Text;
            return value => Equals(value, compare) || (value as string) == choiceText;
        }

        /// <summary>
        /// Keeps the rows of the items the filter selects: with Include the items that match,
        /// with Exclude the others. HasError matches an item holding the chosen error, All an item
        /// with any value that matches, and a parameter an item whose value for it matches.
        /// </summary>
        protected List<TRow> FilterRows<TItem, TKey, TRow>(List<TItem> items, FilterEditorViewModel filter, Func<TItem, Dictionary<TKey, object>> getValues, Func<TItem, IEnumerable> getErrors, Func<TItem, TRow> getRow)
        {
            var parameter = filter.SelectedParameter.EnumKey;
            // Any condition other than Include behaves as Exclude.
            var include = Equals(filter.SelectedCondition.EnumKey, ConditionType.Include);
            Func<TItem, bool> isMatch;

            if (Equals(parameter, CommonFilterType.HasError))
            {
                var error = filter.SelectedCompare.EnumKey;
                // For HasError the selected compare holds the error itself, and Contains compares
                // each listed error to it with Equals.
                isMatch = item => getErrors(item).Cast<object>().Contains(error);
            }
            else if (Equals(parameter, CommonFilterType.All))
            {
                var func = GetFilterFunc(filter);
                // An item with no values never matches All.
                isMatch = item => getValues(item).Values.Any(func);
            }
            else
            {
                var func = GetFilterFunc(filter);
                // The parameter enum is cast through object, so TKey must be its type or object.
                // Otherwise this throws InvalidCastException as soon as FilterRows is called. A
                // key the item lacks passes null to the predicate: numeric comparers reject null,
                // while string comparers treat it as empty.
                var key = (TKey)(object)parameter;
                isMatch = item => func(getValues(item).TryGetValue(key, out var value) ? value : null);
            }

            // Comparing with include keeps matches under Include and non-matches under Exclude,
            // and the items keep their original order.
            return items.Where(item => isMatch(item) == include).Select(getRow).ToList();
        }

        /// <summary>
        /// Whole numbers compare as Long, decimals as Double and anything else, a null type
        /// included, as text.
        /// </summary>
        protected List<EnumComboBoxItem> GetValueCompares(Type valueType, out FilterDataType dataType)
        {
            // A null type gives TypeCode.Empty and falls to the string case. So do Int16 and
            // Single, since only Int32, Int64, Double and Decimal are listed.
            switch (Type.GetTypeCode(valueType))
            {
                case TypeCode.Int32:
                case TypeCode.Int64:
                    dataType = FilterDataType.Long;
                    return GetComparableCompareItems();
                case TypeCode.Double:
                case TypeCode.Decimal:
                    dataType = FilterDataType.Double;
                    return GetComparableCompareItems();
                default:
                    dataType = FilterDataType.String;
                    return GetStringCompareItems();
            }
        }

        protected List<EnumComboBoxItem> GetStringCompareItems()
        {
            // Items follow the declaration order of the enum values. The length compares from
            // StringAdditionalCompareType are appended after the plain string compares.
            var compareTypes = Enum.GetValues(typeof(StringCompareType)).Cast<StringCompareType>().ToList();
            var list = compareTypes.Select(compareType => new EnumComboBoxItem(compareType, Resources.ResourceManager.GetString(string.Format("StringCompareType_{0}", compareType)))).ToList();

            var additionalTypes = Enum.GetValues(typeof(StringAdditionalCompareType)).Cast<StringAdditionalCompareType>().ToList();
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
            // Only these two conditions are offered, with Include first.
            var filterTypes = new[] { ConditionType.Include, ConditionType.Exclude };
            return filterTypes.Select(filterType => new EnumComboBoxItem(filterType, Resources.ResourceManager.GetString(string.Format("ConditionType_{0}", filterType)))).ToList();
        }
    }
}
