/*
 * Events the main window raises for its four actions; the default-restore event carries a filename
 * in and a Close flag back.
 */
using System;
using Sngpc.Backup.Config.Ui.Dialogs;

namespace Sngpc.Backup.Config.Domain.Mvc.Views.Interfaces
{
  public interface IMainView
  {
    event EventHandler OnBackupNow;
    event EventHandler OnAutoBackupConfig;
    event EventHandler OnRestoreBackup;
    event EventHandler<RestoreEventArgs> OnRestoreDefaultBackup;
  }
}
