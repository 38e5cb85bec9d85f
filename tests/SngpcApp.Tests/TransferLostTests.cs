using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;
using Xunit;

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
                var dialog = Open(app, "mnuNewTransfer");
                FillCard(app, dialog, 1, "txtCnpj", editor =>
                {
                    editor.Controls["txtCnpj"].Text = "44.555.666/0001-22";
                    editor.Controls["txtName"].Text = "FARMACIA FILIAL";
                });
                FillCard(app, dialog, 2, "txtNumber", editor => editor.Controls["txtNumber"].Text = "981");
                FillCard(app, dialog, 3, "cmbProduct", editor => FillProduct(editor, "CLONAZEPAM 2MG", "L100", 4));

                PressOk(app, dialog);
                app.WaitForMessage("Cadastro concluído com sucesso.");

                Assert.Equal(6m, Stock());
                Assert.Equal("44555666000122", DataObjectRow.ExecuteScalar(
                    "SELECT C.CNPJ FROM TRANSFER T INNER JOIN TICKET_SALE TS ON TS.ID = T.TICKET_SALE_ID " +
                    "INNER JOIN COMPANY C ON C.ID = TS.DESTINY_COMPANY_ID WHERE TS.NUMBER = 981 AND TS.OPERATION_TYPE = 2").To<string>());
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
                FillCard(app, dialog, 0, "cmbMotive", editor =>
                {
                    ((ComboBox)editor.Controls["cmbMotive"]).SelectedIndex = 1;
                    editor.Controls["txtJustification"].Text = "Frascos quebrados";
                });
                FillCard(app, dialog, 1, "cmbProduct", editor => FillProduct(editor, "CLONAZEPAM 2MG", "L100", 3));

                PressOk(app, dialog);
                app.WaitForMessage("Cadastro concluído com sucesso.");

                Assert.Equal(7m, Stock());
                var line = DataObjectRow.Select(
                    "SELECT R.PROD_LENGTH, R.MOTIVE, R.JUSTIFY FROM REL_LOST_MANUFACTURE_GROUP R " +
                    "INNER JOIN LOST L ON L.ID = R.LOST_ID INNER JOIN OPERATION O ON O.ID = R.OPERATION_ID WHERE O.OP = 3").Single();
                Assert.Equal(3m, line["PROD_LENGTH"].To<decimal>());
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
                FillCard(app, dialog, 0, "cmbMotive", editor => ((ComboBox)editor.Controls["cmbMotive"]).SelectedIndex = 0);
                FillCard(app, dialog, 1, "cmbProduct", editor => FillProduct(editor, "CLONAZEPAM 2MG", "L100", 12));

                PressOk(app, dialog);
                app.WaitForMessage("ficaria com saldo negativo");

                Assert.Equal(10m, Stock());
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM LOST").To<int>());
            }
        }

        /// <summary>
        /// A product with 10 units in its batch L100.
        /// </summary>
        private static void Register()
        {
            SingletonPattern<MainConfig>.Instance.LoadDefaultConfig();

            var manufacture = DataObjectRow.ExecuteScalar("INSERT INTO MANUFACTURE (NAME) VALUES (?) RETURNING ID", "LABORATORIO");
            var product = DataObjectRow.ExecuteScalar("INSERT INTO PRODUCT (NAME, REGISTER_MS, MANUFACTURE_ID, PRODUCT_ACTIVE) VALUES (?, ?, ?, 1) RETURNING ID",
                "CLONAZEPAM 2MG", "1000100010001", manufacture);
            DataObjectRow.ExecuteNonQuery("INSERT INTO MANUFACTURE_GROUP (NUMBER, PRODUCT_ID, PROD_LENGTH, MEDICINE_MEASURE_TYPE) VALUES (?, ?, 10, 0)",
                "L100", product);
        }

        private static decimal Stock()
        {
            return DataObjectRow.ExecuteScalar("SELECT PROD_LENGTH FROM MANUFACTURE_GROUP WHERE NUMBER = 'L100'").To<decimal>();
        }

        private static DlgOperation Open(MainWindowSession app, string menuItem)
        {
            app.Click(menuItem);
            return app.WaitFor<DlgOperation>();
        }

        /// <summary>
        /// Opens the editor of the card at that index (the one holding that field), fills it and
        /// commits it as Enter does.
        /// </summary>
        private static void FillCard(MainWindowSession app, DlgOperation dialog, int index, string field, Action<Control> fill)
        {
            app.Ui(() =>
            {
                dialog.Queue.SelectedIndex = index;
                dialog.Queue.Edit();
            });
            DynamicInteractionEditor editor = null;
            for (var i = 0; i < 100 && editor == null; i++, Thread.Sleep(100))
                editor = app.Ui(() => dialog.Queue.Controls.OfType<DynamicInteractionEditor>().FirstOrDefault(x => x.Visible && x.Controls.ContainsKey(field)));
            Assert.NotNull(editor);
            app.Ui(() =>
            {
                fill(editor);
                dialog.Queue.BeginInvoke(new Action(dialog.Queue.CommitSelectedItem));
            });
            Thread.Sleep(500);
        }

        private static void FillProduct(Control editor, string product, string batch, decimal count)
        {
            var products = (ComboBox)editor.Controls["cmbProduct"];
            products.SelectedIndex = products.FindStringExact(product);
            editor.Controls["txtManGroup"].Text = batch;
            ((NumericUpDown)editor.Controls["nudCount"]).Value = count;
        }

        private static void PressOk(MainWindowSession app, DlgOperation dialog)
        {
            app.Ui(() => dialog.BeginInvoke(new Action(((Button)dialog.Controls.Find("btnOk", true)[0]).PerformClick)));
        }
    }
}
