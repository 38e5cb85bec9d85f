/*
 * Routes the main window's four user actions to the services that carry them out. The constructor
 * fills the injected backup, navigation and UI services through I.Solve, checks the view, then
 * subscribes to the view's events. Three events only open dialogs through the navigation service.
 * Restoring the default backup is handled here: it asks for confirmation, runs the restore behind
 * the wait dialog, reports the outcome, and sets Close on the event arguments for the raiser to
 * read.
 */
using System;
using System.Windows.Forms;
using Sngpc.Backup.Config.Domain.Mvc.Controllers.Interfaces;
using Sngpc.Backup.Config.Domain.Mvc.Views.Interfaces;
using Sngpc.Backup.Config.Domain.Services.Interfaces;
using Sngpc.Backup.Config.Ui.Dialogs;
using IoC.Attributes;
using IoC;

namespace Sngpc.Backup.Config.Domain.Mvc.Controllers.Impl
{
  public class MainController : IMainController
  {
    private readonly IMainView _mainView;

    [Inject]
    private IBackupService _backupService;
    [Inject]
    private INavigationService _navigationService;
    [Inject]
    private IUiService _uiService;
    
    public MainController(IMainView mainView)
    {
      // Fills the [Inject] fields first so the handlers subscribed below find the services set.
      I.Solve(this);

      if (mainView == null)
      {
        throw new ArgumentNullException("mainView");
      }

      _mainView = mainView;

      InitializeEvents();
    }

    private void InitializeEvents()
    {
      _mainView.OnBackupNow += MainView_OnBackupNow;
      _mainView.OnAutoBackupConfig += MainView_OnAutoBackupConfig;
      _mainView.OnRestoreBackup += MainView_OnRestoreBackup;
      _mainView.OnRestoreDefaultBackup += MainView_OnRestoreDefaultBackup;
    }

    private void MainView_OnAutoBackupConfig(object sender, EventArgs eventArgs)
    {
      _navigationService.ShowAutoBackupConfigDialog();
    }

    private void MainView_OnBackupNow(object sender, EventArgs eventArgs)
    {
      _navigationService.ShowBackupNowDialog();
    }

    private void MainView_OnRestoreBackup(object sender, EventArgs eventArgs)
    {
      _navigationService.ShowRestoreBackupDialog();
    }

    private void MainView_OnRestoreDefaultBackup(object sender, RestoreEventArgs restoreEventArgs)
    {
      // Answering No returns before anything runs, and Close stays false.
      if (MessageBox.Show("Deseja restaurar o backup '" + restoreEventArgs.DefaultFilename + "'?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
      {
        return;
      }

      // The lambda runs on a thread-pool thread inside WaitAction, so an error is stored in this
      // local and reported on this thread once the wait dialog has closed.
      Exception exception = null;
      var backupFilename = restoreEventArgs.DefaultFilename;

      _uiService.WaitAction(() =>
      {
        try
        {
          _backupService.RestoreBackup(backupFilename);
        }
        catch (Exception e)
        {
          exception = e;
        }
      }, "Restaurando backup.\r\nPor favor, aguarde.");

      if (exception == null)
      {
        MessageBox.Show("O backup será restaurado a próxima vez que o SNGPC for reiniciado.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      else
      {
        MessageBox.Show("Erro: " + exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      // This is set whether the restore succeeded or failed; only a No answer leaves it false.
      restoreEventArgs.Close = true;
    }
  }
}
