/*
 * Runs the transfer and loss dialogs end to end: each test opens the dialog from its menu item,
 * fills the header and product cards with the shared card helpers, presses OK and waits for the
 * app's message. It then checks the batch stock and the written rows with direct SQL. Register
 * seeds one product with ten units in batch L100, so every stock assertion is ten minus what the
 * operation took. The refused cases assert both the message and an unchanged stock and LOST table.
 * The last test reopens a saved loss from the Timeline and edits it in the same dialog.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared;
using Xunit;
using static SngpcApp.Tests.OperationCards;

namespace SngpcApp.Tests
{
    /// <summary>
    /// Movimentações > Nova transferência and Nova perda: the header cards and the product cards
    /// filled in their editors, OK commits; both take the products out of a batch in stock.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class TransferLostTests
    {
        private readonly AppDatabase _database;

        public TransferLostTests(AppDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void Transfer_LowersTheStock_AndWritesTheInvoiceToTheDestiny()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                // Card 1 holds the destination company, card 2 the invoice number and card 3 the
                // product; card 0 stays as the dialog opens it.
                var dialog = Open(app, "mnuNewTransfer");
                FillCard(app, dialog, 1, editor =>
                {
                    // The CNPJ is typed with its punctuation but read back from COMPANY as digits
                    // only, so the assertion below checks that it was stored stripped.
                    editor.Controls["txtCnpj"].Text = "44.555.666/0001-22";
                    editor.Controls["txtName"].Text = "FARMACIA FILIAL";
                }, "txtCnpj");
                FillCard(app, dialog, 2, editor => editor.Controls["txtNumber"].Text = "981", "txtNumber");
                FillCard(app, dialog, 3, editor => FillProduct(editor, "CLONAZEPAM 2MG", "L100", 4), "cmbProduct");

                PressOk(app, dialog);
                app.WaitForMessage("Cadastro concluído com sucesso.");

                // 10 in L100, less the 4 transferred.
                Assert.Equal(6m, Stock("CLONAZEPAM 2MG", "L100"));
                // The destination is reached through the invoice: TRANSFER joins TICKET_SALE with
                // number 981, which joins COMPANY through DESTINY_COMPANY_ID.
                Assert.Equal("44555666000122", DataObjectRow.ExecuteScalar(
                    "SELECT C.CNPJ FROM TRANSFER T INNER JOIN TICKET_SALE TS ON TS.ID = T.TICKET_SALE_ID " +
                    "INNER JOIN COMPANY C ON C.ID = TS.DESTINY_COMPANY_ID WHERE TS.NUMBER = 981 AND TS.OPERATION_TYPE = 2").To<string>());
                // The transfer's line must keep the 4 units it moved.
                Assert.Equal(4m, DataObjectRow.ExecuteScalar(
                    "SELECT R.PROD_LENGTH FROM REL_TRANSFER_MANUFACTURE_GROUP R " +
                    "INNER JOIN OPERATION O ON O.ID = R.OPERATION_ID WHERE O.OP = 2").To<decimal>());
            }
        }

        [Fact]
        public void Loss_LowersTheStock_AndKeepsItsMotiveAndJustification()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                var dialog = Open(app, "mnuNewLost");
                // Card 0 of the loss dialog is the motive card, where the combo's entry at index 1
                // is chosen and a justification is typed.
                FillCard(app, dialog, 0, editor =>
                {
                    ((ComboBox)editor.Controls["cmbMotive"]).SelectedIndex = 1;
                    editor.Controls["txtJustification"].Text = "Frascos quebrados";
                }, "cmbMotive");
                FillCard(app, dialog, 1, editor => FillProduct(editor, "CLONAZEPAM 2MG", "L100", 3), "cmbProduct");

                PressOk(app, dialog);
                app.WaitForMessage("Cadastro concluído com sucesso.");

                // 10, less the 3 lost.
                Assert.Equal(7m, Stock("CLONAZEPAM 2MG", "L100"));
                var line = DataObjectRow.Select(
                    "SELECT R.PROD_LENGTH, R.MOTIVE, R.JUSTIFY FROM REL_LOST_MANUFACTURE_GROUP R " +
                    "INNER JOIN LOST L ON L.ID = R.LOST_ID INNER JOIN OPERATION O ON O.ID = R.OPERATION_ID WHERE O.OP = 3").Single();
                Assert.Equal(3m, line["PROD_LENGTH"].To<decimal>());
                // The combo entry at index 1 is stored as MOTIVE 2.
                Assert.Equal(2, line["MOTIVE"].To<int>());
                Assert.Equal("Frascos quebrados", line["JUSTIFY"].To<string>());
            }
        }

        [Fact]
        public void LossOverTheStock_IsRefused()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                var dialog = Open(app, "mnuNewLost");
                FillCard(app, dialog, 0, editor => ((ComboBox)editor.Controls["cmbMotive"]).SelectedIndex = 0, "cmbMotive");
                // Asking for 12 from a batch of 10 would leave -2, so OK must be refused.
                FillCard(app, dialog, 1, editor => FillProduct(editor, "CLONAZEPAM 2MG", "L100", 12), "cmbProduct");

                PressOk(app, dialog);
                app.WaitForMessage("ficaria com saldo negativo");

                Assert.Equal(10m, Stock("CLONAZEPAM 2MG", "L100"));
                // No LOST row exists after the refusal, so no part of the loss was written.
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM LOST").To<int>());
            }
        }

        [Fact]
        public void LossWithoutItsMotive_IsRefused_AndNothingIsWritten()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                var dialog = Open(app, "mnuNewLost");
                // Only the product card is filled; card 0, the motive, is left empty.
                FillCard(app, dialog, 1, editor => FillProduct(editor, "CLONAZEPAM 2MG", "L100", 3), "cmbProduct");

                PressOk(app, dialog);
                app.WaitForMessage("Informações do motivo da perda não foram preenchidos.");

                Assert.Equal(10m, Stock("CLONAZEPAM 2MG", "L100"));
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM LOST").To<int>());
            }
        }

        [Fact]
        public void ASavedLossLine_EditedAndThenRemoved_GivesBackItsSavedCount()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                var dialog = Open(app, "mnuNewLost");
                FillCard(app, dialog, 0, editor => ((ComboBox)editor.Controls["cmbMotive"]).SelectedIndex = 1, "cmbMotive");
                FillCard(app, dialog, 1, editor => FillProduct(editor, "CLONAZEPAM 2MG", "L100", 3), "cmbProduct");
                PressOk(app, dialog);
                app.WaitForMessage("Cadastro concluído com sucesso.");
                // The test goes on only once the saved dialog is hidden, then reopens the loss
                // from the Timeline.
                WaitUntil(() => !app.Ui(() => dialog.Visible));
                Assert.Equal(7m, Stock("CLONAZEPAM 2MG", "L100"));

                // Opened again from the Timeline: the line's count changed to 5, the line removed
                // (Delete on its card) and a line of 1 entered in its place.
                InventoryTests.Select(app, "Perda");
                PressButton(app, "btnEdit");
                dialog = app.WaitFor<DlgOperation>();
                // The count of 5 is never saved, because the line is deleted right after, so the
                // final stock must not depend on it.
                FillCard(app, dialog, 1, editor => ((NumericUpDown)editor.Controls["nudCount"]).Value = 5, "cmbProduct");
                PressDelete(app, dialog, 1);
                // The new line of 1 is entered on card 1 after the delete.
                FillCard(app, dialog, 1, editor => FillProduct(editor, "CLONAZEPAM 2MG", "L100", 1), "cmbProduct");
                PressOk(app, dialog);
                // Two success messages are awaited: the first save of the loss and this edit.
                WaitForMessages(app, "Cadastro concluído com sucesso.", 2);

                // The removed line gives back the 3 it took: 10 - 1.
                Assert.Equal(9m, Stock("CLONAZEPAM 2MG", "L100"));
            }
        }

        /// <summary>
        /// Selects the card at that index and presses Delete on the cards, as the user removes a line.
        /// </summary>
        private static void PressDelete(MainWindowSession app, DlgOperation dialog, int index)
        {
            app.Ui(() =>
            {
                // Selecting the card first makes the key act on the line at that index.
                dialog.Queue.SelectedIndex = index;
                // A key message carrying Keys.Delete is built for the queue's handle and passed to
                // PreProcessControlMessage, so the queue handles it like a pressed key.
                var key = Message.Create(dialog.Queue.Handle, 0x100, (IntPtr)(int)Keys.Delete, IntPtr.Zero);
                dialog.Queue.PreProcessControlMessage(ref key);
            });
            // Half a second passes before the next step reads or fills the cards.
            Thread.Sleep(500);
        }

        /// <summary>
        /// A product (of class 0, as the program registers it) with 10 units in its batch L100.
        /// </summary>
        private static void Register()
        {
            // The configuration's defaults are loaded before any row is written.
            SingletonPattern<MainConfig>.Instance.LoadDefaultConfig();

            // RETURNING ID hands back each new key, which links MANUFACTURE to PRODUCT and PRODUCT
            // to MANUFACTURE_GROUP.
            var manufacture = DataObjectRow.ExecuteScalar("INSERT INTO MANUFACTURE (NAME) VALUES (?) RETURNING ID", "LABORATORIO");
            var product = DataObjectRow.ExecuteScalar("INSERT INTO PRODUCT (NAME, REGISTER_MS, MANUFACTURE_ID, PRODUCT_ACTIVE, PRODUCT_CLASS) VALUES (?, ?, ?, 1, 0) RETURNING ID",
                "CLONAZEPAM 2MG", "1000100010001", manufacture);
            // The batch starts with PROD_LENGTH 10, the stock that every test subtracts from.
            DataObjectRow.ExecuteNonQuery("INSERT INTO MANUFACTURE_GROUP (NUMBER, PRODUCT_ID, PROD_LENGTH, MEDICINE_MEASURE_TYPE) VALUES (?, ?, 10, 0)",
                "L100", product);
        }
    }
}
