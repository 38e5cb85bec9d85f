/*
 * WCF client for the service's handler contract. Ping and RefreshConfig forward straight to the
 * channel, and the endpoint comes entirely from the constructor arguments.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Sngpc.Backup.Config.IPC
{
  using Sngpc.Service.Lib.IPC.Interfaces;

  public class SngpcServiceClient : ClientBase<ISngpcServiceHandler>, ISngpcServiceHandler
  {
    public SngpcServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
    {
    }

    public string Ping()
    {
      return Channel.Ping();
    }

    public void RefreshConfig()
    {
      Channel.RefreshConfig();
    }
  }
}
