/*
 * Lets one thread wait until another signals, without stopping a UI thread's message loop. On an
 * STA thread, WaitOne shows a hidden modal form that Set closes through _ui.ActionAsync. On other
 * threads, WaitOne blocks on an auto-reset event that Set releases.
 */
using System.Threading;
using System.Windows.Forms;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;

namespace Caldazo.Psicotropicos.Lib.Threads
{
    public class UiSafeEvent
    {
        private bool _isSTA;

        /// <summary>
        /// This field is not assigned in this class's code, yet the STA branch of Set depends on
        /// it.
        /// </summary>
        [Inject]
        private IUiThreadService _ui;
        readonly UiEventHiddenForm _hiddenForm = new UiEventHiddenForm();

        readonly AutoResetEvent _noSTAEvent = new AutoResetEvent(false);
        readonly ManualResetEvent _syncWaitOneEvent = new ManualResetEvent(false);

        public UiSafeEvent()
        {
            I.Solve(this);
        }

        public void WaitOne()
        {
            VerifySTA();
            _syncWaitOneEvent.Set();
            if(_isSTA)
            {
                _hiddenForm.InitHandle();
                _hiddenForm.ShowDialog();
            }
            else
            {
                _noSTAEvent.WaitOne();
            }
        }

        public void Set()
        {
            // Blocks until WaitOne has started, so the waiting thread has set _isSTA before it is
            // read here.
            _syncWaitOneEvent.WaitOne();
            if(_isSTA)
            {
                _ui.ActionAsync(() =>
                {
                    if(!_hiddenForm.IsDisposed)
                    {
                        _hiddenForm.Close();
                    }
                });
            }
            else
            {
                _noSTAEvent.Set();
            }
        }

        private void VerifySTA()
        {
            var apartmentState = Thread.CurrentThread.GetApartmentState();
            _isSTA = apartmentState == ApartmentState.STA;
        }
    }
}
