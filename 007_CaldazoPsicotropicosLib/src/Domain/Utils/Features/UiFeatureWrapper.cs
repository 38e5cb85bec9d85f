/*
 * Runs a function on a thread-pool thread while the calling thread blocks until it ends, then
 * hands back the result or rethrows its exception on the caller. Both overloads share this path;
 * the Action form wraps the action into a function that returns 0.
 */
using System;
using System.Threading;
using Caldazo.Psicotropicos.Lib.Threads;

namespace Caldazo.Psicotropicos.Lib.Domain.Utils.Features
{
    public class UiFeatureWrapper
    {
        public static void Wrap(Action action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            Wrap(() =>
            {
                action();
                return 0;
            });
        }

        public static TReturn Wrap<TReturn>(Func<TReturn> func)
        {
            if (func == null) throw new ArgumentNullException(nameof(func));

            // The worker signals this event after the function returns or throws, and the caller
            // waits on it. The captured result and exception are therefore read only after the
            // worker has written them.
            var uiEvent = new UiSafeEvent();
            Exception exception = null;
            TReturn retorno = default(TReturn);

            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    retorno = func();
                }
                catch (Exception e)
                {
                    exception = e;
                }
                finally
                {
                    // Set runs in finally, so the caller is released even when the function
                    // throws. Without it, WaitOne would block forever.
                    uiEvent.Set();
                }
            });
            uiEvent.WaitOne();

            // Any exception caught on the worker is rethrown here on the calling thread, so
            // callers handle failures as if the function had run inline.
            if (exception != null)
                throw exception;

            return retorno;
        }
    }
}
