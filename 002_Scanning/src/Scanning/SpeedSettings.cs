/*
 * Holds a scan-settings tab's speed values (thread count, delay between requests and two stop
 * flags) as properties set through SetProperty. Initialize checks incoming numbers and keeps
 * preset values in place of out-of-range ones. Reset clears base state, copies the flags from the
 * speed preset, then sends the preset numbers through Initialize. Presets are read through
 * dynamic, so their member names are only resolved at runtime.
 */
using VelneRio.ViewModels.Dialogs;

namespace Scanning
{
    internal sealed class SpeedSettings : SettingsTab
    {
        public override string GetTabName()
        {
            return VelneRio.Properties.Resources.ScanSettings_Tab_Button_Speed;
        }

        private int _threadCount;
        private int _delayBetweenRequests;
        private bool _useTooManyRequestStop;
        private bool _useTimeoutStop;

        public void Initialize(int threadCount, int delayBetweenRequests)
        {
            dynamic speed = Presets.Scan.Speed;
            // Only 1 to 100 is accepted: 0 or 150 takes the preset thread count, while 100 is
            // kept.
            ThreadCount = threadCount < 1 || threadCount > 100 ? speed.ThreadCount : threadCount;
            // Zero is a valid delay; -1 falls back to the preset delay.
            DelayBetweenRequests = delayBetweenRequests < 0 ? speed.DelayBetweenRequests : delayBetweenRequests;
        }

        public int ThreadCount
        {
            get { return _threadCount; }
            set { SetProperty(ref _threadCount, value, "ThreadCount", null); }
        }

        public int DelayBetweenRequests
        {
            get { return _delayBetweenRequests; }
            set { SetProperty(ref _delayBetweenRequests, value, "DelayBetweenRequests", null); }
        }

        public bool UseTooManyRequestStop
        {
            get { return _useTooManyRequestStop; }
            set { SetProperty(ref _useTooManyRequestStop, value, "UseTooManyRequestStop", null); }
        }

        public bool UseTimeoutStop
        {
            get { return _useTimeoutStop; }
            set { SetProperty(ref _useTimeoutStop, value, "UseTimeoutStop", null); }
        }

        public override void Reset()
        {
            base.Reset();
            dynamic speed = Presets.Scan.Speed;
            UseTooManyRequestStop = speed.UseTooManyRequestStop;
            UseTimeoutStop = speed.UseTimeoutStop;
            // The preset numbers also pass Initialize's range checks, so an out-of-range preset
            // value is kept as is.
            Initialize(threadCount: speed.ThreadCount, delayBetweenRequests: speed.DelayBetweenRequests);
        }

        public override object TypeKey
        {
            get
            {
                return ScanSettingType.Speed;
            }
        }

        public override bool IsResettable
        {
            get { return true; }
        }
    }
}
