/*
 * Asks the injected SNGPC monitor service to synchronize its hash during idle time, at most as
 * often as a two-hour TimeoutChecker allows. DoProcess consults the checker first and the
 * MainConfig HasMonitorSync flag only after that, so the checker is consulted on every pass, even
 * while sync is switched off.
 */
using System;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Notification;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Psicotropicos.Lib.Utils;
using IoC;
using IoC.Attributes;
using ControlsLib.Timers;

namespace Caldazo.Sngpc.App.IdleProcesses
{
    public class SngpcMonitorIdleProcess : IIdleProcess
    {
        private static readonly TimeSpan _TIMEOUT_INTERVAL = TimeSpan.FromHours(2);
        private readonly TimeoutChecker _timeoutChecker;

        [Inject]
        private ISngpcMonitorService _sngpcMonitorService = null;
        
        public SngpcMonitorIdleProcess()
        {
            // Must run before DoProcess, which calls the Inject-marked service field that starts
            // out null.
            I.Solve(this);
            this._timeoutChecker = new TimeoutChecker(_TIMEOUT_INTERVAL, true);
        }

        #region IIdleProcess Members

        public void DoProcess()
        {
            if (this._timeoutChecker.CheckAndReset())
            {
                if (SingletonPattern<MainConfig>.Instance.HasMonitorSync)
                {
                    this._sngpcMonitorService.SyncHash();
                }
            }
        }

        public bool CanAbort
        {
            get { return true; }
        }

        #endregion IIdleProcess Members
    }
}
