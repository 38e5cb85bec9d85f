/*
 * Runs every started progression on one shared background thread. Start adds the instance to a
 * static synchronized list. Roughly every 10 ms the thread calls GetNextProgression on each entry,
 * stores the result in Value, then calls OnValueChanged and raises ValueChanged. While the list is
 * empty, it waits on an AutoResetEvent that Register and Unregister signal. StartProgressionThread
 * must run before anything advances, and a Thread can be started only once.
 */
namespace TalnoZa.Progressions
{
    using System;
    using System.Collections;
    using System.Threading;

    public class ProgressionBase
    {
        private static Thread gobjProgressionThread = null;
        private static AutoResetEvent gobjProgressionEvent = new AutoResetEvent(false);
        private static bool gblnIsProgressionThreadRunning = false;
        private static ArrayList gobjProgressionsRunningList = ArrayList.Synchronized(new ArrayList());

        private double mdblValue = 0;
        private bool mblnRunning = false;

        public event System.EventHandler ValueChanged;

        static ProgressionBase()
        {
            // Cria a thread do ProgressionManger
            gobjProgressionThread = new Thread(ProgressionProc);
            gobjProgressionThread.Name = "ProgressionThread";
        }

        public ProgressionBase()
        {
        }

        private static void ProgressionProc()
        {
            try
            {
                // The flag is checked once per pass, so a stop takes effect after the current
                // sweep and sleep, or after the wait.
                while (gblnIsProgressionThreadRunning)
                {
                    if (gobjProgressionsRunningList.Count > 0)
                    {
                        // The lock is held through the whole sweep, handlers included, so Register
                        // and Unregister calls from other threads wait until the sweep ends.
                        lock (gobjProgressionsRunningList.SyncRoot)
                        {
                            foreach (ProgressionBase p in gobjProgressionsRunningList)
                            {
                                double dblNextProgression = p.GetNextProgression();
                                p.mdblValue = dblNextProgression;

                                p.OnValueChanged();
                                if (p.ValueChanged != null)
                                {
                                    // Handlers run on the worker thread, so UI subscribers must
                                    // marshal to their own thread.
                                    p.ValueChanged(p, EventArgs.Empty);
                                }
                            }
                        }

                        Thread.Sleep(10);
                    }
                    else
                    {
                        // The one-minute timeout makes the loop recheck the running flag at least
                        // once a minute, even with no signal.
                        gobjProgressionEvent.WaitOne(TimeSpan.FromMinutes(1), false);
                    }
                }
            }
            catch (ThreadAbortException) // NOSONAR
            {
            }
        }

        public static void StartProgressionThread()
        {
            gblnIsProgressionThreadRunning = true;
            gobjProgressionThread.Start();
        }

        public static void StopProgressionThread()
        {
            gblnIsProgressionThreadRunning = false;
            gobjProgressionEvent.Set();
            // Waits up to 30 seconds for the loop to exit, then aborts the thread, which
            // ProgressionProc absorbs.
            if (!gobjProgressionThread.Join(TimeSpan.FromSeconds(30)))
            {
                gobjProgressionThread.Abort();
            }
        }

        private static void Register(ProgressionBase progression)
        {
            lock (gobjProgressionsRunningList.SyncRoot)
            {
                // Starting an instance that is already listed adds no second entry and sends no
                // signal.
                if (!gobjProgressionsRunningList.Contains(progression))
                {
                    gobjProgressionsRunningList.Add(progression);
                    gobjProgressionEvent.Set();
                }
            }
        }

        private static void Unregister(ProgressionBase progression)
        {
            lock (gobjProgressionsRunningList.SyncRoot)
            {
                if (gobjProgressionsRunningList.Contains(progression))
                {
                    gobjProgressionsRunningList.Remove(progression);
                    gobjProgressionEvent.Set();
                }
            }
        }

        public double Value
        {
            get { return mdblValue; }
        }

        /// <summary>
        /// The base returns 0 on every tick; subclasses supply the real sequence.
        /// </summary>
        protected virtual double GetNextProgression()
        {
            return 0;
        }

        protected virtual void OnValueChanged()
        {
        }

        public bool IsRunning
        {
            get { return mblnRunning; }
        }

        public virtual void Start()
        {
            Register(this);
            mblnRunning = true;
        }

        public virtual void Stop()
        {
            Unregister(this);
            mblnRunning = false;
        }
    }
}
