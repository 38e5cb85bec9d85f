/*
 * Thread-safe set of listener objects; NotifyAll walks the set and calls a caller-supplied action
 * on each one.
 */
using System;
using System.Collections.Generic;

namespace Caldazo.Psicotropicos.Lib.Patterns.Listener.Defaults
{
    public class SimpleListener<TListener> : IListener<TListener> where TListener : class
    {
        /// <summary>
        /// A HashSet, so registering the same listener twice keeps a single entry and iteration
        /// order is unspecified; the set also serves as the lock object.
        /// </summary>
        private readonly HashSet<TListener> _listeners = new HashSet<TListener>();

        public void Register(TListener listener)
        {
            if (listener == null)
                throw new ArgumentNullException(nameof(listener));

            lock (_listeners)
            {
                _listeners.Add(listener);
            }
        }

        public void Unregister(TListener listener)
        {
            if (listener == null)
                throw new ArgumentNullException("observer");

            lock (_listeners)
            {
                _listeners.Remove(listener);
            }
        }

        public void NotifyAll(Action<TListener> action)
        {
            // The lock is held while the actions run, so Register and Unregister on other threads
            // wait until the loop ends. The first exception stops the loop and reaches the caller,
            // and the remaining listeners are skipped.
            lock (_listeners)
            {
                foreach (var listener in _listeners)
                {
                    try
                    {
                        action(listener);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
        }
    }
}
