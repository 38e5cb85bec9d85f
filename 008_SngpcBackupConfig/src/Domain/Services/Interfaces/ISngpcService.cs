/*
 * Checking, refreshing, closing and starting the link to the background service.
 */
namespace Sngpc.Backup.Config.Domain.Services.Interfaces
{
  public interface ISngpcService
  {
    bool IsConnected();

    void RefreshConfig();

    void Terminate();

    void RunService();
  }
}
