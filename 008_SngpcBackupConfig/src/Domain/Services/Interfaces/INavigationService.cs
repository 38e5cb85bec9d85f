/*
 * Opening the settings, backup-now and restore dialogs.
 */
namespace Sngpc.Backup.Config.Domain.Services.Interfaces
{
  internal interface INavigationService
  {
    void ShowAutoBackupConfigDialog();
    void ShowBackupNowDialog();
    void ShowRestoreBackupDialog();
  }
}
