/*
 * Exercises the Transmissão section end to end. Each test seeds an inventory and movements, sends
 * a period through the toolbar and the date dialog, then follows the message in TOP_MESSAGE, the
 * files kept under MainWindowSession.FilesDir and the section's list. All screen access goes
 * through app.Ui. Clicks that may open a modal dialog are queued with BeginInvoke, so the test
 * stays free to wait for that dialog. WaitUntil polls the database or the screen until a condition
 * holds or 90 seconds pass. The data helpers write rows directly using RETURNING ID keys, and move
 * batch stock with each movement they write.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Sngpc.App.UI.Features.Shared;
using Caldazo.Sngpc.App.UI.Features.Validation;
using Xunit;
using static SngpcApp.Tests.OperationCards;

namespace SngpcApp.Tests
{
    /// <summary>
    /// The Sync section (Transmissão) of the main window: the period's message made, validated and
    /// sent to the agency's stand-in, its state asked back, a failed one removed, the connection status.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class SyncTests
    {
        private readonly AppDatabase _database;

        public SyncTests(AppDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void PeriodIsValidatedAndSentFromTheSection_ThenSynchronizeShowsTheStandInsState()
        {
            // The period starts 20 days back. The inventory is confirmed the day before it, and
            // the purchase and the sale fall on days 1 and 2, all inside the 5-day period sent.
            var start = DateTime.Today.AddDays(-20);
            using (var app = MainWindowSession.Start(_database, () =>
            {
                ConfirmInventory(start.AddDays(-1));
                // 10 units are bought on batch L123, enough for the sale of 2 made through the
                // screen below.
                AddPurchase(start.AddDays(1), AddProduct("1.0298.0052.001-1", "L123"), 10);
            }))
            {
                // This sale goes through the dialog rather than being written by AddSell.
                var dialog = Open(app, "mnuNewSale");
                FillSaleHeader(app, dialog, "SP-123456", start.AddDays(2));
                FillCard(app, dialog, 3, editor => FillSoldProduct(editor, "CLONAZEPAM 2MG", "L123", 2));
                PressOk(app, dialog);
                app.WaitForMessage("Cadastro concluído com sucesso.");

                OpenSection(app);
                SendPeriod(app, start, start.AddDays(5));

                // Once the message reaches the Sended state, its hash is read, and it names the
                // file kept under FilesDir.
                var hash = WaitUntil(() => DataObjectRow.ExecuteScalar("SELECT HASH FROM TOP_MESSAGE WHERE STATE = ?", (int)TopMessageStates.Sended) as string,
                                     x => x != null, "a mensagem enviada", app);
                // The stand-in keeps the file under the MD5 it computed over the bytes it received.
                var file = Path.Combine(MainWindowSession.FilesDir, hash + ".xml");
                Assert.True(File.Exists(file));
                // The sale is in it: its prescription, prescriber, buyer, batch and quantity.
                var sale = XDocument.Load(file).Descendants().Single(x => x.Name.LocalName == "saidaMedicamentoVendaAoConsumidor");
                // The notification number SP-123456 typed in the dialog appears in the file
                // without its hyphen.
                Assert.Equal(new[] { "SP123456", "JOSE PRESCRITOR", "MARIA DA SILVA", "L123", "2" },
                             new[] { "numeroNotificacaoMedicamento", "nomePrescritor", "nomeComprador", "numeroLoteMedicamento", "quantidadeMedicamento" }
                                 .Select(name => sale.Descendants().Single(x => x.Name.LocalName == name).Value).ToArray());
                // The list shows the message, found by its hash, as awaiting validation.
                var sent = WaitUntil(() => Row(app, hash), x => x != null && x[1] == "Aguardando validação.", "a mensagem enviada na lista", app);
                // The period column reads start a end, both in dd/MM/yyyy.
                Assert.Equal(string.Format("{0:dd/MM/yyyy} a {1:dd/MM/yyyy}", start, start.AddDays(5)), sent[0]);

                // Synchronize asks for the message's state, and both the list and the database
                // must turn to accepted.
                ClickTool(app, "btnSynchronize");
                WaitUntil(() => Row(app, hash), x => x[1] == "Movimentações aceitas.", "a mensagem aceita na lista", app);
                Assert.Equal((short)TopMessageStates.Accepted, Convert.ToInt16(DataObjectRow.ExecuteScalar("SELECT STATE FROM TOP_MESSAGE WHERE HASH = ?", hash)));
            }
        }

        [Fact]
        public void SaleOverTheStock_ShowsTheValidationError_SendsNothing_AndItsMessageIsRemoved()
        {
            var start = DateTime.Today.AddDays(-20);
            using (var app = MainWindowSession.Start(_database, () =>
            {
                // A sale of 5 against a purchase of 2 on the same batch, so the period's
                // quantities don't balance.
                ConfirmInventory(start.AddDays(-1));
                var batch = AddProduct("1.0298.0052.002-1", "L900");
                AddPurchase(start.AddDays(1), batch, 2);
                AddSell(start.AddDays(2), batch, 5);
            }))
            {
                OpenSection(app);
                // Files are counted before sending, and the same count afterwards shows nothing
                // was added to FilesDir.
                var files = Directory.GetFiles(MainWindowSession.FilesDir, "*.xml").Length;
                SendPeriod(app, start, start.AddDays(5));

                // Pre-validation stops the send with its error dialog, and one of its rows
                // mentions the quantity.
                var dlg = app.WaitFor<DlgDiagnosticErrors>();
                var errors = app.Ui(() => dlg.Controls.Find("lvwErrors", true).OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(x => x.Text).ToArray());
                Assert.Contains(errors, x => x.Contains("quantidade"));
                // Cancel is queued with BeginInvoke, so it runs on the dialog's own message loop
                // and app.Ui returns at once.
                app.Ui(() => dlg.BeginInvoke(new Action(((Button)dlg.CancelButton).PerformClick)));

                // The message stays in TOP_MESSAGE in the FailOnValidation state.
                WaitUntil(() => DataObjectRow.ExecuteScalar("SELECT STATE FROM TOP_MESSAGE"), x => x != null && Convert.ToInt32(x) == (int)TopMessageStates.FailOnValidation,
                          "a mensagem com erro de pré-validação", app);
                Assert.Equal(files, Directory.GetFiles(MainWindowSession.FilesDir, "*.xml").Length);

                // The failed message is removed from the section, confirmed with Yes.
                app.Answer = DialogResult.Yes;
                // This is the only TOP_MESSAGE row, so its hash is read without a filter.
                var hash = (string)DataObjectRow.ExecuteScalar("SELECT HASH FROM TOP_MESSAGE");
                WaitUntil(() => Row(app, hash), x => x != null, "a mensagem na lista", app);
                // Single: the failed message is the only row in the list, and it is selected so
                // Remove acts on it.
                app.Ui(() => app.Main.Controls.Find("lvwMessages", true).OfType<ListView>().Single().Items.Cast<ListViewItem>().Single().Selected = true);
                ClickTool(app, "btnRemove");
                // The message must leave both the table and the list.
                WaitUntil(() => DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM TOP_MESSAGE"), x => Convert.ToInt32(x) == 0, "a remoção da mensagem", app);
                WaitUntil(() => Row(app, hash), x => x == null, "a mensagem fora da lista", app);
            }
        }

        [Fact]
        public void WithTheStandInStopped_TheConnectionStatusSaysSo()
        {
            using (var app = MainWindowSession.Start(_database))
            {
                OpenSection(app);
                // The starting state: the section reports a connection.
                WaitUntil(() => StatusText(app), x => x == "Conectado à ANVISA.", "a conexão", app);

                // Nothing answers at the agency's address any more; the status link checks again.
                MainWindowSession.StopStandIn();
                try
                {
                    app.Ui(() =>
                    {
                        var link = (LinkLabel)app.Main.Controls.Find("lnkStatus", true).Single();
                        // OnLinkClicked is protected on LinkLabel, so reflection raises the click
                        // on the first link, queued through the main window's BeginInvoke.
                        var onClick = typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic);
                        app.Main.BeginInvoke(new Action(() => onClick.Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) })));
                    });
                    WaitUntil(() => StatusText(app), x => x == "Sem conexão com a ANVISA.", "a falta de conexão", app);
                }
                finally
                {
                    // This runs in finally, so the StandIn property is read whether or not the
                    // wait above timed out.
                    MainWindowSession.StandIn.ToString();
                }
            }
        }

        #region The section

        private static void SendPeriod(MainWindowSession app, DateTime startDate, DateTime endDate)
        {
            ClickTool(app, "btnSend");
            // The period is set on DlgDateSelection's properties and then accepted through its
            // AcceptButton.
            var dlg = app.WaitFor<DlgDateSelection>();
            app.Ui(() =>
            {
                dlg.StartDate = startDate;
                dlg.EndDate = endDate;
            });
            // The accept is queued, so the send it starts can open further dialogs without holding
            // this call.
            app.Ui(() => dlg.BeginInvoke(new Action(((Button)dlg.AcceptButton).PerformClick)));
        }

        private static void ClickTool(MainWindowSession app, string name)
        {
            app.Ui(() =>
            {
                // Items[name] finds the tool in the tsActions strip, and BeginInvoke queues its
                // click so a dialog it opens doesn't block app.Ui.
                var item = ((ToolStrip)app.Main.Controls.Find("tsActions", true).Single()).Items[name];
                app.Main.BeginInvoke(new Action(item.PerformClick));
            });
        }

        private static string StatusText(MainWindowSession app)
        {
            return app.Ui(() => app.Main.Controls.Find("lnkStatus", true).Single().Text);
        }

        /// <summary>
        /// The list's row (period, state, hash, send date) of the message with that hash.
        /// </summary>
        private static string[] Row(MainWindowSession app, string hash)
        {
            // Each row is read as its subitem texts, with the hash third. FirstOrDefault gives
            // null when no row has that hash, so callers can wait for a row to appear or to leave.
            return app.Ui(() => app.Main.Controls.Find("lvwMessages", true).OfType<ListView>().Single().Items.Cast<ListViewItem>()
                                   .Select(x => x.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray())
                                   .FirstOrDefault(x => x[2] == hash));
        }

        private static T WaitUntil<T>(Func<T> get, Func<T, bool> done, string what, MainWindowSession app)
        {
            // The deadline is fixed at the call, 90 seconds however long each poll takes.
            var end = DateTime.Now.AddSeconds(90);
            while (true)
            {
                // get runs before the deadline check, so a condition met at the last moment still
                // returns, and the timeout message shows the last value read.
                var value = get();
                if (done(value))
                    return value;
                if (DateTime.Now > end)
                    throw new TimeoutException("Sem " + what + " (" + Show(value) + "). Mensagens: " + string.Join(" | ", app.Messages));
                // Polls every 200 ms.
                Thread.Sleep(200);
            }
        }

        private static string Show(object value)
        {
            var values = value as string[];
            // A row from Row prints as its cells joined, and any other value through
            // Convert.ToString.
            return values != null ? string.Join(" ; ", values) : Convert.ToString(value);
        }

        /// <summary>
        /// Brings the Sync section (Transmissão) to the front.
        /// </summary>
        private static void OpenSection(MainWindowSession app)
        {
            app.Ui(() =>
            {
                // The section's page is found by name and made the selected tab of whichever
                // TabControl holds it.
                var page = (TabPage)app.Main.Controls.Find("tabSync", true).Single();
                ((TabControl)page.Parent).SelectedTab = page;
            });
        }

        #endregion

        #region The data

        /// <summary>
        /// The inventory the book starts from, confirmed on the given day (movements are sent after it).
        /// </summary>
        private static void ConfirmInventory(DateTime date)
        {
            // There is no WHERE, so every INVENTORY row is confirmed with that date.
            DataObjectRow.ExecuteNonQuery("UPDATE INVENTORY SET CONFIRMED = 1, INVENTORY_DATE = ?", date);
        }

        private static long Insert(string sql, params object[] values)
        {
            // RETURNING ID is appended here, so callers pass a plain INSERT and get the new key
            // back as a long.
            return Convert.ToInt64(DataObjectRow.ExecuteScalar(sql + " RETURNING ID", values));
        }

        /// <summary>
        /// A controlled medicine with one batch; returns the batch.
        /// </summary>
        private static long AddProduct(string registerMs, string batch)
        {
            // This NAME is the one the first test's sale looks up, and products differ by
            // REGISTER_MS.
            var product = Insert("INSERT INTO PRODUCT (NAME, REGISTER_MS, PRODUCT_TYPE, PRODUCT_CLASS, LIST, PRODUCT_ACTIVE, IS_APPROVED) VALUES (?, ?, 0, 0, 1, 1, 1)",
                                 "CLONAZEPAM 2MG", registerMs);
            // The batch is created without a PROD_LENGTH, and AddPurchase and AddSell change it.
            return Insert("INSERT INTO MANUFACTURE_GROUP (NUMBER, PRODUCT_ID, MEDICINE_MEASURE_TYPE) VALUES (?, ?, 1)", batch, product);
        }

        private static void AddPurchase(DateTime date, long batch, decimal length)
        {
            // A new supplier company is inserted on every call, always with the same CNPJ and
            // name.
            var supplier = Insert("INSERT INTO COMPANY (CNPJ, NAME, COMPANY_TYPE) VALUES (?, ?, 1)", "98.765.432/0001-10", "DISTRIBUIDORA TESTE");
            // The destination is the company of the first DRUGSTORE row.
            var drugstore = DataObjectRow.ExecuteScalar("SELECT FIRST 1 COMPANY_ID FROM DRUGSTORE");
            var ticket = Insert("INSERT INTO TICKET_SALE (NUMBER, OPERATION_TYPE, TICKET_DATE, ORIGIN_COMPANY_ID, DESTINY_COMPANY_ID) VALUES (4501, 1, ?, ?, ?)",
                                date, supplier, drugstore);
            var purchase = Insert("INSERT INTO PURCHASE (TOP_MESSAGE_ID, TICKET_SALE_ID, PURCHASE_DATE) VALUES (0, ?, ?)", ticket, date);
            // The purchase gets its own OPERATION row on the ticket, and its line points at it
            // through OPERATION_ID.
            var operation = Insert("INSERT INTO OPERATION (OP, TICKET_SALE_ID, OPERATION_DATE) VALUES (0, ?, ?)", ticket, date);
            DataObjectRow.ExecuteNonQuery("INSERT INTO REL_PURCHASE_MANUFACTURE_GROUP (PURCHASE_ID, MANUFACTURE_GROUP_ID, PROD_LENGTH, MEASURE_TYPE, OPERATION_ID) VALUES (?, ?, ?, 1, ?)",
                                          purchase, batch, length, operation);
            // The batch keeps its stock, as the commits keep it.
            DataObjectRow.ExecuteNonQuery("UPDATE MANUFACTURE_GROUP SET PROD_LENGTH = PROD_LENGTH + ? WHERE ID = ?", length, batch);
        }

        /// <summary>
        /// A sale on a yellow notification (type A) to a buyer with an identity card, for a patient,
        /// written as SellCommit writes it (the sale screen refuses a sale over the stock).
        /// </summary>
        private static void AddSell(DateTime date, long batch, decimal length)
        {
            // Buyer and patient are separate CUSTOMER rows. The prescription names the buyer as
            // CUSTOMER_ID and the patient as PATIENT_ID.
            var buyer = Insert("INSERT INTO CUSTOMER (NAME, DOCUMENT_TYPE, DOCUMENT_NUMBER, DISPATCHER, DOCUMENT_STATE) VALUES (?, 2, ?, ?, ?)",
                               "CARLOS COMPRADOR", "12345678", "SSP", "SP");
            var patient = Insert("INSERT INTO CUSTOMER (NAME, GENDER) VALUES (?, 0)", "PAULO PACIENTE");
            var doctor = Insert("INSERT INTO DOCTOR (NAME, PROFESSIONAL_CONCIL, CONCIL_STATE, PROFESSIONAL_REGISTER) VALUES (?, ?, ?, 54321)", "ANA PRESCRITORA", "CRM", "SP");
            // Its NUMBER is the same SP-123456 the first test types in the dialog.
            var prescription = Insert("INSERT INTO PRESCRIPTION (DOCTOR_ID, CUSTOMER_ID, PRESCRIPTION_TYPE, PRESCRIPTION_DATE, NUMBER, USE_TYPE, PATIENT_ID, STATE, PATIENT_AGE, PATIENT_AGE_UNIT) " +
                                      "VALUES (?, ?, 4, ?, ?, 1, ?, ?, 40, 0)", doctor, buyer, date, "SP-123456", patient, "SP");
            var sell = Insert("INSERT INTO SELL (TOP_MESSAGE_ID, SELL_DATE) VALUES (0, ?)", date);
            var operation = Insert("INSERT INTO OPERATION (OP, PRESCRIPTION_ID, OPERATION_DATE) VALUES (1, ?, ?)", prescription, date);
            DataObjectRow.ExecuteNonQuery("INSERT INTO REL_SELL_MANUFACTURE_GROUP (SELL_ID, MANUFACTURE_GROUP_ID, PRESCRIPTION_ID, PROD_LENGTH, MEASURE_TYPE, SUB_LENGTH, OPERATION_ID) VALUES (?, ?, ?, ?, 1, 1, ?)",
                                          sell, batch, prescription, length, operation);
            // Stock is lowered by the quantity sold, as AddPurchase raises it.
            DataObjectRow.ExecuteNonQuery("UPDATE MANUFACTURE_GROUP SET PROD_LENGTH = PROD_LENGTH - ? WHERE ID = ?", length, batch);
        }

        #endregion
    }
}
