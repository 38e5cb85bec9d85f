using System;
using System.Threading;

namespace Sngpc.Service.Lib.Guard
{
    /// <summary>
    /// Watches the named mutex that a ProcessGuard created: raises OnStop when the guard lets it go
    /// (released or abandoned), OnError when it can't be opened.
    /// </summary>
    public class MutexSignalClient
    {
        private readonly string _mutexName;
        private readonly Thread _threadSignal;

        public event EventHandler OnStop;
        public event EventHandler<ErrorArgs> OnError;

        public MutexSignalClient(string mutexName)
        {
            _mutexName = mutexName;
            _threadSignal = new Thread(SignalProc);
            _threadSignal.Name = "MutexSignalProc";
            _threadSignal.IsBackground = true;
            _threadSignal.Start();
        }

        private void SignalProc()
        {
            Mutex mutex;
            try
            {
                // Opened only: the guard is the one that creates it.
                mutex = Mutex.OpenExisting(_mutexName);
            }
            catch (Exception ex)
            {
                OnError?.Invoke(this, new ErrorArgs(ex.Message));
                return;
            }

            using (mutex)
            {
                try
                {
                    mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                }

                mutex.ReleaseMutex();
            }

            OnStop?.Invoke(this, EventArgs.Empty);
        }
    }
}
