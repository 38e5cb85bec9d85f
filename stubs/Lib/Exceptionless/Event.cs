// Stand-in for the Exceptionless client library: one reported event, kept locally.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Exceptionless
{
    public class Event
    {
        public Event(string type, Exception exception)
        {
            Type = type;
            Exception = exception;
            Message = exception != null ? exception.Message : null;
            Date = DateTime.Now;
            Tags = new HashSet<string>();
            Data = new Dictionary<string, object>();
        }

        public string Type { get; set; }
        public string Message { get; set; }
        public DateTime Date { get; private set; }
        public Exception Exception { get; private set; }
        public bool IsCritical { get; set; }
        public HashSet<string> Tags { get; private set; }
        public IDictionary<string, object> Data { get; private set; }

        /// <summary>
        /// Keeps the object under the given name (its type name when none is given).
        /// </summary>
        public void AddObject(object data, string name = null)
        {
            if (data == null) return;
            Data[name ?? data.GetType().Name] = data;
        }

        public override string ToString()
        {
            var text = new StringBuilder();
            text.AppendFormat("[{0:s}] {1}{2}: {3}", Date, Type, IsCritical ? " (critical)" : "", Message);
            if (Tags.Count > 0)
                text.Append(" tags=" + string.Join(",", Tags.ToArray()));
            foreach (var pair in Data)
                text.AppendFormat(" {0}={1}", pair.Key, pair.Value);
            if (Exception != null)
                text.AppendLine().Append(Exception);
            return text.ToString();
        }
    }

    public class EventBuilder
    {
        private readonly ExceptionlessClient _client;

        public EventBuilder(ExceptionlessClient client, Event ev)
        {
            _client = client;
            Target = ev;
        }

        public Event Target { get; private set; }

        public EventBuilder MarkAsCritical()
        {
            // This stub only sets the IsCritical flag and leaves Tags unchanged, while
            // Exceptionless's MarkAsCritical adds the Critical tag to the event's tags.
            Target.IsCritical = true;
            return this;
        }

        public EventBuilder AddObject(object data, string name = null)
        {
            Target.AddObject(data, name);
            return this;
        }

        public EventBuilder AddTags(params string[] tags)
        {
            foreach (var tag in tags)
                Target.Tags.Add(tag);
            return this;
        }

        public EventBuilder SetType(string type)
        {
            Target.Type = type;
            return this;
        }

        public EventBuilder SetMessage(string message)
        {
            Target.Message = message;
            return this;
        }

        public void Submit()
        {
            _client.SubmitEvent(Target);
        }
    }

    public static class ExceptionlessExtensions
    {
        public static EventBuilder ToExceptionless(this Exception exception)
        {
            return ExceptionlessClient.Default.CreateException(exception);
        }
    }
}
