using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;

namespace Caldazo.Sngpc.App.Domain.Implementation.Services
{
    /// <summary>
    /// Leva o trabalho para a thread da interface, a que chamou PrepareThisThread. Enquanto nenhuma
    /// thread foi preparada, as ações rodam na própria thread que chamou.
    /// </summary>
    [DependencyForSetup(typeof(IUiThreadService), "caldazo.sngpc.release")]
    public class UiThreadService : IUiThreadService
    {
        private static SynchronizationContext _context;
        private static int _uiThreadId;

        /// <summary>
        /// Esquece a thread preparada (o laço de mensagens dela já terminou).
        /// </summary>
        public static void ResetContext()
        {
            _context = null;
            _uiThreadId = 0;
        }

        /// <summary>
        /// Faz da thread atual a thread da interface, com um contexto do Windows Forms.
        /// </summary>
        public static void PrepareThisThread()
        {
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            }

            // Under Mono every WindowsFormsSynchronizationContext marshals to the first thread that
            // made one; a control made here marshals to this thread.
            _context = new ControlContext();
            _uiThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Leva as ações à thread em que foi criado, pelo controle que cria nela.
        /// </summary>
        private class ControlContext : SynchronizationContext
        {
            private readonly Control _control = new Control();

            public ControlContext()
            {
                _control.CreateControl();
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                _control.BeginInvoke(d, state);
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                _control.Invoke(d, state);
            }
        }

        public Form MainForm
        {
            get { return FrmMain.MainForm; }
        }

        public void ActionAsync(Action action)
        {
            var context = _context;
            if (context == null)
            {
                action();
                return;
            }

            context.Post(state => action(), null);
        }

        public TReturn Func<TReturn>(Func<TReturn> func)
        {
            var result = default(TReturn);
            Action(() => result = func());
            return result;
        }

        public void Action(Action func)
        {
            var context = _context;
            if (context == null || Thread.CurrentThread.ManagedThreadId == _uiThreadId)
            {
                func();
                return;
            }

            Exception error = null;
            context.Send(state =>
            {
                try
                {
                    func();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
            }, null);

            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public EventHandler<TEventArgs> BuildEventHandler<TEventArgs>(EventHandler<TEventArgs> eventHandler) where TEventArgs : EventArgs
        {
            return (sender, args) => Action(() => eventHandler(sender, args));
        }

        public void ShowErrorMessage(string title, string description)
        {
            Action(() => MessageBox.Show(MainForm, description, title, MessageBoxButtons.OK, MessageBoxIcon.Error));
        }
    }
}
