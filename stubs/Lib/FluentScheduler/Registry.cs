// Stand-in for FluentScheduler.Registry (FluentScheduler is not served by the registry here).
// Written from its caller: 009 Domain/Services/Impl/DaemonService.
using System.Collections.Generic;

namespace FluentScheduler
{
    /// <summary>
    /// Holds the schedules a subclass declares in its constructor; JobManager.Initialize takes them.
    /// </summary>
    public class Registry
    {
        private bool _nonReentrantAsDefault;

        internal List<Schedule> Schedules { get; } = new List<Schedule>();

        /// <summary>
        /// Every schedule declared afterwards skips a run while its previous run is still going.
        /// </summary>
        public void NonReentrantAsDefault()
        {
            _nonReentrantAsDefault = true;
        }

        /// <summary>
        /// Declares a schedule for T, named after the type (typeof(T).Name).
        /// </summary>
        public Schedule Schedule<T>() where T : IJob
        {
            var schedule = new Schedule(typeof(T));
            if (_nonReentrantAsDefault)
                schedule.NonReentrant();
            Schedules.Add(schedule);
            return schedule;
        }
    }
}
