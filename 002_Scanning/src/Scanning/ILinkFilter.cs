/*
 * Filter over ItemModel lists that produces RowData rows, filtered or reset. After Initialize
 * receives the link parameters, it provides comparison choices per Enum parameter and an editor
 * view model, announcing IsFiltered changes through an event.
 */
using VelneRio.Models.Common;
using VelneRio.Models.Types;
using VelneRio.Models.Types.Filters;
using System;
using System.Collections.Generic;

namespace Scanning
{
    interface ILinkFilter
    {
        event Action<bool> IsFilteredChanged;
        bool IsFiltered { get; }
        void Initialize(HashSet<LinkParameterType> linkParameters);
        FilterEditorViewModel GetFilterViewModel();
        List<EnumComboBoxItem> GetCompares(Enum parameter, out FilterDataType dataType);
        /// <summary>
        /// The second comparison data type is nullable, so it may be absent.
        /// </summary>
        List<EnumComboBoxItem> GetSecondCompares(Enum parameter, out FilterDataType? dataType);
        List<RowData> Filter(List<ItemModel> items, FilterEditorViewModel filter);
        List<RowData> Reset(List<ItemModel> items);
    }
}
