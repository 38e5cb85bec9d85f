/*
 * Subject that keeps a set of observers and, on NotifyAll, calls Notify on each one with itself
 * and the model.
 */
using System;
using System.Collections.Generic;

namespace Caldazo.Psicotropicos.Lib.Patterns.Observer.Defaults
{
    public class SimpleObserverSubject<TModel> : IObserverSubject<TModel>
    {
        /// <summary>
        /// A HashSet: a duplicate registration is stored once and removing an absent observer does
        /// nothing; the set is also the lock object.
        /// </summary>
        private readonly HashSet<IObserver<TModel>> _observers = new HashSet<IObserver<TModel>>();

        public void Register(IObserver<TModel> observer)
        {
            if (observer == null)
                throw new ArgumentNullException(nameof(observer));

            lock (_observers)
            {
                _observers.Add(observer);
            }
        }

        public void Unregister(IObserver<TModel> observer)
        {
            if (observer == null)
                throw new ArgumentNullException(nameof(observer));

            lock (_observers)
            {
                _observers.Remove(observer);
            }
        }

        public void NotifyAll(TModel model)
        {
            lock (_observers)
            {
                foreach (var observer in _observers)
                {
                    try
                    {
                        // Passes this so an observer can tell several subjects apart. The lock is
                        // held throughout, and the first exception ends the loop and propagates.
                        observer.Notify(this, model);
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
