/*
 * Holds the current scan model and raises ScanModelChanged when a model that differs under !=
 * replaces it. Setting the same model again raises nothing.
 */
using System;
using VelneRio.Models.Scan;

namespace Scanning
{
    internal sealed class ScanModelHolder : IScanModelHolder
    {
        #region Impl

        private ScanModel _scanModel;

        public event Action<ScanModel> ScanModelChanged;

        public void SetScanModel(ScanModel scanModel)
        {
            if (_scanModel != scanModel)
            {
                _scanModel = scanModel;
                EventInvoker.Raise(ScanModelChanged, scanModel);
            }
        }

        public ScanModel GetScanModel()
        {
            return _scanModel;
        }

        public void SaveIncomingLinks()
        {
            // Needs a model to be set first. The project's completion flag decides which indexes
            // GetIndexes returns, and a null result means nothing is saved.
            var indexes = _scanModel.GetIndexes(_scanModel.ProjectModel.IsComplete);
            if (indexes == null) return;
            ServiceLocator.Resolve<ICrawlingStorage>().SaveIncomingLinks(indexes);
        }

        #endregion
    }
}
