/*
 * WCF contract through which a client pings the service host or triggers RefreshConfig, which
 * returns nothing.
 */
using System.ServiceModel;

namespace Sngpc.Service.Lib.IPC.Interfaces
{
    [ServiceContract]
    public interface ISngpcServiceHandler
    {
        [OperationContract]
        string Ping();
        [OperationContract]
        void RefreshConfig();
    }
}
