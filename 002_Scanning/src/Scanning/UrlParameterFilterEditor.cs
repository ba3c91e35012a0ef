namespace Scanning
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneRio.Models.Common;
    using VelneRio.Models.Types;
    using VelneRio.Models.Types.Filters;

    /// <summary>
    /// Класс предоставляет модель фильтра по параметру URL.
    /// </summary>
    internal class UrlParameterFilterEditor : ConditionFilterBase, IFilterViewModelProvider
    {
        /// <summary>
        /// Объекты для отображения параметров фильтрации.
        /// </summary>
        private readonly List<EnumComboBoxItem> _parametersTypes;

        /// <summary>
        /// Конструктор, формирующий список параметров фильтрации.
        /// </summary>
        public UrlParameterFilterEditor()
        {
            // The list always holds exactly one item, the URL parameter, with an empty display
            // text, so the parameter choice has nothing else to offer.
            var parametersTypes = new List<EnumComboBoxItem>();
            parametersTypes.Add(new EnumComboBoxItem(ParameterType.URL, string.Empty));

            _parametersTypes = parametersTypes;
        }

        /// <summary>
        /// Метод возвращает базовую модель для отображения фильтров.
        /// </summary>
        /// <returns>Базовая модель для отображения фильтров.</returns>
        public FilterEditorViewModel GetFilterViewModel()
        {
            // Conditions.Last() and _parametersTypes.First() both throw if their list is empty;
            // the parameter list is never empty here.
            return new FilterEditorViewModel(this)
            {
                Conditions = Conditions,
                SelectedCondition = Conditions.Last(),
                Parameters = _parametersTypes,
                SelectedParameter = _parametersTypes.First(),
                Value = null
            };
        }

        /// <summary>
        /// Возвращает типы данных для работы с фильтрами.
        /// </summary>
        /// <param name="parameter">Параметр фильтрации.</param>
        /// <param name="dataType">Выходное значение типа данных параметра.</param>
        /// <returns>Список возможных условий для фильтрации.</returns>
        public override List<EnumComboBoxItem> GetCompares(Enum parameter, out FilterDataType dataType)
        {
            // Every parameter of this editor is compared as a string, so the parameter argument is
            // ignored and the string conditions are returned.
            dataType = FilterDataType.String;
            return GetStringCompareItems();
        }
    }
}
