// Stand-in for the router's port mapping over UPnP that the cloud access sets up: no router is
// looked for or found here, so nothing is mapped. (It sits in 005 because the library stand-ins of
// stubs/Lib can't see 007's interface.)
using System.Diagnostics;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using IoC.Attributes;

namespace Caldazo.Sngpc.App.Domain.Implementation.Services
{
    [DependencyForSetup(typeof(IUpnpService), "caldazo.sngpc.release")]
    public class UpnpService : IUpnpService
    {
        public void SetupExternalNat()
        {
            Trace.WriteLine("[UPNP] Nenhum roteador UPnP encontrado; nenhuma porta mapeada.");
        }
    }
}
