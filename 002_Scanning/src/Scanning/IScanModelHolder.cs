/*
 * Holds a ScanModel through a setter and a getter, exposes a ScanModelChanged event carrying the
 * model, and saves incoming links.
 */
using System;
using VelneRio.Models.Scan;

namespace Scanning
{
    interface IScanModelHolder
    {
        event Action<ScanModel> ScanModelChanged;

        void SetScanModel(ScanModel scanModel);

        ScanModel GetScanModel();

        void SaveIncomingLinks();
    }
}
