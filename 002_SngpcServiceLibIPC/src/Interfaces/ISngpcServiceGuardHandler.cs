/*
 * WCF contract through which a client suspends or resumes the guard and pings its host.
 */
using System.ServiceModel;

namespace Sngpc.Service.Lib.IPC.Interfaces
{
    [ServiceContract]
    public interface ISngpcServiceGuardHandler
    {
        [OperationContract]
        bool ResumeGuard();
        [OperationContract]
        bool SuspendGuard();
        [OperationContract]
        string Ping();
    }
}
