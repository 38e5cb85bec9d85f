// Stand-in for the Exceptionless client library (error reporting; not served by any registry
// here). Written from its callers in 005 and 007: it keeps each submitted event locally, in a
// queue that ProcessQueue writes to Trace, and sends nothing over the network.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Exceptionless
{
    public class ExceptionlessClient
    {
        private static readonly ExceptionlessClient _default = new ExceptionlessClient();

        private readonly List<Event> _queue = new List<Event>();
        private bool _registered;

        public static ExceptionlessClient Default
        {
            get { return _default; }
        }

        /// <summary>
        /// Raised before an event is queued; a handler may add data to it.
        /// </summary>
        public event EventHandler<EventSubmittingEventArgs> SubmittingEvent;

        /// <summary>
        /// Starts reporting unhandled exceptions of the application domain.
        /// </summary>
        public void Register(bool showDialog = true)
        {
            if (_registered) return;
            _registered = true;
            AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
            {
                var exception = args.ExceptionObject as Exception;
                if (exception != null)
                    CreateException(exception).MarkAsCritical().AddTags("Unhandled").Submit();
            };
        }

        public EventBuilder CreateException(Exception exception)
        {
            return new EventBuilder(this, new Event("error", exception));
        }

        public void SubmitException(Exception exception)
        {
            CreateException(exception).Submit();
        }

        public void SubmitEvent(Event ev)
        {
            var handler = SubmittingEvent;
            if (handler != null)
                handler(this, new EventSubmittingEventArgs(ev));

            lock (_queue)
                _queue.Add(ev);
        }

        /// <summary>
        /// Writes the queued events to Trace and empties the queue.
        /// </summary>
        public void ProcessQueue()
        {
            Event[] events;
            lock (_queue)
            {
                events = _queue.ToArray();
                _queue.Clear();
            }

            foreach (var ev in events)
                Trace.WriteLine("Exceptionless> " + ev);
        }
    }

    public class EventSubmittingEventArgs : EventArgs
    {
        public EventSubmittingEventArgs(Event ev)
        {
            Event = ev;
        }

        public Event Event { get; private set; }
    }
}
