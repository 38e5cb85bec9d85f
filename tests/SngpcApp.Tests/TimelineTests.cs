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
    /// The Timeline tab of the main window: purchases entered through Movimentações > Nova compra
    /// (which goes through the Timeline's insert), then listed, filtered, edited and deleted there.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class TimelineTests
    {
        private readonly AppDatabase _database;

        public TimelineTests(AppDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void CommittedOperations_AreListedNewestFirst_AndTheDateFilterNarrowsTheList()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                CommitPurchase(app, DateTime.Today.AddDays(-10), "4521", "L100", 10);
                CommitPurchase(app, DateTime.Today.AddDays(-2), "4522", "L200", 3);

                var purchases = Rows(app).Where(x => x[0].StartsWith("Entrada")).ToArray();
                Assert.Equal(2, purchases.Length);
                Assert.Contains("NF 4522", purchases[0][0]);
                Assert.Equal(DateTime.Today.AddDays(-2).ToString("dd/MM/yyyy"), purchases[0][2]);
                Assert.Contains("NF 4521", purchases[1][0]);

                app.Ui(() =>
                {
                    ((CheckBox) Find(app, "chkInitialDate")).Checked = true;
                    ((DateTimePicker) Find(app, "dtpInitialDate")).Value = DateTime.Today.AddDays(-5);
                    ((Button) Find(app, "btnSearch")).PerformClick();
                });

                purchases = Rows(app).Where(x => x[0].StartsWith("Entrada")).ToArray();
                Assert.Single(purchases);
                Assert.Contains("NF 4522", purchases[0][0]);
            }
        }

        [Fact]
        public void SearchingAWord_KeepsTheOperationsThatHoldIt()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                CommitPurchase(app, DateTime.Today.AddDays(-2), "4522", "L200", 3);

                Search(app, "pereira");
                Assert.DoesNotContain(Rows(app), x => x[0].Contains("NF 4522"));

                Search(app, "medicamentos");
                Assert.Contains(Rows(app), x => x[0].Contains("NF 4522"));
            }
        }

        [Fact]
        public void EditingAPurchaseQuantity_ChangesTheStock()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                CommitPurchase(app, DateTime.Today.AddDays(-3), "100", "L100", 10);

                Select(app, "NF 100");
                PressButton(app, "btnEdit");
                var dialog = app.WaitFor<DlgOperation>();
                FillCard(app, dialog, 1, editor => ((NumericUpDown) editor.Controls["nudCount"]).Value = 6);
                PressOk(app, dialog);
                WaitForMessages(app, "Cadastro concluído com sucesso.", 2);

                Assert.Equal(6m, Stock("CLONAZEPAM 2MG", "L100"));
            }
        }

        [Fact]
        public void DeletingAPurchase_TakesItsQuantityOutOfTheStock()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                CommitPurchase(app, DateTime.Today.AddDays(-3), "100", "L100", 10);
                CommitPurchase(app, DateTime.Today.AddDays(-2), "101", "L100", 5);

                Select(app, "NF 100");
                PressButton(app, "btnDelete");
                WaitUntil(() => Count("PURCHASE") == 1);

                Assert.Equal(5m, Stock("CLONAZEPAM 2MG", "L100"));
                // The list is read again once the delete's wait closes.
                WaitUntil(() => !Rows(app).Any(x => x[0].Contains("NF 100")));
            }
        }

        [Fact]
        public void ADeleteThatWouldMakeTheStockNegative_IsRefused()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                CommitPurchase(app, DateTime.Today.AddDays(-10), "100", "L100", 10);
                // Four of the batch were sold afterwards.
                var sell = DataObjectRow.ExecuteScalar("INSERT INTO SELL (CUSTOMER_ID, SELL_DATE) VALUES (0, ?) RETURNING ID", DateTime.Today.AddDays(-2));
                DataObjectRow.ExecuteNonQuery("INSERT INTO REL_SELL_MANUFACTURE_GROUP (SELL_ID, MANUFACTURE_GROUP_ID, PROD_LENGTH) " +
                                              "SELECT ?, ID, 4 FROM MANUFACTURE_GROUP WHERE NUMBER = 'L100'", sell);
                DataObjectRow.ExecuteNonQuery("UPDATE MANUFACTURE_GROUP SET PROD_LENGTH = PROD_LENGTH - 4 WHERE NUMBER = 'L100'");

                Select(app, "NF 100");
                PressButton(app, "btnDelete");
                app.WaitForMessage("lotes negativos");

                Assert.Equal(1, Count("PURCHASE"));
                Assert.Equal(6m, Stock("CLONAZEPAM 2MG", "L100"));
            }
        }

        private static void Register()
        {
            SingletonPattern<MainConfig>.Instance.LoadDefaultConfig();

            var company = DataObjectRow.ExecuteScalar("INSERT INTO COMPANY (NAME, CNPJ) VALUES (?, ?) RETURNING ID",
                "DISTRIBUIDORA MEDICAMENTOS", "11222333000181");
            DataObjectRow.ExecuteNonQuery("INSERT INTO SUPPLIER (COMPANY_ID) VALUES (?)", company);
            var manufacture = DataObjectRow.ExecuteScalar("INSERT INTO MANUFACTURE (NAME) VALUES (?) RETURNING ID", "LABORATORIO");
            DataObjectRow.ExecuteNonQuery("INSERT INTO PRODUCT (NAME, REGISTER_MS, MANUFACTURE_ID, PRODUCT_ACTIVE, PRODUCT_CLASS, IS_APPROVED) VALUES (?, ?, ?, 1, 0, 1)",
                "CLONAZEPAM 2MG", "1000100010001", manufacture);
        }

        private static void CommitPurchase(MainWindowSession app, DateTime date, string invoice, string batch, decimal count)
        {
            var done = app.Messages.Count(x => x.Contains("Cadastro concluído com sucesso."));
            var dialog = Open(app, "mnuNewPurchase");
            FillCard(app, dialog, 0, editor =>
            {
                ((ComboBox) editor.Controls["cmbSupplier"]).SelectedIndex = 0;
                editor.Controls["txtNumber"].Text = invoice;
                ((DateTimePicker) editor.Controls["dtpTicketDate"]).Value = date;
                ((DateTimePicker) editor.Controls["dtpOperationDate"]).Value = date;
            });
            FillCard(app, dialog, 1, editor => FillProduct(editor, "CLONAZEPAM 2MG", batch, count));
            PressOk(app, dialog);
            WaitForMessages(app, "Cadastro concluído com sucesso.", done + 1);
            WaitUntil(() => !app.Ui(() => dialog.Visible));
            Thread.Sleep(500);
        }

        /// <summary>
        /// The Timeline's rows: operation, batch, date, quantity.
        /// </summary>
        private static string[][] Rows(MainWindowSession app)
        {
            return app.Ui(() => ((ListView) Find(app, "lstOperations")).Items.Cast<ListViewItem>()
                .Select(x => x.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray());
        }

        private static void Search(MainWindowSession app, string text)
        {
            app.Ui(() =>
            {
                Find(app, "txtSearch").Text = text;
                ((Button) Find(app, "btnSearch")).PerformClick();
            });
        }

        private static void Select(MainWindowSession app, string text)
        {
            app.Ui(() => ((ListView) Find(app, "lstOperations")).Items.Cast<ListViewItem>().First(x => x.Text.Contains(text)).Selected = true);
        }

        private static int Count(string table)
        {
            return DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM " + table).To<int>();
        }
    }
}
