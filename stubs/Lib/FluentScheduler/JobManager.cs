// Stand-in for FluentScheduler.JobManager (FluentScheduler is not served by the registry here).
// Written from its caller: 009 Domain/Services/Impl/DaemonService.
using System.Collections.Generic;
using System.Linq;

namespace FluentScheduler
{
    /// <summary>
    /// Keeps the schedules of the registries it was given and runs them while started.
    /// </summary>
    public static class JobManager
    {
        private static readonly List<Schedule> _schedules = new List<Schedule>();

        /// <summary>
        /// Adds the registry's schedules and starts the manager.
        /// </summary>
        public static void Initialize(Registry registry)
        {
            lock (_schedules)
                _schedules.AddRange(registry.Schedules);
            Start();
        }

        public static void Start()
        {
            lock (_schedules)
            {
                foreach (var schedule in _schedules)
                    schedule.Start();
            }
        }

        /// <summary>
        /// Stops the timers; a run already going goes on to its end.
        /// </summary>
        public static void Stop()
        {
            lock (_schedules)
            {
                foreach (var schedule in _schedules)
                    schedule.Stop();
            }
        }

        public static void RemoveJob(string name)
        {
            lock (_schedules)
            {
                foreach (var schedule in _schedules.Where(x => x.Name == name).ToList())
                {
                    schedule.Stop();
                    _schedules.Remove(schedule);
                }
            }
        }
    }
}
