/*
 * Starts the main window on the shared database and checks its menu bar and its warning about
 * products registered twice. It also checks how Backup > Restore answers a chosen file: a file
 * that is not a backup is refused with an error, and a real one is queued in
 * SimpleBackupCopyProvider for the next start instead of being restored now.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Sngpc.App.Backup;
using Xunit;

namespace SngpcApp.Tests
{
    [Collection(AppCollection.Name)]
    public class MainWindowTests
    {
        private readonly AppDatabase _database;

        public MainWindowTests(AppDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void MainWindow_OpensWithItsMenu_AndWarnsOfProductsRegisteredTwice()
        {
            using (var app = MainWindowSession.Start(_database, () =>
            {
                // Both rows share REGISTER_MS 1001 under different names, which the start reports
                // as a duplicity.
                DataObjectRow.ExecuteNonQuery("INSERT INTO PRODUCT (NAME, REGISTER_MS, PRODUCT_ACTIVE) VALUES (?, ?, 1)", "DIAZEPAM 10MG", "1001");
                DataObjectRow.ExecuteNonQuery("INSERT INTO PRODUCT (NAME, REGISTER_MS, PRODUCT_ACTIVE) VALUES (?, ?, 1)", "DIAZEPAM 10 MG CX", "1001");
            }))
            {
                var menus = app.Ui(() => app.Main.MainMenuStrip.Items.Cast<ToolStripItem>().Select(x => x.Name).ToArray());
                Assert.Contains("mnuFile", menus);
                Assert.Contains("mnuOperations", menus);

                var warning = app.WaitForMessage("duplicidade");
                // The returned warning contains the second product's name.
                Assert.Contains("DIAZEPAM 10 MG CX", warning);
            }
        }

        [Fact]
        public void RestoringABackup_IsLeftForTheNextStart()
        {
            var backup = Path.Combine(_database.Dir, "restaurar.ibk");
            using (var app = MainWindowSession.Start(_database))
            {
                try
                {
                    // A file that isn't a backup: its error is told and nothing is queued.
                    var notes = Path.Combine(_database.Dir, "notas.ibk");
                    // Has the .ibk extension but plain text content, so the restore must reject it
                    // by its content.
                    File.WriteAllText(notes, "notas");
                    app.Click("mnuBackupRestore");
                    app.ChooseFile(notes);
                    app.WaitForMessage("Erro: ");
                    Assert.False(SimpleBackupCopyProvider.Instance.NeedsInitialRestore);

                    // A real backup of the database file, made by the provider itself at the path
                    // chosen next.
                    SimpleBackupCopyProvider.Instance.DoBackupProcess(new[] { _database.File }, backup);
                    app.Click("mnuBackupRestore");
                    app.ChooseFile(backup);
                    app.WaitForMessage("O backup será restaurado a próxima vez que o SNGPC for reiniciado.");

                    Assert.True(SimpleBackupCopyProvider.Instance.NeedsInitialRestore);
                    // The queued file is exactly the path chosen.
                    Assert.Equal(backup, SimpleBackupCopyProvider.Instance.Properties.FileToRestore);
                }
                finally
                {
                    // Otherwise the next start of the program restores it.
                    SimpleBackupCopyProvider.Instance.Properties.RestoreOnNextExecution = false;
                }
            }
        }
    }
}
