/*
 * Holds the named system mutex "atom_" plus the key so that a second instance with the same key is
 * refused. The constructor takes the mutex or throws OneProgramInstanceException, and Dispose
 * releases it, which must happen on the thread that built the object.
 */
using System;
using System.Threading;

namespace Caldazo.Sngpc.App
{
    public class OneProgramInstance : IDisposable
    {
        private readonly Mutex _mutex;
        private readonly string _key;
        private bool _usingMutex;

        public OneProgramInstance(string key)
        {
            if(key == null) throw new ArgumentNullException("key");
            _key = key;
            string myMutex = "atom_" + key;
            bool b;
            _mutex = new Mutex(true, myMutex, out b);
            AcquireAtom();
        }

        public string Key { get { return _key; } }

        public void Dispose()
        {
            DeactivateAtom();
        }

        private void AcquireAtom()
        {
            // Waits at most 10 milliseconds; when another process holds the same named mutex, the
            // wait fails and the constructor throws.
            if(!_mutex.WaitOne(10, false))
                throw new OneProgramInstanceException();
            _usingMutex = true;
        }

        private void DeactivateAtom()
        {
            // Releases only after AcquireAtom succeeded, so a second Dispose does nothing.
            if(!_usingMutex) return;
            try
            {
                _mutex.ReleaseMutex();
            }
            finally
            {
                _usingMutex = false;
            }
        }
    }
}
