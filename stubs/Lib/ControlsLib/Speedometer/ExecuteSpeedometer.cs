// Stand-in for the maker's ControlsLib.Speedometer (not served by any registry): a named
// stopwatch whose elapsed time Print writes to Trace. Written from its caller in 007
// (Utils/DataMovimentationUtils.cs).
using System.Diagnostics;

namespace ControlsLib.Speedometer
{
    public class ExecuteSpeedometer
    {
        private readonly string _name;
        private readonly Stopwatch _stopwatch = new Stopwatch();

        public ExecuteSpeedometer(string name)
        {
            _name = name;
        }

        public void SetStart()
        {
            _stopwatch.Reset();
            _stopwatch.Start();
        }

        public void SetEnd()
        {
            _stopwatch.Stop();
        }

        public void Print()
        {
            Trace.WriteLine(string.Format("{0}: {1} ms", _name, _stopwatch.ElapsedMilliseconds));
        }
    }
}
