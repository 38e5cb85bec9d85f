/*
 * Shared steps for the tests that drive DlgOperation and the Timeline section: open a dialog, fill
 * a card's editor, press OK or a toolbar button, wait for messages and read the stock. Every
 * access to a control goes through app.Ui or the control's Invoke. Clicks and commits are posted
 * with BeginInvoke so that a modal message they raise cannot block the test thread. Waits poll:
 * FillCard polls for its editor, and WaitUntil polls a condition for up to about a minute. Success
 * messages pile up in app.Messages over a session, so callers wait for a count rather than one
 * message.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;
using Xunit;

namespace SngpcApp.Tests
{
    /// <summary>
    /// Driving an operation's entry screen (DlgOperation) and the Timeline section from the main window:
    /// its cards, buttons, OK, the messages and the stock.
    /// </summary>
    internal static class OperationCards
    {
        public static DlgOperation Open(MainWindowSession app, string menuItem)
        {
            // Returns the DlgOperation the menu item opens, once it appears.
            app.Click(menuItem);
            return app.WaitFor<DlgOperation>();
        }

        /// <summary>
        /// Opens the editor of the card at that index (the one holding field, if given), fills it
        /// and commits it as Enter does.
        /// </summary>
        public static void FillCard(MainWindowSession app, DlgOperation dialog, int index, Action<Control> fill, string field = null)
        {
            app.Ui(() =>
            {
                // Selecting and editing happen in one UI call, so the editor that opens belongs to
                // that card.
                dialog.Queue.SelectedIndex = index;
                dialog.Queue.Edit();
            });
            DynamicInteractionEditor editor = null;
            // Polls up to 100 times, 100 ms apart (about ten seconds), for a visible editor; when
            // field is given, only an editor holding a control of that name counts.
            for (var i = 0; i < 100 && editor == null; i++, Thread.Sleep(100))
                editor = app.Ui(() => dialog.Queue.Controls.OfType<DynamicInteractionEditor>().FirstOrDefault(x => x.Visible && (field == null || x.Controls.ContainsKey(field))));
            Assert.NotNull(editor);
            app.Ui(() =>
            {
                fill(editor);
                // The commit is posted rather than called, so a refusal message it shows does not
                // hold this UI call open; the half-second pause after it gives the commit time to
                // run before the next card.
                dialog.Queue.BeginInvoke(new Action(dialog.Queue.CommitSelectedItem));
            });
            Thread.Sleep(500);
        }

        /// <summary>
        /// The product editor of a purchase, transfer or loss.
        /// </summary>
        public static void FillProduct(Control editor, string product, string batch, decimal count)
        {
            var products = (ComboBox)editor.Controls["cmbProduct"];
            // FindStringExact returns -1 for a missing name, which clears the selection instead of
            // failing here.
            products.SelectedIndex = products.FindStringExact(product);
            editor.Controls["txtManGroup"].Text = batch;
            ((NumericUpDown)editor.Controls["nudCount"]).Value = count;
        }

        /// <summary>
        /// The supplier card of a purchase: a supplier's CNPJ and name, and the invoice's number.
        /// </summary>
        public static void FillSupplier(Control editor, string invoice)
        {
            // Always the same supplier, with its CNPJ typed with punctuation; only the invoice
            // number changes between calls.
            editor.Controls["txtCnpj"].Text = "11.222.333/0001-81";
            editor.Controls["txtName"].Text = "Distribuidora Medicamentos";
            editor.Controls["txtNumber"].Text = invoice;
        }

        /// <summary>
        /// The buyer (0), prescription (1) and prescriber (2, a new prescriber, registered by it) cards
        /// of a sale on a blue notification for human use, written two days before the sale.
        /// </summary>
        public static void FillSaleHeader(MainWindowSession app, DlgOperation dialog, string prescriptionNumber, DateTime sellDate)
        {
            // Cards 0 to 2 in order. The prescription is dated two days before the sale, so a sale
            // on the 10th carries a prescription of the 8th.
            FillCard(app, dialog, 0, editor =>
            {
                editor.Controls["txtCustomerName"].Text = "Maria da Silva";
                ((ComboBox)editor.Controls["cmbDocumentType"]).SelectedItem = DocumentTypes.CarteiraDeIdentidade;
                editor.Controls["txtDocumentNumber"].Text = "12345678";
                ((ComboBox)editor.Controls["cmbDispatcher"]).SelectedItem = DocumentDispatchers.SSP;
                ((ComboBox)editor.Controls["cmbDocumentState"]).SelectedItem = UF.SP;
            });
            FillCard(app, dialog, 1, editor =>
            {
                ((ComboBox)editor.Controls["cmbType"]).SelectedItem = RecipeType.B;
                editor.Controls["txtNumber"].Text = prescriptionNumber;
                ((DateTimePicker)editor.Controls["dtpDate"]).Value = sellDate.AddDays(-2);
                ((ComboBox)editor.Controls["cmbUseType"]).SelectedItem = UseType.Human;
                ((DateTimePicker)editor.Controls["dtpSellDate"]).Value = sellDate;
            });
            FillCard(app, dialog, 2, editor =>
            {
                editor.Controls["txtName"].Text = "Jose Prescritor";
                ((ComboBox)editor.Controls["cmbConcil"]).SelectedItem = Concil.CRM;
                editor.Controls["txtRegister"].Text = "45678";
                ((ComboBox)editor.Controls["cmbState"]).SelectedItem = UF.SP;
            });
        }

        /// <summary>
        /// The product editor of a sale.
        /// </summary>
        public static void FillSoldProduct(Control editor, string product, string batch, decimal count)
        {
            var products = (ComboBox)editor.Controls["cmbProduct"];
            products.SelectedIndex = products.FindStringExact(product);
            // Unlike FillProduct, the batch is picked from the existing ones in cmbManGroup (-1 if
            // absent), and the prescription count is set to the sold count.
            var batches = (ComboBox)editor.Controls["cmbManGroup"];
            batches.SelectedIndex = batches.FindStringExact(batch);
            ((NumericUpDown)editor.Controls["nudCount"]).Value = count;
            ((NumericUpDown)editor.Controls["nudPrescriptionCount"]).Value = count;
        }

        public static void PressOk(MainWindowSession app, DlgOperation dialog)
        {
            // OK is found recursively among the dialog's controls and its click is posted, so the
            // messages and closing it causes do not block app.Ui.
            app.Ui(() => dialog.BeginInvoke(new Action(((Button)dialog.Controls.Find("btnOk", true)[0]).PerformClick)));
        }

        /// <summary>
        /// A supplier and a psychotropic product (CLONAZEPAM 2MG), as the program's registers hold them.
        /// </summary>
        public static void Register()
        {
            // Registers only CLONAZEPAM 2MG; a test class that needs more products declares its
            // own Register, which takes precedence over this one brought in by using static.
            SingletonPattern<MainConfig>.Instance.LoadDefaultConfig();

            var manufacture = DataObjectRow.ExecuteScalar("INSERT INTO MANUFACTURE (NAME) VALUES (?) RETURNING ID", "LABORATORIO");
            DataObjectRow.ExecuteNonQuery("INSERT INTO PRODUCT (NAME, REGISTER_MS, MANUFACTURE_ID, PRODUCT_ACTIVE, PRODUCT_CLASS, IS_APPROVED) VALUES (?, ?, ?, 1, 0, 1)",
                "CLONAZEPAM 2MG", "1000100010001", manufacture);
        }

        /// <summary>
        /// Movimentações > Nova compra of CLONAZEPAM 2MG on that date, committed.
        /// </summary>
        public static void CommitPurchase(MainWindowSession app, DateTime date, string invoice, string batch, decimal count)
        {
            // Success messages are counted first so the wait below is for this purchase's own
            // message, one more than before.
            var done = app.Messages.Count(x => x.Contains("Cadastro concluído com sucesso."));
            var dialog = Open(app, "mnuNewPurchase");
            // Card 0 holds the supplier, with the invoice date and the operation date both set to
            // date.
            FillCard(app, dialog, 0, editor =>
            {
                FillSupplier(editor, invoice);
                ((DateTimePicker) editor.Controls["dtpTicketDate"]).Value = date;
                ((DateTimePicker) editor.Controls["dtpOperationDate"]).Value = date;
            });
            FillCard(app, dialog, 1, editor => FillProduct(editor, "CLONAZEPAM 2MG", batch, count));
            PressOk(app, dialog);
            WaitForMessages(app, "Cadastro concluído com sucesso.", done + 1);
            // Waits for the dialog to close and then pauses briefly, so the next step starts after
            // the commit has settled.
            WaitUntil(() => !app.Ui(() => dialog.Visible));
            Thread.Sleep(500);
        }

        public static decimal Stock(string product, string batch)
        {
            // Reads the batch's PROD_LENGTH by product name and batch number, and To<decimal>
            // converts the scalar.
            return DataObjectRow.ExecuteScalar(
                "SELECT MG.PROD_LENGTH FROM MANUFACTURE_GROUP MG INNER JOIN PRODUCT P ON P.ID = MG.PRODUCT_ID WHERE P.NAME = ? AND MG.NUMBER = ?",
                product, batch).To<decimal>();
        }

        public static Control Find(MainWindowSession app, string name)
        {
            // Single throws when the Timeline view or the control is missing or found twice, so
            // the name must be unique within the section.
            return app.Main.Controls.Find("timelineSectionView", true).Single().Controls.Find(name, true).Single();
        }

        public static void PressButton(MainWindowSession app, string name)
        {
            app.Ui(() =>
            {
                var button = ((ToolStrip) Find(app, "toolStrip")).Items[name];
                // A disabled button fails the test with the button's name as the message instead
                // of clicking it.
                Assert.True(button.Enabled, name);
                // Posted to the main window, so a dialog the button opens does not block this UI
                // call.
                app.Main.BeginInvoke(new Action(button.PerformClick));
            });
        }

        public static void WaitForMessages(MainWindowSession app, string part, int count)
        {
            WaitUntil(() =>
            {
                // Counts while holding the lock on app.Messages; on timeout, all the messages
                // joined by " | " become the exception's message.
                lock (app.Messages)
                    return app.Messages.Count(x => x.Contains(part)) >= count;
            }, () => string.Join(" | ", app.Messages));
        }

        public static void WaitUntil(Func<bool> condition, Func<string> describe = null)
        {
            // Up to 600 tries, 100 ms apart, about 60 seconds; the condition is checked before
            // each sleep, so a condition that is already true returns at once.
            for (var i = 0; i < 600; i++, Thread.Sleep(100))
            {
                if (condition())
                    return;
            }
            // Without describe, the TimeoutException has an empty message.
            throw new TimeoutException(describe == null ? "" : describe());
        }
    }
}
