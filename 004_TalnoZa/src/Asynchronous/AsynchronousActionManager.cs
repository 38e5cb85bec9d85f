/*
 * Keeps a singleton pool of AsynchronousAction workers, each with its own hidden-form thread. Add
 * picks the first action whose Busy is false, or creates and keeps a new one. It then sets the
 * action's work, return callback and owner, and calls Execute while holding the list lock. The
 * singleton registers itself with IntelliDispose on creation. Terminate stops every action and
 * waits up to 60 seconds for their threads to clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TalnoZa.Dispose;
using TalnoZa.Patterns;

namespace TalnoZa.Asynchronous
{
    public class AsynchronousActionManager
        : SingletonPattern<AsynchronousActionManager>, IntelliDisposable
    {
        protected override void OnCreate()
        {
            IntelliDispose.Instance.Register(this, Int32.MaxValue);
            base.OnCreate();
        }

        /// <summary>
        /// Receives Return callbacks for actions without an Owner, and all AddThreadPool work; it
        /// must be set and have a handle before either is used.
        /// </summary>
        public Form MainForm { get; set; }

        public void AddThreadPool(Func<object> func, AsynchronousAction.DelegateReturn returnMethod)
        {
            // The pool thread only posts; func and returnMethod both run on MainForm's UI thread,
            // so long work there holds up that UI.
            ThreadPool.QueueUserWorkItem(obj =>
                                             {
                                                 MainForm.BeginInvoke(new Action(() =>
                                                                                     {
                                                                                         var ret = func.Invoke();
                                                                                         if (returnMethod != null)
                                                                                         {
                                                                                             returnMethod(ret);
                                                                                         }
                                                                                     }));
                                             });
        }

        public void Add(Func<object> func, AsynchronousAction.DelegateReturn returnMethod = null)
        {
            // Execute runs inside the lock and can wait up to 15 seconds for a new action's form,
            // so concurrent Add calls queue behind it.
            lock (_actionProcesses)
            {
                AsynchronousAction asynchronousAction = _actionProcesses.FirstOrDefault(item => item.Busy == false);
                if (asynchronousAction == null)
                {
                    asynchronousAction = new AsynchronousAction(this);
                    _actionProcesses.Add(asynchronousAction);
                }
                asynchronousAction.Func = func;
                asynchronousAction.Return = returnMethod;
                // A null owner means the result is posted to MainForm.
                asynchronousAction.Owner = null;
                asynchronousAction.Execute();
            }
        }

        public void Add(Control owner, Func<object> func, AsynchronousAction.DelegateReturn returnMethod = null)
        {
            lock (_actionProcesses)
            {
                AsynchronousAction asynchronousAction = _actionProcesses.FirstOrDefault(item => item.Busy == false);
                if (asynchronousAction == null)
                {
                    asynchronousAction = new AsynchronousAction(this);
                    _actionProcesses.Add(asynchronousAction);
                }
                asynchronousAction.Func = func;
                asynchronousAction.Return = returnMethod;
                // Return is posted to this control's thread instead of MainForm.
                asynchronousAction.Owner = owner;
                asynchronousAction.Execute();
            }
        }

        /// <summary>
        /// Terminar todos los procesos.
        /// </summary>
        public void Terminate()
        {
            // The polling lambda captures this flag; it is cleared after the 60-second join so the
            // loop ends even if some thread never reports stopped.
            bool isRunning = true;
            Thread joinThread = new Thread(() =>
                                               {
                                                   // Each action's Terminate returns at once and does
                                                   // its joining on its own thread, so progress can
                                                   // only be seen by polling.
                                                   _actionProcesses.ForEach(item => item.Terminate());
                                                   // Polls once per second until every action's
                                                   // ActiveThread is null.
                                                   while (isRunning && _actionProcesses.Any(item => item.ActiveThread != null))
                                                   {
                                                       Thread.Sleep(1000);
                                                   }
                                               });

            joinThread.Start();
            joinThread.Join(TimeSpan.FromSeconds(60));

            isRunning = false;
        }

        /// <summary>
        /// AsynchronousAction uses this to number new thread names.
        /// </summary>
        internal int Count()
        {
            return _actionProcesses.Count;
        }

        /// <summary>
        /// Nothing here removes entries; idle actions are reused instead.
        /// </summary>
        private readonly List<AsynchronousAction> _actionProcesses = new List<AsynchronousAction>();
    }
}
