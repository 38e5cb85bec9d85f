using System;

namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.Notification
{
    /// <summary>
    /// Options of a generic notification: a link text and the action the link runs, which gets
    /// State as its argument.
    /// </summary>
    public class GenericNotificationOptions
    {
        public object State { get; set; }
        public string LinkText { get; set; }
        public Action<object> LinkAction { get; set; }
    }
}
