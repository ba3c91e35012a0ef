namespace Scanning
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VelneRio.Models.Common;
    using VelneRio.Models.Types;
    using VelneRio.Models.Types.Filters;
    using VelneRio.Properties;

    /// <summary>
    /// Класс предоставляет модель фильтра по параметрам сканирования и ошибкам.
    /// </summary>
    internal sealed class ErrorParameterFilterEditor : ConditionFilterBase, IParametersFilterViewModelProvider
    {
        /// <summary>
        /// Информация о параметрах сканирования.
        /// </summary>
        private readonly IParameterInfoProvider _parametersInfo;

        /// <summary>
        /// Информация об ошибках.
        /// </summary>
        private readonly IErrorInfoProvider _errorInfo;

        /// <summary>
        /// Объекты для отображения параметров фильтрации.
        /// </summary>
        private List<EnumComboBoxItem> _parametersTypes;

        /// <summary>
        /// Объекты для отображения типов ошибок.
        /// </summary>
        private List<EnumComboBoxItem> _errorTypes;

        /// <summary>
        /// Список объеков для отображения групп ссылок.
        /// </summary>
        private List<EnumComboBoxItem> _linkGroups;

        /// <summary>
        /// Состояние выбранных параметров.
        /// </summary>
        private ParameterFilter _parametersState;

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="parametersInfo">Экземпляр объекта для информации о параметрах.</param>
        /// <param name="errorInfo">Экземпляр объекта для информации об ошибках.</param>
        public ErrorParameterFilterEditor(IParameterInfoProvider parametersInfo, IErrorInfoProvider errorInfo)
        {
            _parametersInfo = parametersInfo;
            _errorInfo = errorInfo;
        }

        /// <summary>
        /// Метод производит инициализацию начальных значений.
        /// </summary>
        /// <param name="parametersState">Состояние выбранных параметров.</param>
        public void Initialize(ParameterFilter parametersState)
        {
            // The state must be stored before the lists are built, because CreateParameters and
            // CreateErrors read _parametersState.Parameters.
            _parametersState = parametersState;
            _parametersTypes = CreateParameters();
            _errorTypes = CreateErrors();
            _linkGroups = CreateLinkGroupParameters();
        }

        /// <summary>
        /// Метод возвращает базовую модель для отображения фильтров и задает начальные значения.
        /// </summary>
        /// <returns>Базовая модель для отображения фильтров.</returns>
        public FilterEditorViewModel GetFilterViewModel()
        {
            // Initialize must run first; before it _parametersTypes is null, and an empty
            // Conditions list makes First() throw.
            return new FilterEditorViewModel(this)
            {
                Conditions = Conditions,
                SelectedCondition = Conditions.First(),
                Parameters = _parametersTypes,
                SelectedParameter = _parametersTypes.First(),
                Value = null
            };
        }

        /// <summary>
        /// Ошибки и группы ссылок выбираются из списков, остальные параметры сравниваются по типу
        /// значения столбца.
        /// </summary>
        public override List<EnumComboBoxItem> GetCompares(Enum parameter, out FilterDataType dataType)
        {
            dataType = FilterDataType.None;
            if (Equals(parameter, CommonFilterType.HasError))
                return _errorTypes;
            if (Equals(parameter, ScanParametersFilterType.LinkGroup))
                return _linkGroups;

            return GetValueCompares(parameter is ParameterType ? _parametersInfo.GetInfo((ParameterType)parameter).ColumnType : null, out dataType);
        }

        /// <summary>
        /// Метод возвращает список объектов для фильтра.
        /// </summary>
        /// <returns>Список параметров фильтрации.</returns>
        private List<EnumComboBoxItem> CreateParameters()
        {
            // Order sets how the list appears: common items, then every ScanParametersFilterType
            // value, then the state's parameters sorted by enum value.
            var parametersTypes = new List<EnumComboBoxItem>();
            parametersTypes.AddRange(GetCommonFilterItems());
            parametersTypes.AddRange(CreateParametersFilterType());
            foreach (var parameter in _parametersState.Parameters.OrderBy(x => x))
            {
                parametersTypes.Add(
                    new EnumComboBoxItem(
                        parameter,
                        Resources.ResourceManager.GetString("Enum_" + parameter)));
            }

            return parametersTypes;
        }

        /// <summary>
        /// Метод возвращает типы параметров для отображения.
        /// </summary>
        /// <returns>Типы параметров для отображения.</returns>
        private List<EnumComboBoxItem> CreateParametersFilterType()
        {
            return Enum.GetValues(typeof(ScanParametersFilterType)).Cast<ScanParametersFilterType>()
                .Select(x => new EnumComboBoxItem(x, Resources.ResourceManager.GetString("Enum_" + x)))
                .ToList();
        }

        /// <summary>
        /// Метод возвращает список типов ошибок для отображения в комбо боксе.
        /// </summary>
        /// <returns>Типы ошибок для отображения.</returns>
        private List<EnumComboBoxItem> CreateErrors()
        {
            // Parameters without error lists are skipped and None entries dropped; the rest are
            // ordered by severity, highest first, ties by error type. The same error reported for
            // two parameters appears twice, since no duplicates are removed.
            return _parametersState.Parameters.Select(GetErrors).Where(x => x != null).SelectMany(x => x)
                .Where(x => x.Error != ErrorType.None).OrderByDescending(x => x.Severity).ThenBy(x => x.Error)
                .Select(x => new EnumComboBoxItem(x.Error, Resources.ResourceManager.GetString("Enum_" + x.Error)))
                .ToList();
        }

        /// <summary>
        /// Метод возвращает список групп ссылок для фильтра.
        /// </summary>
        /// <returns>Список параметров фильтрации групп ссылок.</returns>
        private List<EnumComboBoxItem> CreateLinkGroupParameters()
        {
            // Every LinkGroupType value is offered, whatever parameters are selected.
            return Enum.GetValues(typeof(LinkGroupType)).Cast<LinkGroupType>()
                .Select(x => new EnumComboBoxItem(x, Resources.ResourceManager.GetString("Enum_" + x)))
                .ToList();
        }

        /// <summary>
        /// Метод возвращает список ошибок для переданного параметра.
        /// </summary>
        /// <param name="parameterType">Тип параметра.</param>
        /// <returns>Список ошибок.</returns>
        private List<IssueRecord> GetErrors(ParameterType parameterType)
        {
            return _errorInfo.GetErrors(parameterType);
        }
    }
}
