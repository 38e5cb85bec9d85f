/*
 * Drives the main window through a MainWindowSession, seeding purchases with CommitPurchase and
 * reading the Timeline's ListView back as string arrays through Rows. Every touch of a control is
 * marshalled through app.Ui, while database checks go straight through DataObjectRow, so each test
 * compares what the list shows with what the tables hold. Select must pick a row by its text
 * before Edit, View or Delete is pressed, since those buttons act on the selected operation.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared;
using Caldazo.Sngpc.App.Sections.Inputs2.Extensions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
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
        /// <summary>
        /// The collection's shared database fixture, handed to every session this class starts.
        /// </summary>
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

                // Only rows whose first column starts with "Entrada" are purchases, so any other
                // operation in the list is dropped. Index 0 is the newest: NF 4522, from two days
                // back, must come before NF 4521, from ten days back.
                var purchases = Rows(app).Where(x => x[0].StartsWith("Entrada")).ToArray();
                Assert.Equal(2, purchases.Length);
                Assert.Contains("NF 4522", purchases[0][0]);
                Assert.Equal(DateTime.Today.AddDays(-2).ToString("dd/MM/yyyy"), purchases[0][2]);
                Assert.Contains("NF 4521", purchases[1][0]);

                // With the initial date five days back, the purchase from ten days back falls
                // outside the range and only the one from two days back remains.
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

                // A word that the committed purchase does not hold empties the list.
                Search(app, "pereira");
                Assert.DoesNotContain(Rows(app), x => x[0].Contains("NF 4522"));
                // The pager counts the rows that the search gives, not the whole period's.
                Assert.Equal("Página 0 de 0", app.Ui(() => Find(app, "lblPage").Text));

                // The same purchase returns for a word it does hold, so the search narrows the
                // list rather than only clearing it.
                Search(app, "medicamentos");
                Assert.Contains(Rows(app), x => x[0].Contains("NF 4522"));
            }
        }

        [Fact]
        public void EditingAPurchaseQuantity_ChangesTheStock()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                // The purchase puts 10 into batch L100. Lowering it to 6 and saving must leave the
                // batch at 6, so the edit replaces the old quantity instead of adding to it.
                CommitPurchase(app, DateTime.Today.AddDays(-3), "100", "L100", 10);

                Select(app, "NF 100");
                PressButton(app, "btnEdit");
                var dialog = app.WaitFor<DlgOperation>();
                FillCard(app, dialog, 1, editor => ((NumericUpDown) editor.Controls["nudCount"]).Value = 6);
                PressOk(app, dialog);
                // Two success messages are awaited: one from the commit that seeded the purchase
                // and one from the edit.
                WaitForMessages(app, "Cadastro concluído com sucesso.", 2);

                Assert.Equal(6m, Stock("CLONAZEPAM 2MG", "L100"));
            }
        }

        [Fact]
        public void DeletingAPurchase_TakesItsQuantityOutOfTheStock()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                // Purchases of 10 and 5 in the same batch make 15, and deleting the first must
                // leave exactly 5.
                CommitPurchase(app, DateTime.Today.AddDays(-3), "100", "L100", 10);
                CommitPurchase(app, DateTime.Today.AddDays(-2), "101", "L100", 5);

                Select(app, "NF 100");
                PressButton(app, "btnDelete");
                // Delete opens no dialog, so the test polls PURCHASE until one row is left before
                // reading the stock.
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
                // The purchase brings the batch to 10, and the sale below takes it to 6. Taking
                // the purchase's 10 back out would give -4, so the delete must be refused, keeping
                // both the purchase row and the 6.
                CommitPurchase(app, DateTime.Today.AddDays(-10), "100", "L100", 10);
                // Four of the batch were sold afterwards.
                var sell = DataObjectRow.ExecuteScalar("INSERT INTO SELL (CUSTOMER_ID, SELL_DATE) VALUES (0, ?) RETURNING ID", DateTime.Today.AddDays(-2));
                DataObjectRow.ExecuteNonQuery("INSERT INTO REL_SELL_MANUFACTURE_GROUP (SELL_ID, MANUFACTURE_GROUP_ID, PROD_LENGTH) " +
                                              "SELECT ?, ID, 4 FROM MANUFACTURE_GROUP WHERE NUMBER = 'L100'", sell);
                // The batch's PROD_LENGTH is lowered by the same 4 here, so the stock already
                // matches the sale before the delete is tried.
                DataObjectRow.ExecuteNonQuery("UPDATE MANUFACTURE_GROUP SET PROD_LENGTH = PROD_LENGTH - 4 WHERE NUMBER = 'L100'");

                Select(app, "NF 100");
                PressButton(app, "btnDelete");
                app.WaitForMessage("lotes negativos");

                Assert.Equal(1, Count("PURCHASE"));
                Assert.Equal(6m, Stock("CLONAZEPAM 2MG", "L100"));
            }
        }

        [Fact]
        public void APurchaseOfASubstanceFromTheUpdate_OpensInTheTimeline()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                // The substance added by the maker update is bought on invoice 90211 and then
                // opened with View. The one ProductModel in the dialog's queue must carry both the
                // substance's name and the supplier's name.
                MakerServicesTests.UpdateChemistries(app, "91010;FENOBARBITAL SODICO");
                var dialog = Open(app, "mnuNewPurchase");
                FillCard(app, dialog, 0, editor => FillSupplier(editor, "90211"));
                FillCard(app, dialog, 1, editor => FillProduct(editor, "FENOBARBITAL SODICO", "FB-77", 250));
                PressOk(app, dialog);
                app.WaitForMessage("Cadastro concluído com sucesso.");
                WaitUntil(() => !app.Ui(() => dialog.Visible));

                Select(app, "NF 90211");
                PressButton(app, "btnView");
                var view = app.WaitFor<DlgOperation>();
                var line = app.Ui(() => view.Queue.Items.FindModels<ProductModel>().Single());
                Assert.Equal("FENOBARBITAL SODICO", line.ProductName);
                // The substance's batch is kept with the invoice's supplier.
                Assert.Equal("DISTRIBUIDORA MEDICAMENTOS", line.SupplierName);
                app.Ui(() => view.Close());
            }
        }

        /// <summary>
        /// The Timeline's rows: operation, batch, date, quantity.
        /// </summary>
        private static string[][] Rows(MainWindowSession app)
        {
            // Each item's subitems become one string array whose first entry is the item's own
            // text, so x[0] is the operation and x[2] is the date as the list formats it.
            return app.Ui(() => ((ListView) Find(app, "lstOperations")).Items.Cast<ListViewItem>()
                .Select(x => x.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToArray());
        }

        private static void Search(MainWindowSession app, string text)
        {
            app.Ui(() =>
            {
                // The text is set before the click, so the search reads the new word.
                Find(app, "txtSearch").Text = text;
                ((Button) Find(app, "btnSearch")).PerformClick();
            });
        }

        private static void Select(MainWindowSession app, string text)
        {
            // First throws InvalidOperationException when no row contains the text, so the test
            // fails at the selection step.
            app.Ui(() => ((ListView) Find(app, "lstOperations")).Items.Cast<ListViewItem>().First(x => x.Text.Contains(text)).Selected = true);
        }

        private static int Count(string table)
        {
            // Counts every row of the named table; the delete tests check their result by row
            // count rather than by ID.
            return DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM " + table).To<int>();
        }
    }
}
