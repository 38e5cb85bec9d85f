/*
 * Opens the dialogs behind the main window's actions. The settings dialog and the open and save
 * file dialogs are created once in the constructor and reused on every call, so a file dialog
 * keeps its last chosen file name. Saving and restoring both run through the UI service's wait
 * dialog. A restore error is captured and shown in a message box, while a save error is rethrown
 * by WaitAction to the caller.
 */
using System;
using System.Windows.Forms;
using IoC;
using IoC.Attributes;
using Sngpc.Backup.Config.Domain.Services.Interfaces;
using Sngpc.Backup.Config.Ui.Dialogs;

namespace Sngpc.Backup.Config.Domain.Services.Impl
{
  [DependencyForSetup(typeof(INavigationService))]
  internal class NavigationService : INavigationService
  {
    private const string IbkExtension = "*.ibk";
    private const string IbkFilter = "Caldazo Backup (*.ibk)|*.ibk|Todos os Arquivos (*.*)|*.*";
    private readonly AutoBackupConfigDialog _autoBackupConfigDialog;
    private readonly OpenFileDialog _openFileDialog;
    private readonly SaveFileDialog _saveFileDialog;

    [Inject]
    private IBackupService _backupService;
    [Inject]
    private IUiService _uiService;

    public NavigationService()
    {
      // Fills the injected services before the dialogs are built.
      I.Solve(this);

      _autoBackupConfigDialog = new AutoBackupConfigDialog();

      _openFileDialog = new OpenFileDialog
      {
        DefaultExt = IbkExtension,
        Filter = IbkFilter,
        Title = "Restaurar Backup..."
      };

      _saveFileDialog = new SaveFileDialog
      {
        DefaultExt = IbkExtension,
        Filter = IbkFilter,
        Title = "Salvar Backup..."
      };
    }

    public void ShowAutoBackupConfigDialog()
    {
      _autoBackupConfigDialog.ShowDialog();
    }

    public void ShowBackupNowDialog()
    {
      // Cancelling the dialog does nothing.
      if (_saveFileDialog.ShowDialog() == DialogResult.OK)
      {
        var backupFilename = _saveFileDialog.FileName;

        _uiService.WaitAction(() => { _backupService.SaveBackup(backupFilename); }, "Salvando backup.\r\nPor favor, aguarde...");
      }
    }

    public void ShowRestoreBackupDialog()
    {
      if (_openFileDialog.ShowDialog() == DialogResult.OK)
      {
        // The restore runs on a worker thread, so its error is captured here and shown after the
        // wait dialog closes.
        Exception exception = null;
        var backupFilename = _openFileDialog.FileName;
        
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
      }
    }
  }
}
