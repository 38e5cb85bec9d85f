/*
 * Talks to the background service over WCF. Each call builds a fresh client from the IPC library's
 * binding and address, so no connection is kept between calls. It can check that the service
 * answers, ask it to reload its settings, close a client, or start the service through the
 * external-apps launcher.
 */
using System;
using System.Diagnostics;
using System.ServiceModel;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Sngpc.Backup.Config.Domain.Services.Interfaces;

namespace Sngpc.Backup.Config.Domain.Services.Impl
{
  using Sngpc.Backup.Config.IPC;
  using Sngpc.Service.Lib.IPC;
  using ISngpcService = Sngpc.Backup.Config.Domain.Services.Interfaces.ISngpcService;

  [DependencyForSetup(typeof(ISngpcService))]
  internal class SngpcService : ISngpcService
  {
    [Inject]
    private IExternalAppsService _externalAppsService;

    public SngpcService()
    {
      I.Solve(this);
    }

    public bool IsConnected()
    {
      try
      {
        // Any exception, and any reply other than "Pong!", counts as not connected.
        bool connected = CreateSngpcServiceClient().Ping() == "Pong!";
        if (connected)
        {
          return true;
        }
      }
      catch (Exception e)
      {
        Trace.WriteLine(e);
      }

      return false;
    }

    public void RefreshConfig()
    {
      CreateSngpcServiceClient().RefreshConfig();
    }

    public void RunService()
    {
      // A false WaitResult becomes an InvalidOperationException.
      if (!_externalAppsService.StartSngpcServiceRunnerApp().WaitResult())
      {
        throw new InvalidOperationException("Ocorreu um erro ao tentar executar o serviço sngpc.");
      }
    }

    public void Terminate()
    {
      try
      {
        // This closes a newly created client, not one used by an earlier call; close errors are
        // only traced.
        CreateSngpcServiceClient().Close();
      }
      catch (Exception e)
      {
        Trace.WriteLine(e);
      }
    }

    private static SngpcServiceClient CreateSngpcServiceClient()
    {
      // Binding and address come from the IPC library, so they match the ones the service
      // listens on.
      return new SngpcServiceClient(Addresses.CreateBinding(), new EndpointAddress(Addresses.SngpcServiceHost));
    }
  }
}
