/*
 * Filter over header ListItem lists that produces ParameterBag rows, filtered or reset. After
 * Initialize receives the header parameter types, it offers comparison choices per Enum parameter
 * and builds an editor view model, announcing IsFiltered changes through an event.
 */
using System;
using System.Collections.Generic;
using VelneRio.Models.Common;
using VelneRio.Models.Types;
using VelneRio.Models.Types.Filters;

namespace Scanning
{
    interface IHeaderFilter
    {
        event Action<bool> IsFilteredChanged;
        bool IsFiltered { get; }
        void Initialize(HashSet<HeaderParameterType> headerParameterTypes);
        FilterEditorViewModel GetFilterViewModel();
        List<EnumComboBoxItem> GetCompares(Enum parameter, out FilterDataType dataType);
        /// <summary>
        /// The second comparison list reports a nullable data type, so it may carry none.
        /// </summary>
        List<EnumComboBoxItem> GetSecondCompares(Enum parameter, out FilterDataType? dataType);
        List<ParameterBag> Filter(List<ListItem> items, FilterEditorViewModel filter);
        List<ParameterBag> Reset(List<ListItem> items);
    }
}
