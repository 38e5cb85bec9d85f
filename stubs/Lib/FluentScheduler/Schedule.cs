// Stand-in for FluentScheduler.Schedule and its time units (FluentScheduler is not served by the
// registry here). Written from its caller: 009 Domain/Services/Impl/DaemonService.
using System;
using System.Diagnostics;
using System.Threading;

namespace FluentScheduler
{
    /// <summary>
    /// One named job with its interval; once started, a timer runs it at each next run time.
    /// </summary>
    public class Schedule
    {
        private readonly Type _jobType;
        private int _running;
        private Timer _timer;

        internal Schedule(Type jobType)
        {
            _jobType = jobType;
            Name = jobType.Name;
        }

        internal string Name { get; private set; }

        internal DateTime NextRun { get; private set; }

        internal bool Reentrant { get; private set; } = true;

        internal int Interval { get; set; } = 1;

        internal TimeSpan TimeOfDay { get; set; }

        public Schedule NonReentrant()
        {
            Reentrant = false;
            return this;
        }

        public TimeUnit ToRunEvery(int interval)
        {
            Interval = interval;
            return new TimeUnit(this);
        }

        /// <summary>
        /// The first run time strictly after the given moment: today (or that day) at the time of
        /// day when it is still ahead, else Interval days later.
        /// </summary>
        internal DateTime CalculateNextRun(DateTime after)
        {
            var next = after.Date + TimeOfDay;
            if (next <= after)
                next = next.AddDays(Interval);
            return next;
        }

        internal void Start()
        {
            lock (this)
            {
                if (_timer != null)
                    return;
                NextRun = CalculateNextRun(DateTime.Now);
                _timer = new Timer(OnTimer, null, Timeout.Infinite, Timeout.Infinite);
                Arm();
            }
        }

        internal void Stop()
        {
            lock (this)
            {
                if (_timer == null)
                    return;
                _timer.Dispose();
                _timer = null;
            }
        }

        private void Arm()
        {
            var due = NextRun - DateTime.Now;
            if (due < TimeSpan.Zero)
                due = TimeSpan.Zero;
            _timer.Change((long)Math.Min(due.TotalMilliseconds, int.MaxValue - 1), Timeout.Infinite);
        }

        private void OnTimer(object state)
        {
            lock (this)
            {
                if (_timer == null)
                    return;
                // A timer that fires early waits again for the run time.
                if (DateTime.Now < NextRun)
                {
                    Arm();
                    return;
                }
                NextRun = CalculateNextRun(DateTime.Now);
                Arm();
            }
            Run();
        }

        private void Run()
        {
            if (!Reentrant && Interlocked.Exchange(ref _running, 1) == 1)
                return;
            try
            {
                ((IJob)Activator.CreateInstance(_jobType)).Execute();
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
            }
            finally
            {
                Interlocked.Exchange(ref _running, 0);
            }
        }
    }

    public class TimeUnit
    {
        private readonly Schedule _schedule;

        internal TimeUnit(Schedule schedule)
        {
            _schedule = schedule;
        }

        public DayUnit Days()
        {
            return new DayUnit(_schedule);
        }
    }

    public class DayUnit
    {
        private readonly Schedule _schedule;

        internal DayUnit(Schedule schedule)
        {
            _schedule = schedule;
        }

        /// <summary>
        /// Runs at the given hour and minute of each day of the interval.
        /// </summary>
        public void At(int hours, int minutes)
        {
            _schedule.TimeOfDay = new TimeSpan(hours, minutes, 0);
        }
    }
}
