namespace Sngpc.Backup.Config.Domain.Mvc.Controllers.Interfaces
{
  /// <summary>
  /// Controller of the automatic backup dialog.
  /// </summary>
  public interface IAutoBackupConfigController
  {
  }
}
