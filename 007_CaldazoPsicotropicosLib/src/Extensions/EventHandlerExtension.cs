/*
 * Raises events safely when there may be no subscribers, by invoking the handler only if it is
 * non-null.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Extensions
{
    public static class EventHandlerExtension
    {
        /// <summary>
        /// Passes EventArgs.Empty as the arguments.
        /// </summary>
        public static void InvokeIfNotNull(this EventHandler eventHandler, object sender)
        {
            eventHandler.InvokeIfNotNull(sender, EventArgs.Empty);
        }

        public static void InvokeIfNotNull(this EventHandler eventHandler, object sender, EventArgs e)
        {
            // The handler arrives as a parameter, so the null check and the call use the same
            // delegate instance.
            eventHandler?.Invoke(sender, e);
        }

        public static void InvokeIfNotNull<TEventArgs>(this EventHandler<TEventArgs> eventHandler, object sender,
            TEventArgs e) where TEventArgs : EventArgs
        {
            eventHandler?.Invoke(sender, e);
        }
    }
}
