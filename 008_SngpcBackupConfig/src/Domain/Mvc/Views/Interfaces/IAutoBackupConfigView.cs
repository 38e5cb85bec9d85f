namespace Sngpc.Backup.Config.Domain.Mvc.Views.Interfaces
{
  /// <summary>
  /// The automatic backup dialog, as its controller sees it.
  /// </summary>
  public interface IAutoBackupConfigView
  {
  }
}
