/*
 * Runs a calculation over a ScanItemModel list and reports the outcome as a bool.
 */
using System.Collections.Generic;
using VelneRio.Models.Scan;

namespace Scanning
{
    interface IPageRankCalculator
    {
        bool Calculate(List<ScanItemModel> items);
    }
}
