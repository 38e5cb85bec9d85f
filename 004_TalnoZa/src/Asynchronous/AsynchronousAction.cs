/*
 * Runs caller-supplied work for the action manager through a hidden form hosted on this object's
 * own STA thread. The constructor starts that thread; creating the form's handle sets the reset
 * event, and Execute waits up to 15 seconds for it before handing the action to the form. The form
 * runs Func, then posts Return and clears Busy. The manager reuses any action whose Busy is false.
 * Terminate works on a separate thread: it clears the running flag, wakes any waiting Execute,
 * asks the form to close once and joins the STA thread.
 */
namespace TalnoZa.Asynchronous
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public class AsynchronousAction
    {
        public void Terminate()
        {
            // If the STA thread has not yet created the form, this thread does nothing, not even
            // clearing the running flag.
            var joinThread = new Thread(() =>
                                            {
                                                if (_form != null)
                                                {
                                                    _isIsRunning = false;
                                                    // Wakes an Execute still blocked in its 15-second
                                                    // wait.
                                                    _manualResetEvent.Set();

                                                    // _stopped keeps repeated calls from asking the form
                                                    // to terminate twice.
                                                    if (!_form.IsDisposed && !_stopped)
                                                    {
                                                        _form.Terminate();
                                                        _stopped = true;
                                                    }

                                                    // The STA thread ends when Application.Run returns
                                                    // after the form closes; it gets 6 seconds before
                                                    // being aborted.
                                                    if (_thread != null && !_thread.Join(TimeSpan.FromSeconds(6)))
                                                    {
                                                        _thread.Abort();
                                                    }

                                                    // The manager's Terminate polls for a null
                                                    // ActiveThread.
                                                    _thread = null;
                                                }
                                            });

            joinThread.Start();
        }

        public delegate void DelegateReturn(object state);

        #region Public Property's

        public Func<object> Func { get; set; }

        public DelegateReturn Return { get; set; }

        public bool Busy { get; set; }

        #endregion

        #region Private Variables

        private readonly ManualResetEvent _manualResetEvent = new ManualResetEvent(false);
        private AsyncronousForm _form;
        private readonly AsynchronousActionManager _manager;
        private bool _isIsRunning;
        private Thread _thread;
        private TaskScheduler _uiContext;
        private bool _stopped;

        #endregion

        #region Public Properties

        public bool IsRunning
        {
            get { return _isIsRunning; }
        }

        public AsynchronousActionManager Manager
        {
            get { return _manager; }
        }

        public object ActiveThread
        {
            get { return _thread; }
        }

        public Control Owner { get; set; }

        #endregion

        public AsynchronousAction(AsynchronousActionManager manager)
        {
            _isIsRunning = true;
            _manager = manager;

            _thread = new Thread(Proc);
            // The count is read before the manager adds this action, so the first action is named
            // "AsynchronousAction 0".
            _thread.Name = "AsynchronousAction " + manager.Count();
            // This must come before Start, because the form and its message loop need a
            // single-threaded apartment.
            _thread.SetApartmentState(ApartmentState.STA);
            _thread.Start();
        }

        [STAThread]
        private void Proc()
        {
            _form = new AsyncronousForm(_manualResetEvent);
            _form.HandleCreated += (sender, args) => _manualResetEvent.Set();
            _form.Visible = false;

            _uiContext = TaskScheduler.FromCurrentSynchronizationContext();

            if (!_form.IsHandleCreated) _form.CreateControl();

            Application.Run(_form);
        }

        public void Execute()
        {
            Busy = true;
            if (_manualResetEvent.WaitOne(TimeSpan.FromSeconds(15)))
            {
                // Terminate also sets the event, so a woken Execute returns here without running
                // anything, and Busy stays true.
                if (!_isIsRunning) return;

                _form.Execute(this);
            }
            else
            {
                // On a timeout, Return gets null on the calling thread; any exception, including
                // one from an unset Return, is discarded.
                try
                {
                    Return(null);
                }
                catch (Exception)
                {
                }
                finally
                {
                    Busy = false;
                }
            }
        }
    }
}
