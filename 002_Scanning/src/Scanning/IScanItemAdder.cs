/*
 * Turns a PageScanResult into a ScanItemModel for the ScanModel given to Initialize.
 */
using VelneRio.Models.Scan;

namespace Scanning
{
    interface IScanItemAdder
    {
        void Initialize(ScanModel scanModel);

        ScanItemModel AddScanItem(PageScanResult crawlingModel);
    }
}
