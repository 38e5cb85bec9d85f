/*
 * Runs delegates on the GUI thread through a TaskScheduler captured by Initialize. Initialize must
 * be called first from the GUI thread, otherwise every call throws InvalidOperationException.
 * Action and Func block until the delegate has run, and ActionAsync only queues it.
 */
using System;
using System.Threading.Tasks;

namespace Sngpc.Backup.Config.Threading
{
    public class UiThread
    {
        /// <summary>
        /// Faz o inicializacao da classe.
        /// Chame este método na inicializacao da GUI deste app para que chamadas L1 consigam acessar algum controle da GUI
        /// </summary>
        public static void Initialize()
        {
            // FromCurrentSynchronizationContext throws InvalidOperationException on a thread
            // without a synchronization context.
            _uiTaskSched = TaskScheduler.FromCurrentSynchronizationContext();
        }

        private static TaskScheduler _uiTaskSched;

        private static void VerifyTaskScheduler()
        {
            if(_uiTaskSched == null)
                throw new InvalidOperationException("O método CaldazoBackupHandler.InitializeAPI() deve ser chamado anteriorimente a partir da thread da GUI.");
        }

        public static void Action(Action action)
        {
            try
            {
                VerifyTaskScheduler();
                Task task = new Task(action);
                // The caller blocks until the action completes on the UI scheduler, and Wait then
                // rethrows any failure wrapped in AggregateException.
                task.RunSynchronously(_uiTaskSched);
                task.Wait();
            }
            catch(Exception)
            {
                throw;
            }
        }

        public static void ActionAsync(Action action)
        {
            try
            {
                VerifyTaskScheduler();
                var task = new Task(action);
                // The caller continues at once, and exceptions from the action stay on the
                // unobserved task.
                task.Start(_uiTaskSched);
            }
            catch(Exception)
            {
                throw;
            }
        }

        public static TReturn Func<TReturn>(Func<TReturn> func)
        {
            try
            {
                VerifyTaskScheduler();
                var task = new Task<TReturn>(func);
                task.RunSynchronously(_uiTaskSched);
                // A failure inside func surfaces here as an AggregateException.
                return task.Result;
            }
            catch(Exception)
            {
                throw;
            }
        }
    }
}
