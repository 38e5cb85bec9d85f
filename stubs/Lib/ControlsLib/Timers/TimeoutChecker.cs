// Stand-in for ControlsLib.Timers.TimeoutChecker (the maker's ControlsLib, not served by any
// registry). Written from its callers: 001 IntelliConnection and 005 IdleProcesses.
using System;
using System.Diagnostics;

namespace ControlsLib.Timers
{
    /// <summary>
    /// Tells whether an interval has passed since the last reset. With startExpired the first
    /// check already reports the interval as passed.
    /// </summary>
    public class TimeoutChecker
    {
        private readonly TimeSpan _interval;
        private readonly Stopwatch _stopwatch = Stopwatch.StartNew();
        private bool _expired;

        public TimeoutChecker(TimeSpan interval, bool startExpired = false)
        {
            _interval = interval;
            _expired = startExpired;
        }

        public bool Check()
        {
            return _expired || _stopwatch.Elapsed >= _interval;
        }

        public bool CheckAndReset()
        {
            if (!Check())
            {
                return false;
            }

            Reset();
            return true;
        }

        public void Reset()
        {
            _expired = false;
            _stopwatch.Restart();
        }
    }
}
