/*
 * Saving a backup to a file and restoring one from a file.
 */
namespace Sngpc.Backup.Config.Domain.Services.Interfaces
{
  internal interface IBackupService
  {
    void RestoreBackup(string backupFilename);
    void SaveBackup(string backupFilename);
  }
}
