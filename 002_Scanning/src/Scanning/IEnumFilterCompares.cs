/*
 * Returns comparison choices for a parameter given as any Enum. The first method always yields a
 * FilterDataType, while the second reports its type through a nullable out value.
 */
using VelneRio.Models.Common;
using VelneRio.Models.Types.Filters;
using System;
using System.Collections.Generic;

namespace Scanning
{
    interface IEnumFilterCompares
    {
        List<EnumComboBoxItem> GetCompares(Enum parameter, out FilterDataType dataType);

        List<EnumComboBoxItem> GetSecondCompares(Enum parameter, out FilterDataType? dataType);
    }
}
