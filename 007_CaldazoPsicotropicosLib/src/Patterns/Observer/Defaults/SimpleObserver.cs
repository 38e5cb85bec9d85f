/*
 * Observer that forwards each notification, together with the subject that raised it, to the
 * delegate given at construction.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Patterns.Observer.Defaults
{
    public class SimpleObserver<TModel> : IObserver<TModel>
    {
        private readonly Action<IObserverSubject<TModel>, TModel> _action;

        /// <summary>
        /// Null is rejected here, so every instance holds a delegate.
        /// </summary>
        public SimpleObserver(Action<IObserverSubject<TModel>, TModel> action)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));

            _action = action;
        }

        public void Notify(IObserverSubject<TModel> observerSubject, TModel model)
        {
            if (_action == null)
                throw new ArgumentNullException("action");

            _action(observerSubject, model);
        }
    }
}
