/*
 * WCF handler for the local IPC endpoint: Ping returns a fixed reply for liveness checks, and
 * RefreshConfig makes the daemon rebuild its job schedule.
 */
using System.ServiceModel;
using Sngpc.Service.Cl.Domain.Services.Interfaces;
using Sngpc.Service.Lib.IPC.Interfaces;
using IoC;
using IoC.Attributes;

namespace Sngpc.Service.Cl.Operations
{
    [ServiceBehavior]
    class SngpcServiceHandler : ISngpcServiceHandler
    {
        [Inject]
        private IDaemonService _daemonService;

        public SngpcServiceHandler()
        {
            I.Solve(this);
        }
        
        public string Ping()
        {
            return "Pong!";
        }

        public void RefreshConfig()
        {
            _daemonService.RefreshConfig();
        }
    }
}
