/*
 * Keeps an external command running on a background thread, starting it again each time it exits,
 * while holding a named system mutex. The constructor claims the mutex name and starts the loop.
 * Suspended pauses the loop and Dispose stops it. The loop checks about once per second, and when
 * it leaves supervision it gives the last process up to 30 seconds before killing it.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace Sngpc.Service.Lib.Guard
{
    public class ProcessGuard : IDisposable
    {       
        private readonly string _mutexName;
        private readonly string _procCmd;
        private readonly Thread _threadProc;
        private Mutex _mutex;
        private bool _stopped;

        public ProcessGuard(string procCmd, string mutexName)
        {
            _procCmd = procCmd;
            _mutexName = mutexName;
            bool mutexIsCreator;
            // The mutex is not owned at creation; the creator check only makes sure no other
            // holder of this name exists, so a second guard with the same name fails here.
            _mutex = new Mutex(false, _mutexName, out mutexIsCreator);
            if (!mutexIsCreator)
            {
                throw new InvalidOperationException("O mutex já está sendo utilizado");
            }

            _threadProc = new Thread(GuardProc);
            _threadProc.Name = "GuardProc";
            _threadProc.Start();
        }
        
        /// <summary>
        /// The guard thread reads this about once per second; setting it ends supervision and lets
        /// the current process wind down.
        /// </summary>
        public bool Suspended { get; set; }

        public class Options
        {
            public static readonly TimeSpan TimeoutToKillProcess = TimeSpan.FromSeconds(30);
            public static readonly TimeSpan TimeoutToTestIfStopped = TimeSpan.FromSeconds(1);
            public static readonly TimeSpan TimeoutToTestIfSuspended = TimeSpan.FromSeconds(1);
        }    

        public void Dispose()
        {
            _stopped = true;
            // Blocks until the loop sees the flag, which can take a poll interval plus the
            // 30-second exit grace.
            _threadProc.Join();
        }

        private void GuardProc()
        {
            try
            {           
                while (!_stopped)
                {
                    while (Suspended && !_stopped)
                    {
                        Thread.Sleep((int)Options.TimeoutToTestIfStopped.TotalMilliseconds);
                    }

                    if (_stopped)
                        return;

                    Process proc = null;

                    try
                    {
                        _mutex.WaitOne();

                        // Starts the command again whenever it exits on its own; each wait lasts
                        // one second so a stop or suspend is noticed quickly.
                        while (!_stopped && !Suspended)
                        {
                            proc = Process.Start(_procCmd);
                            while (!proc.WaitForExit((int)Options.TimeoutToTestIfStopped.TotalMilliseconds))
                            {
                                if (_stopped || Suspended)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    finally
                    {
                        _mutex.ReleaseMutex();
                    }

                    if (proc != null)
                    {
                        // Runs after the mutex is released. For example, when Suspended becomes
                        // true, the last process gets up to 30 seconds to exit before it is
                        // killed.
                        if (!proc.WaitForExit((int)Options.TimeoutToKillProcess.TotalMilliseconds))
                        {
                            proc.Kill();
                        }
                    }                                        
                }
            }
            finally
            {
                _mutex.Close();
                _mutex.Dispose();
                _mutex = null;
                GC.Collect();
            }
        }
    }
}
