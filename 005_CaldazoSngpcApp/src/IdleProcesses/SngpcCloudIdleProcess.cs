/*
 * Every time its four-hour TimeoutChecker fires, syncs cloud information and, only when that sync
 * returns true, asks the UPnP service to set up the external NAT mapping.
 */
using System;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Notification;
using Caldazo.Psicotropicos.Lib.Utils.IoC;
using IoC;
using ControlsLib.Timers;
using IoC.Attributes;

namespace Caldazo.Sngpc.App.IdleProcesses
{
    public class SngpcCloudIdleProcess : IIdleProcess
    {
        [InjectAttribute]
        private ISngpcCloudService _sngpcCloudService;

        [InjectAttribute]
        private IUpnpService _upnpService;

        private readonly TimeoutChecker _timeoutChecker = new TimeoutChecker(TimeSpan.FromHours(4), true);

        public SngpcCloudIdleProcess()
        {
            IoC.I.Solve(this);
        }

        public void DoProcess()
        {
            if (_timeoutChecker.CheckAndReset())
            {
                if(_sngpcCloudService.SyncCloudInfo())
                {
                    _upnpService.SetupExternalNat();
                }
            }
        }

        public bool CanAbort {
            get { return true; }
        }
    }
}
