/*
 * Initializes the row for one ScanItemModel, refreshes rows for a list under a ParameterFilter
 * state, or refreshes with no arguments.
 */
using System.Collections.Generic;
using VelneRio.Models.Scan;

namespace Scanning
{
    interface IScanItemRowsUpdater
    {
        void Refresh();

        void InitRow(ScanItemModel scanItem);

        void RefreshRows(List<ScanItemModel> scanItems, ParameterFilter parametersState);
    }
}
