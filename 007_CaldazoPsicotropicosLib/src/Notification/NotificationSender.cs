/*
 * Runs a single background thread that sends queued notifications one at a time and, whenever the
 * queue is empty, runs registered idle processes in round-robin order. Producers call
 * EnqueueNotification or RegisterIdleProcess, and each call signals a shared event that wakes the
 * worker early. Start must be called once before anything is processed. Dispose stops the loop and
 * forcibly aborts the worker if it does not finish in time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Exceptionless;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.Notification
{
    public class NotificationSender : IDisposable
    {
        /// <summary>
        /// Process-wide singleton; the constructor is private, so Instance is the only way to reach
        /// it.
        /// </summary>
        private static readonly NotificationSender MobjInstance = new NotificationSender();
        private readonly ArrayList _idleProcList = ArrayList.Synchronized(new ArrayList());
        private readonly Queue _notifQueue = Queue.Synchronized(new Queue());
        /// <summary>
        /// Set by producers and cleared by the worker when the queue is empty, so the worker's
        /// timed wait can end before its timeout.
        /// </summary>
        private readonly ManualResetEvent _notifEv = new ManualResetEvent(false);
        private readonly Dictionary<string, IIdleProcess> _mobjIdleProcMap = new Dictionary<string, IIdleProcess>();

        /// <summary>
        /// Starts at 0, so the worker's wait returns at once. It becomes 1 only after the idle
        /// round-robin first wraps around.
        /// </summary>
        private int _latencySeconds;
        private int _procIndex;
        private bool _isStopped = true;
        private readonly Thread _notifProcThread;

        public static NotificationSender Instance
        {
            get { return MobjInstance; }
        }

        #region Evento de exceção ao enviar a notificaçao

        public event ExceptionHandler ExceptionOnSend;

        #endregion

        #region Evento de envio da notificação

        public event NotificationHandler Sended;

        #endregion

        #region Evento de validação da autenticidade do certificado SSL

        /// <summary>
        /// Accepts a certificate only when the SSL policy check reported no errors at all.
        /// </summary>
        public bool OnValidationCallback(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors errors)
        {
            return errors == SslPolicyErrors.None;
        }

        #endregion

        private NotificationSender()
        {
            _notifProcThread = new Thread(NotificationProc) {Name = "NotificationProc"};
        }

        ~NotificationSender()
        {
            Dispose(false);
        }

        public string[] IdleProcNames
        {
            get
            {
                var names = new string[_mobjIdleProcMap.Keys.Count];
                _mobjIdleProcMap.Keys.CopyTo(names, 0);
                return names;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name that was never registered.
        /// </summary>
        public IIdleProcess GetIdleProcesss(string idleProcName)
        {
            return _mobjIdleProcMap[idleProcName];
        }

        /// <summary>
        /// Starting the same thread a second time throws ThreadStateException, so this may run only
        /// once.
        /// </summary>
        public void Start()
        {
            _isStopped = false;
            _notifProcThread.Start();
        }

        private void NotificationProc()
        {
            while (!_isStopped)
            {
                // Clearing the event before the count is checked again means an enqueue that
                // arrives in between sets it back, so that item is not waited past.
                if (_notifQueue.Count == 0)
                    _notifEv.Reset();

                if (_notifQueue.Count > 0)
                {
                    // Each pass of the loop sends at most one notification, then waits.
                    var notification = (INotification)_notifQueue.Dequeue();

                    try
                    {
                        notification.Send();

                        if (Sended != null)
                            Sended(new NotificationArgs(notification));
                    }
                    catch (Exception err)
                    {
                        // A failed send raises ExceptionOnSend with the exception and the loop
                        // keeps going; Sended is raised only on success.
                        if (ExceptionOnSend != null)
                            ExceptionOnSend(new NotificationArgs(notification), err);
                    }
                }
                else
                {
                    if (_idleProcList.Count > 0)
                    {
                        var index = _procIndex;

                        // Wraps the round-robin back to the start. With two processes, indices 0
                        // and 1 run, then index 2 becomes 0 and the latency becomes one second.
                        if (index >= _idleProcList.Count)
                        {
                            index = 0;
                            _latencySeconds = 1; // Segurança!
                        }

                        var proc = (IIdleProcess)_idleProcList[index];

                        try
                        {
                            proc.DoProcess();
                        }
                        catch (Exception err)
                        {
                            // Idle-process failures are reported to Exceptionless, tagged
                            // "IdleProcess", and do not stop the loop.
                            err.ToExceptionless().AddTags("IdleProcess").Submit();
                        }

                        _procIndex = index + 1;
                    }
                }

                _notifEv.WaitOne(TimeSpan.FromSeconds(_latencySeconds), false);
            }
        }

        #region Processamentos no estilo IDLE

        public void RegisterIdleProcess(string idleProcName, IIdleProcess idleProc)
        {
            lock (_idleProcList.SyncRoot)
            {
                // Duplicates are matched by instance, so the same instance under a new name is
                // ignored. A new instance under an existing name replaces the map entry, but both
                // instances stay in the rotation.
                if (!_idleProcList.Contains(idleProc))
                {
                    _mobjIdleProcMap[idleProcName] = idleProc;
                    _idleProcList.Add(idleProc);
                    _notifEv.Set();
                }
            }
        }

        #endregion

        #region Enfileiramento da notificação para envio

        public void EnqueueNotification(INotification notification)
        {
            lock (_notifQueue.SyncRoot)
            {
                _notifQueue.Enqueue(notification);
                _notifEv.Set();
            }
        }

        #endregion

        protected void Dispose(bool disposing)
        {
            if (!_isStopped)
            {
                _isStopped = true;
                _notifEv.Set();
                // Waits in three-second slices. Each time a wait times out, it takes the database
                // lock before aborting the worker.
                while (!_notifProcThread.Join(TimeSpan.FromSeconds(3)))
                {
                    Console.WriteLine("Tempo para a finalização de processos de fundo excedido!");

                    lock (DatabaseLock.SYNC_ROOT)
                    {
                        Console.WriteLine("Abortando thread de processos de fundo!");

                        _notifProcThread.Abort();
                    }
                }

                _notifProcThread.Join();
            }
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
