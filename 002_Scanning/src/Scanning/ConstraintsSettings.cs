/*
 * Holds the five scan constraint values behind a resettable settings tab, and each setter raises
 * change notification through SetProperty. Initialize takes the caller's values and replaces any
 * that are out of range with the matching value from Presets.Scan.Constraints. Reset clears base
 * state first and then sends the preset values back through Initialize.
 */
using VelneRio.Properties;
using VelneRio.ViewModels.Dialogs;

namespace Scanning
{
    internal sealed class ConstraintsSettings : SettingsTab
    {
        public void Initialize(int resultCount, int scanDeep, int requestTimeout, int redirectsLimit, int canonicalsLimit)
        {
            // The preset object is dynamic, so its members are bound at runtime, and a missing
            // member throws only when that line runs.
            dynamic constraints = Presets.Scan.Constraints;
            // Only negative values fall back to the preset, so zero is kept. For example, -1 uses
            // the preset and 0 stays 0.
            ResultCount = resultCount < 0 ? constraints.ResultCount : resultCount;
            ScanDeep = scanDeep < 0 ? constraints.ScanDeep : scanDeep;
            // Timeouts below 50 are replaced, so 49 uses the preset and 50 is kept.
            RequestTimeout = requestTimeout < 50 ? constraints.RequestTimeout : requestTimeout;
            // Redirects are accepted only in the range 2 to 100, unlike canonicals, which also
            // accept 1.
            RedirectsLimit = (redirectsLimit <= 1 || redirectsLimit > 100) ? constraints.RedirectsLimit : redirectsLimit;
            CanonicalsLimit = (canonicalsLimit < 1 || canonicalsLimit > 100) ? constraints.CanonicalsLimit : canonicalsLimit;
        }

        public override object TypeKey => ScanSettingType.Constraints;

        public override bool IsResettable => true;

        public override string GetTabName() => Resources.ScanSettings_Tab_Button_Constraints;

        private int _resultCount;

        public int ResultCount
        {
            get { return _resultCount; }
            set { this.SetProperty(ref _resultCount, value); }
        }

        private int _scanDeep;

        public int ScanDeep
        {
            get { return _scanDeep; }
            set { this.SetProperty(ref _scanDeep, value); }
        }

        private int _requestTimeout;

        public int RequestTimeout
        {
            get { return _requestTimeout; }
            set { this.SetProperty(ref _requestTimeout, value); }
        }

        private int _redirectsLimit;

        public int RedirectsLimit
        {
            get { return _redirectsLimit; }
            set { this.SetProperty(ref _redirectsLimit, value); }
        }

        private int _canonicalsLimit;

        public int CanonicalsLimit
        {
            get { return _canonicalsLimit; }
            set { this.SetProperty(ref _canonicalsLimit, value); }
        }

        public override void Reset()
        {
            base.Reset();
            dynamic constraints = Presets.Scan.Constraints;
            // Because the fallback for every check is the same preset, each property ends up equal
            // to its preset value.
            Initialize(resultCount: constraints.ResultCount, scanDeep: constraints.ScanDeep, requestTimeout: constraints.RequestTimeout, redirectsLimit: constraints.RedirectsLimit, canonicalsLimit: constraints.CanonicalsLimit);
        }
    }
}
