/*
 * Default command-line operation. It opens a local WCF endpoint so other processes can ping the
 * service or ask it to reload its settings. Unless told otherwise, it also listens on a named
 * mutex signal for stop requests. It then blocks while the scheduler runs, so Execute returns only
 * after the daemon's RunAndWait returns.
 */
using System;
using System.ServiceModel;
using Caldazo.CommandLine.Lib.Attributes;
using Caldazo.CommandLine.Lib.Operations;
using IoC;
using IoC.Attributes;
using Sngpc.Service.Cl.Domain.Services.Interfaces;
using Sngpc.Service.Lib.Guard;
using Sngpc.Service.Lib.IPC;
using Sngpc.Service.Lib.IPC.Interfaces;

namespace Sngpc.Service.Cl.Operations
{
    [OperationAttribute("default", "Executa serviço SNGPC", IsDefault = true)]
    public class DefaultOperation : IOperation
    {
        [Inject]
        private IDaemonService _daemonService;
        private ServiceHost _host;
        private MutexSignalClient _signal;

        public DefaultOperation()
        {
            I.Solve(this);
        }

        /// <summary>
        /// When set, no mutex signal client is created and neither stop handler is attached.
        /// </summary>
        [Option("-is", "--ignore-service")]
        public bool IgnoreService { get; set; }

        public void Execute()
        {
            // The IPC host and the signal handlers are set up before RunAndWait, because that call
            // blocks this thread.
            InitializeIpc();
            InitializeSignalCallbacks();

            _daemonService.RunAndWait();
        }

        private void InitializeIpc()
        {
            // The loopback address only accepts connections from the same machine, and security is
            // off, so any local process can call the handler.
            var binding = Addresses.CreateBinding();
            _host = new ServiceHost(typeof(SngpcServiceHandler));
            _host.AddServiceEndpoint(typeof(ISngpcServiceHandler), binding,
                                    Addresses.SngpcServiceHost);
            _host.Open();
        }

        private void InitializeSignalCallbacks()
        {
            if (!IgnoreService)
            {
                _signal = new MutexSignalClient("_sngpcsvc_bb22d5da-f132-4c1f-8a42-7d284bc95ced");
                _signal.OnError += Signal_OnError;
                _signal.OnStop += Signal_OnStop;
            }
        }

        /// <summary>
        /// An error on the signal channel is handled as a stop request: the daemon is stopped, then
        /// the message is logged.
        /// </summary>
        private void Signal_OnError(object sender, ErrorArgs e)
        {
            Signal_OnStop(sender, EventArgs.Empty);
            System.Diagnostics.Trace.WriteLine("Erro: " + e.ErrorMessage);
        }

        private void Signal_OnStop(object sender, EventArgs e)
        {
            _daemonService.Stop();
        }
    }
}
