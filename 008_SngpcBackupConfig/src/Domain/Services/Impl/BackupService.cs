/*
 * Saves and restores backups through the shared backup-copy provider and is registered as the
 * IBackupService implementation.
 */
using System;
using Caldazo.Sngpc.App.Backup;
using Caldazo.Sngpc.App.IdleProcesses;
using Sngpc.Backup.Config.Domain.Services.Interfaces;

namespace Sngpc.Backup.Config.Domain.Services.Impl
{
  [IoC.Attributes.DependencyForSetup(typeof (IBackupService))]
  internal class BackupService : IBackupService
  {
    public void RestoreBackup(string backupFilename)
    {
      // A false result from the provider becomes an InvalidOperationException that names the file.
      if (!SimpleBackupCopyProvider.Instance.Restore(backupFilename))
      {
        throw new InvalidOperationException("Erro ao tentar restaurar o arquivo de backup '" + backupFilename + "'.");
      }
    }

    public void SaveBackup(string backupFilename)
    {
      // The target file is passed to the copy provider as a filename='...' option string.
      BackupIdleProcess.Instance.DoBackupNow(SimpleBackupCopyProvider.PROVIDER_NAME, "filename='" + backupFilename + "'");
    }
  }
}
