/*
 * Holds the editing state of one filter: lists of conditions, parameters, comparers and second
 * comparers, the selected item of each, and the value to compare against. Selecting a parameter
 * asks the filter service for that parameter's comparers and data type and then selects the first
 * comparer. Selecting a comparer loads its second comparers and may override the data type. Every
 * data type change converts Value to a long, double or string. CreateFilterModel captures the
 * selected enum keys as a model. ApplyFilterModel selects the items that match a model's keys and,
 * if the result is incomplete, clears the selections and reapplies the previous state once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneRio.Models.Common;
using VelneRio.Models.Filters;
using VelneRio.Models.Types.Filters;

namespace Scanning
{
    internal sealed class FilterEditorViewModel : ObservableViewModel
    {
        #region Fields

        /// <summary>
        /// Supplies the comparer lists and data types for a parameter key or a comparer key.
        /// </summary>
        private readonly IEnumFilterCompares _filterService;
        /// <summary>
        /// Data type of the current parameter, kept apart from DataType so that DataType can fall
        /// back to it when a comparer is cleared or supplies no type of its own.
        /// </summary>
        private FilterDataType _parameterDataType;

        #endregion

        #region Ctors

        public FilterEditorViewModel(IEnumFilterCompares filterService)
        {
            _filterService = filterService;
        }

        #endregion

        #region Properties

        private List<EnumComboBoxItem> _conditions;

        /// <summary>
        ///  Список условий для фильтрации.
        /// </summary>
        public List<EnumComboBoxItem> Conditions
        {
            get { return _conditions; }
            set { SetProperty(ref _conditions, value, StringTable.a(10080), null); }
        }

        private EnumComboBoxItem _selectedCondition;

        /// <summary>
        /// Выбранное значение условия.
        /// </summary>
        public EnumComboBoxItem SelectedCondition
        {
            get { return _selectedCondition; }
            set { SetProperty(ref _selectedCondition, value, StringTable.a(10091), null); }
        }

        private List<EnumComboBoxItem> _parameters;

        /// <summary>
        ///  Список параметров для фильтрации.
        /// </summary>
        public List<EnumComboBoxItem> Parameters
        {
            get { return _parameters; }
            set { SetProperty(ref _parameters, value, StringTable.a(15443), null); }
        }

        private EnumComboBoxItem _selectedParameter;

        /// <summary>
        ///  Выбранное значение параметра.
        /// </summary>
        public EnumComboBoxItem SelectedParameter
        {
            get { return _selectedParameter; }
            // Each new parameter is handed to SelectedParameterChanged, which replaces Compares,
            // DataType and SelectedCompare in a chain.
            set { SetProperty(ref _selectedParameter, value, StringTable.a(15398), param => SelectedParameterChanged(param)); }
        }

        private FilterDataType _dataType;

        /// <summary>
        ///  Тип данных выбранного параметра.
        /// </summary>
        public FilterDataType DataType
        {
            get { return _dataType; }
            // Each new data type is handed to DataTypeChanged, which converts Value to match it.
            set { SetProperty(ref _dataType, value, StringTable.a(10053), param => DataTypeChanged(param)); }
        }

        private List<EnumComboBoxItem> _compares;

        /// <summary>
        ///  Список простых компораторов.
        /// </summary>
        public List<EnumComboBoxItem> Compares
        {
            get { return _compares; }
            set { SetProperty(ref _compares, value, StringTable.a(10062), null); }
        }

        private EnumComboBoxItem _selectedCompare;

        /// <summary>
        ///  Выбранное значение простого компоратора.
        /// </summary>
        public EnumComboBoxItem SelectedCompare
        {
            get { return _selectedCompare; }
            // Each new comparer is handed to SelectedCompareChanged, which reloads SecondCompares
            // and may change DataType.
            set { SetProperty(ref _selectedCompare, value, StringTable.a(10071), param => SelectedCompareChanged(param)); }
        }

        private List<EnumComboBoxItem> _secondCompares;

        /// <summary>
        ///  Список второстепенных компораторов.
        /// </summary>
        public List<EnumComboBoxItem> SecondCompares
        {
            get { return _secondCompares; }
            set { SetProperty(ref _secondCompares, value, StringTable.a(10023), null); }
        }

        private EnumComboBoxItem _selectedSecondCompare;

        /// <summary>
        ///  Выбранное значение второстепенного компоратора.
        /// </summary>
        public EnumComboBoxItem SelectedSecondCompare
        {
            get { return _selectedSecondCompare; }
            set { SetProperty(ref _selectedSecondCompare, value, StringTable.a(10038), null); }
        }

        private object _value;

        /// <summary>
        ///  Значение с которым сравнивают.
        /// </summary>
        public object Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value, StringTable.a(9996), null); }
        }

        private bool _notDeletable;

        /// <summary>
        /// Будем ли мы вообще удалять данный фильтр или нет
        /// </summary>
        public bool NotDeletable
        {
            get
            {
                return _notDeletable;
            }
            set
            {
                _notDeletable = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Формирует фильтр.
        /// </summary>
        /// <returns> Сформированый фильтр.</returns>
        public FilterModel CreateFilterModel()
        {
            // Keys are read with ?., so an unselected item becomes a null key in the model.
            var filterModel = new FilterModel
            {
                Condition = SelectedCondition?.EnumKey,
                Parameter = SelectedParameter?.EnumKey,
                Compare = SelectedCompare?.EnumKey,
                SecondCompare = SelectedSecondCompare?.EnumKey,
                Value = Value
            };

            return filterModel;
        }

        /// <summary>
        /// Применяет модель фильтра. Если фильтр получился некорректным, возвращает предыдущее состояние.
        /// </summary>
        /// <param name="filterModel"> Модель фильтра.</param>
        /// <param name="depth"> Глубина, 0 - применение фильтра, 1 - восстановление предыдущего состояния.</param>
        /// <returns> True - если элемент проинициализирощан корректно.</returns>
        public bool ApplyFilterModel(FilterModel filterModel, int depth = 0)
        {
            // A null model is rejected before any state is touched.
            if (filterModel == null)
            {
                return false;
            }

            // Запоминаем текущее состояние, чтобы вернуть его, если фильтр окажется некорректным.
            var previousModel = CreateFilterModel();

            var value = filterModel.Value;
            // Value is assigned before the selections. Selecting the parameter and comparer below
            // changes DataType, and that change converts this value to the new type.
            Value = value;

            if (Conditions != null && filterModel.Condition != null)
            {
                // SingleOrDefault returns null when no item has the key, which leaves the
                // selection empty so the completeness check fails. It throws if more than one item
                // shares the key.
                SelectedCondition = Conditions?.SingleOrDefault(param => Equals(param.EnumKey, filterModel.Condition));
            }

            if (Parameters != null && filterModel.Parameter != null)
            {
                // The parameter must be selected before the comparer, because its change handler
                // replaces Compares with the list that the comparer lookup below searches.
                SelectedParameter = Parameters?.SingleOrDefault(param => Equals(param.EnumKey, filterModel.Parameter));
            }

            if (Compares != null && filterModel.Compare != null)
            {
                SelectedCompare = Compares?.SingleOrDefault(param => Equals(param.EnumKey, filterModel.Compare));
            }

            if (SecondCompares != null && filterModel.SecondCompare != null)
            {
                SelectedSecondCompare = SecondCompares?.SingleOrDefault(param => Equals(param.EnumKey, filterModel.SecondCompare));
            }
            
            // A filter counts as complete when condition, parameter and comparer are all selected.
            // A comparer whose key is a StringAdditionalCompareType also needs a second comparer;
            // for example, such a comparer with no second comparer falls through to the restore
            // path.
            if (SelectedCondition != null && SelectedParameter != null && SelectedCompare != null)
            {
                if (!(SelectedCompare.EnumKey is StringAdditionalCompareType) || SelectedSecondCompare != null)
                {
                    return true;
                }
            }

            // A non-zero depth means this call is itself restoring a saved state. If that state
            // had all three main keys and still did not apply, an exception is thrown; otherwise
            // the call just returns false.
            if (depth != 0)
            {
                if (filterModel.Condition != null && filterModel.Parameter != null && filterModel.Compare != null)
                {
                    throw new Exception(StringTable.a(9994));
                }

                return false;
            }

            // Clearing the parameter also clears Compares, SelectedCompare and SecondCompares
            // through the change handlers, so the restore starts from empty selections.
            SelectedParameter = null;
            SelectedSecondCompare = null;
            SelectedCondition = null;

            // The restore runs at depth 1 and its result is ignored. False is still returned, so
            // the caller knows the requested model was rejected.
            ApplyFilterModel(previousModel, depth + 1);

            return false;
        }

        /// <summary>
        /// Событие, которое срабатывает при выборе параметра слева.
        /// </summary>
        /// <param name="value"> Обьект, который был выбран.</param>
        private void SelectedParameterChanged(EnumComboBoxItem value)
        {
            // With no parameter, there are no comparers and DataType falls back to its default.
            if (value == null)
            {
                Compares = null;
                DataType = default(FilterDataType);
                SelectedCompare = null;
                return;
            }

            FilterDataType filterDataType;
            // The service returns the comparer list and reports the parameter's data type through
            // the out argument.
            Compares = _filterService.GetCompares(value.EnumKey, out filterDataType);

            _parameterDataType = (FilterDataType)filterDataType;
            DataType = (FilterDataType)filterDataType;

            // Compares must be non-empty here, because First throws on an empty list. Selecting
            // the first comparer cascades into SelectedCompareChanged.
            SelectedCompare = Compares.First();
        }

        /// <summary>
        /// Событие, которое срабатывает при выборе значения второго параметра.
        /// </summary>
        /// <param name="value"> Обьект, который был выбран.</param>
        private void SelectedCompareChanged(EnumComboBoxItem value)
        {
            if (value == null)
            {
                // With no comparer, DataType returns to the parameter's type.
                DataType = _parameterDataType;
                SecondCompares = null;
                return;
            }
            
            FilterDataType? filterDataType;
            // A null list means the comparer has no second comparers. A null data type means the
            // comparer keeps the parameter's type.
            SecondCompares = _filterService.GetSecondCompares(value.EnumKey, out filterDataType);
            if (SecondCompares != null)
            {
                SelectedSecondCompare = SecondCompares.First();
            }

            // Example: for a Long parameter whose comparer reports String, DataType becomes String
            // and Value is converted to text. If that comparer later reports null, DataType goes
            // back to Long.
            DataType = filterDataType == null
                ? _parameterDataType
                : filterDataType.Value;
        }

        /// <summary>
        /// Событие, которое работает при смене типа данных.
        /// </summary>
        /// <param name="value"> Тип данных.</param>
        private void DataTypeChanged(FilterDataType value)
        {
            // Data types not listed in this switch leave Value unchanged.
            switch(value)
            {
                case FilterDataType.Long:
                 
                    long lngVal;

                    if (Value == null)
                    {
                        // A null value becomes a boxed long zero, so the stored object matches the
                        // data type.
                        Value = (long)0;
                        break;
                    }

                    // If the text does not parse, TryParse sets the out value to 0. For example,
                    // "12.5" or "abc" both become 0L.
                    var isTryParse =
                        long.TryParse(Value.ToString()
                            , out lngVal);

                    Value = lngVal;
                    break;

                case FilterDataType.Double:

                    double dblVal;

                    if (Value == null)
                    {
                        Value = (double)0;
                        break;
                    }
             
                    // The parse uses the current culture's number format. On failure the value
                    // becomes 0.0, and a previous long value such as 7 becomes 7.0.
                    Double.TryParse(Value.ToString(), out dblVal);
                    
                    Value = dblVal;
                    break;

                case FilterDataType.String:
               
                    // Numbers become their text form, and null becomes an empty string.
                    Value = Value != null ? Value.ToString() : string.Empty;
                    
                    break;
            }
        }

        #endregion
    }
}
