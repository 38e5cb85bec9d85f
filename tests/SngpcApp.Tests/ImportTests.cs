/*
 * Checks the import of the sales system's movement files. Register inserts the product the lines
 * name, then drops the lines as a single .ibk file in the import folder. The main window then
 * finds the file on its own, and the tests wait for the confirmation dialog or for the error
 * recorded in SYSTEM_MESSAGE. They answer the dialog by posting clicks to its buttons, and then
 * check the stock, the documents written and the tickets left with TICKET_STATUS 0, which
 * PendingTickets counts as pending.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Psicotropicos.Lib.RegistryData;
using Caldazo.Sngpc.App.Dialogs.Import;
using Xunit;

namespace SngpcApp.Tests
{
    /// <summary>
    /// The sales system's files (.ibk) dropped in the import folder: the main window's idle process
    /// collects them and shows the confirmation dialog; OK writes each movement as its operation.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class ImportTests
    {
        /// <summary>
        /// All dates are computed from today, so the lines stay in the recent past whenever the
        /// test runs.
        /// </summary>
        private static readonly string PurchaseDate = DateTime.Today.AddDays(-3).ToString("dd/MM/yyyy");

        /// <summary>
        /// The [20], the batch [L77] and the [4567] of this line are the values that the stock,
        /// batch and ticket number checks below come back to.
        /// </summary>
        private static readonly string PurchaseLine = "[0][0][0][" + PurchaseDate + "][1000100010001][CLONAZEPAM 2MG][LABORATORIO][0][20][L77]" +
                                                      "[" + PurchaseDate + "][1][1][4567][DISTRIBUIDORA SUL][11222333000181][98765432000110]";

        /// <summary>
        /// It names the same product and batch as PurchaseLine with [3], so the two lines together
        /// leave 20 − 3 = 17 in batch L77.
        /// </summary>
        private static readonly string SaleLine = "[0][0][1][" + DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy") + "][1000100010001][CLONAZEPAM 2MG][LABORATORIO][0][3][L77]" +
                                                  "[2][778899][" + DateTime.Today.AddDays(-2).ToString("dd/MM/yyyy") + "][3][JOSE PRESCRITOR][45678][CRM][SP][0]" +
                                                  "[MARIA DA SILVA][12345678][2][SSP][SP][RUA DAS FLORES, 10]";

        private readonly AppDatabase _database;

        public ImportTests(AppDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void PurchaseAndSaleFile_IsImportedAfterConfirmation_AndTheStockFollows()
        {
            string file = null;
            // The file path is captured from inside the setup step so the test can check
            // afterwards whether the import consumed the file.
            using (var app = MainWindowSession.Start(_database, () => file = Register(PurchaseLine, SaleLine)))
            {
                var dialog = app.WaitFor<DlgImportConfirmation>();
                // The purchase line and the sale line show up as two groups in the dialog.
                Assert.Equal(2, app.Ui(() => ((ListView)dialog.Controls["lstGroups"]).Items.Count));

                // The OK click is posted with BeginInvoke inside app.Ui, so the import work runs
                // later on the UI thread and app.Ui returns at once.
                app.Ui(() => dialog.BeginInvoke(new Action(((Button)dialog.Controls["btnOk"]).PerformClick)));
                WaitUntil(() => app.Ui(() => dialog.IsDisposed || !dialog.Visible));

                // A successful import removes the file from the folder.
                Assert.False(File.Exists(file));
                Assert.Equal(17m, DataObjectRow.ExecuteScalar(
                    "SELECT MG.PROD_LENGTH FROM MANUFACTURE_GROUP MG INNER JOIN PRODUCT P ON P.ID = MG.PRODUCT_ID WHERE P.NAME = ? AND MG.NUMBER = ?",
                    "CLONAZEPAM 2MG", "L77").To<decimal>());
                Assert.Equal(4567, DataObjectRow.ExecuteScalar(
                    "SELECT TS.NUMBER FROM PURCHASE P INNER JOIN TICKET_SALE TS ON TS.ID = P.TICKET_SALE_ID").To<int>());
                Assert.Equal("778899", DataObjectRow.ExecuteScalar("SELECT NUMBER FROM PRESCRIPTION").ToString());
                Assert.Equal("DISTRIBUIDORA SUL", DataObjectRow.ExecuteScalar(
                    "SELECT C.NAME FROM TICKET_SALE TS INNER JOIN SUPPLIER S ON S.COMPANY_ID = TS.ORIGIN_COMPANY_ID INNER JOIN COMPANY C ON C.ID = S.COMPANY_ID").ToString());
                Assert.Equal("JOSE PRESCRITOR", DataObjectRow.ExecuteScalar(
                    "SELECT D.NAME FROM PRESCRIPTION P INNER JOIN DOCTOR D ON D.ID = P.DOCTOR_ID").ToString());
                // Confirmed with OK, no ticket is left pending.
                Assert.Equal(0, PendingTickets());
            }
        }

        [Fact]
        public void FileWithABadLine_ImportsNothing_AndTheLineIsReported()
        {
            string file = null;
            // The second line carries an impossible date and only one more field, so it cannot be
            // read.
            using (var app = MainWindowSession.Start(_database, () => file = Register(PurchaseLine, "[0][0][1][31/02/2015][XX]")))
            {
                string message = null;
                // MESSAGE_TEXT may come back as a byte array, which is decoded as UTF-8, or as any
                // other value, which is turned into a string. The assignment inside the condition
                // keeps the first message about the failed line for the assertions below.
                WaitUntil(() => (message = DataObjectRow.DataSource("SELECT MESSAGE_TEXT FROM SYSTEM_MESSAGE").Tables[0].Rows.Cast<System.Data.DataRow>()
                    .Select(x => x[0] as byte[] != null ? System.Text.Encoding.UTF8.GetString((byte[])x[0]) : x[0].ToString()).FirstOrDefault(x => x.Contains("importar uma linha"))) != null);

                Assert.Contains("[0][0][1][31/02/2015][XX]", message);
                // Nothing is imported, no ticket is stored and no dialog is opened, and the file
                // stays in the folder, so the test deletes it itself once the session has ended.
                Assert.True(File.Exists(file));
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM IMPORT_MOVIMENTATION_TICKET").To<int>());
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM PURCHASE").To<int>());
                Assert.Empty(app.Ui(() => Application.OpenForms.OfType<DlgImportConfirmation>().ToList()));
            }
            File.Delete(file);
        }

        [Fact]
        public void CancelledConfirmation_LeavesTheImportPending()
        {
            using (var app = MainWindowSession.Start(_database, () => Register(PurchaseLine)))
            {
                var dialog = app.WaitFor<DlgImportConfirmation>();
                app.Ui(() => dialog.BeginInvoke(new Action(((Button)dialog.Controls["btnCancel"]).PerformClick)));
                WaitUntil(() => app.Ui(() => dialog.IsDisposed || !dialog.Visible));

                Assert.Equal(1, PendingTickets());
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM PURCHASE").To<int>());

                // Pending, the import is offered again at the next idle pass: it is set aside so the
                // session ends without the dialog open.
                DataObjectRow.ExecuteNonQuery("UPDATE IMPORT_MOVIMENTATION_TICKET SET TICKET_STATUS = 1");
            }
        }

        [Fact]
        public void GroupThatFails_TheGroupWrittenBeforeIt_IsNotWrittenAgain()
        {
            // It copies PurchaseLine with a product that Register never inserts, and with the
            // number 4568, so it forms a second group that fails on every attempt while the 4567
            // group succeeds.
            var unknownProduct = PurchaseLine.Replace("[1000100010001][CLONAZEPAM 2MG]", "[1000100010002][PRODUTO DESCONHECIDO]").Replace("[4567]", "[4568]");
            using (var app = MainWindowSession.Start(_database, () => Register(PurchaseLine, unknownProduct)))
            {
                var dialog = app.WaitFor<DlgImportConfirmation>();
                // OK is pressed twice. The messages are cleared before each press so that each
                // wait only sees the failure reported by that press.
                for (var i = 0; i < 2; i++)
                {
                    lock (app.Messages)
                        app.Messages.Clear();
                    app.Ui(() => dialog.BeginInvoke(new Action(((Button)dialog.Controls["btnOk"]).PerformClick)));
                    app.WaitForMessage("Nota Fiscal 4568");
                }

                // After two presses there is still exactly one purchase for 4567, and L77 holds 20
                // rather than 40, so the second press did not write the first group again.
                Assert.Equal(1, DataObjectRow.ExecuteScalar(
                    "SELECT COUNT(*) FROM PURCHASE P INNER JOIN TICKET_SALE TS ON TS.ID = P.TICKET_SALE_ID WHERE TS.NUMBER = ?", 4567).To<int>());
                Assert.Equal(20m, DataObjectRow.ExecuteScalar("SELECT PROD_LENGTH FROM MANUFACTURE_GROUP WHERE NUMBER = ?", "L77").To<decimal>());

                app.Ui(() => dialog.BeginInvoke(new Action(((Button)dialog.Controls["btnCancel"]).PerformClick)));
                WaitUntil(() => app.Ui(() => dialog.IsDisposed || !dialog.Visible));
                Assert.Equal(1, PendingTickets());

                // Only the failed group is offered again: it is set aside so the session ends without the dialog open.
                DataObjectRow.ExecuteNonQuery("UPDATE IMPORT_MOVIMENTATION_TICKET SET TICKET_STATUS = 1 WHERE TICKET_STATUS = 0");
            }
        }

        /// <summary>
        /// Removes any .ibk file left in the import folder so that the window finds only this one.
        /// Lines are joined with CRLF, and a last CRLF ends the final line like the others.
        /// </summary>
        private static string DropFile(params string[] lines)
        {
            var folder = AppRegistry.Instance.ImportDir;
            foreach (var old in Directory.GetFiles(folder, "*.ibk"))
                File.Delete(old);
            var file = Path.Combine(folder, "movimentacoes.ibk");
            File.WriteAllText(file, string.Join("\r\n", lines) + "\r\n");
            return file;
        }

        private static int PendingTickets()
        {
            return DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM IMPORT_MOVIMENTATION_TICKET WHERE TICKET_STATUS = 0").To<int>();
        }

        /// <summary>
        /// A timeout surfaces as a failed assertion ("timed out") and not as a TimeoutException. It
        /// polls every 200 ms for up to 60 seconds.
        /// </summary>
        private static void WaitUntil(Func<bool> condition)
        {
            var end = DateTime.Now.AddSeconds(60);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// The product the lines name (their supplier and prescriber are new); then the file in the
        /// import folder (AppRegistry needs the IoC set up first).
        /// </summary>
        private static string Register(params string[] lines)
        {
            // The default configuration is loaded before the inserts and before AppRegistry is
            // read in DropFile.
            SingletonPattern<MainConfig>.Instance.LoadDefaultConfig();

            // RETURNING ID gives the new manufacturer's ID, which is used as the product's
            // MANUFACTURE_ID.
            var manufacture = DataObjectRow.ExecuteScalar("INSERT INTO MANUFACTURE (NAME) VALUES (?) RETURNING ID", "LABORATORIO");
            DataObjectRow.ExecuteNonQuery("INSERT INTO PRODUCT (NAME, REGISTER_MS, MANUFACTURE_ID, PRODUCT_ACTIVE, IS_APPROVED) VALUES (?, ?, ?, 1, 1)",
                "CLONAZEPAM 2MG", "1000100010001", manufacture);

            return DropFile(lines);
        }
    }
}
