using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Sngpc.Service.Lib.IPC
{
    /// <summary>
    /// TCP endpoints on the loopback address, reachable only from this machine; host and clients
    /// must use identical strings and the binding from CreateBinding.
    /// </summary>
    public class Addresses
    {
        public const string SngpcServiceHost = @"net.tcp://127.0.0.1:48731/sngpc/service";
        public const string SngpcServiceGuardHost = @"net.tcp://127.0.0.1:48731/sngpc/service/guard";

        /// <summary>
        /// The binding both sides use (WCF named pipes fail on the client side under Mono).
        /// </summary>
        public static Binding CreateBinding()
        {
            return new NetTcpBinding(SecurityMode.None);
        }
    }
}
