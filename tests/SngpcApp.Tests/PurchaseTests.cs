/*
 * Opens Nova compra from the main window, fills the supplier card and the product cards, presses
 * OK and reads the rows written: stock per batch, the invoice, the supplier, the purchase's link
 * rows and the log. The refused cases check that nothing reaches the tables. This class's own
 * Register inserts both drugs and takes precedence over the one-drug OperationCards.Register.
 */
using System;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Xunit;
using static SngpcApp.Tests.OperationCards;

namespace SngpcApp.Tests
{
    /// <summary>
    /// Movimentações > Nova compra: the supplier card (a new supplier, registered by it) and the
    /// product cards filled in their editors, OK commits the purchase.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class PurchaseTests
    {
        private readonly AppDatabase _database;

        public PurchaseTests(AppDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void PurchaseOfTwoProducts_RaisesTheirStock_AndWritesTheBookRows()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                var dialog = Open(app, "mnuNewPurchase");
                // Card 0 is the supplier, and cards 1 and 2 hold one product each.
                FillCard(app, dialog, 0, editor => FillSupplier(editor, "4521"));
                FillCard(app, dialog, 1, editor => FillProduct(editor, "CLONAZEPAM 2MG", "L100", 10));
                FillCard(app, dialog, 2, editor => FillProduct(editor, "DIAZEPAM 10MG", "L200", 4));

                PressOk(app, dialog);
                app.WaitForMessage("Cadastro concluído com sucesso.");

                Assert.Equal(10m, Stock("CLONAZEPAM 2MG", "L100"));
                Assert.Equal(4m, Stock("DIAZEPAM 10MG", "L200"));
                // The invoice typed as "4521" is read back from TICKET_SALE as the number 4521.
                Assert.Equal(4521, DataObjectRow.ExecuteScalar(
                    "SELECT TS.NUMBER FROM PURCHASE P INNER JOIN TICKET_SALE TS ON TS.ID = P.TICKET_SALE_ID").To<int>());
                // The supplier typed in mixed case is stored in capitals.
                Assert.Equal("DISTRIBUIDORA MEDICAMENTOS", DataObjectRow.ExecuteScalar(
                    "SELECT C.NAME FROM TICKET_SALE TS INNER JOIN SUPPLIER S ON S.COMPANY_ID = TS.ORIGIN_COMPANY_ID " +
                    "INNER JOIN COMPANY C ON C.ID = S.COMPANY_ID").To<string>());
                // 10 + 4 = 14, the quantities of both product lines summed over the purchase's
                // link rows.
                Assert.Equal(14m, DataObjectRow.ExecuteScalar(
                    "SELECT SUM(R.PROD_LENGTH) FROM REL_PURCHASE_MANUFACTURE_GROUP R " +
                    "INNER JOIN OPERATION O ON O.ID = R.OPERATION_ID WHERE O.OP = 0").To<decimal>());
                // Two LOG rows match the operation and nature checked, as many as the product
                // lines.
                Assert.Equal(2, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM LOG WHERE OPERATION = 1 AND NATURE = 0").To<int>());
            }
        }

        [Fact]
        public void IncompleteCards_AreRefused_AndNothingIsWritten()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                var dialog = Open(app, "mnuNewPurchase");
                // A count of 0 makes the card's commit be refused with "Informe a quantidade."
                FillCard(app, dialog, 1, editor => FillProduct(editor, "CLONAZEPAM 2MG", "L100", 0));
                app.WaitForMessage("Informe a quantidade.");

                // The supplier card is left without its invoice.
                PressOk(app, dialog);
                app.WaitForMessage("Informações da Nota Fiscal não foram preenchidas.");

                // After the refusal the dialog stays open, and neither an invoice nor a batch has
                // been written.
                Assert.True(app.Ui(() => dialog.Visible));
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM TICKET_SALE").To<int>());
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM MANUFACTURE_GROUP").To<int>());
            }
        }

        [Fact]
        public void PurchaseOnTheBlockedDate_IsRefused()
        {
            using (var app = MainWindowSession.Start(_database, () =>
            {
                Register();
                // A confirmed inventory today blocks the movements up to today.
                DataObjectRow.ExecuteNonQuery("INSERT INTO INVENTORY (INVENTORY_DATE, CONFIRMED, INVENTORY_TYPE) VALUES (?, 1, 10)", DateTime.Today);
            }))
            {
                var dialog = Open(app, "mnuNewPurchase");
                FillCard(app, dialog, 0, editor => FillSupplier(editor, "77"));
                FillCard(app, dialog, 1, editor => FillProduct(editor, "DIAZEPAM 10MG", "L300", 2));

                PressOk(app, dialog);
                // The purchase falls in the period the confirmed inventory blocks, so it is
                // refused and no PURCHASE row is written.
                app.WaitForMessage("período está bloqueado");

                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM PURCHASE").To<int>());
            }
        }

        private static void Register()
        {
            SingletonPattern<MainConfig>.Instance.LoadDefaultConfig();

            var manufacture = DataObjectRow.ExecuteScalar("INSERT INTO MANUFACTURE (NAME) VALUES (?) RETURNING ID", "LABORATORIO");
            // Unlike the other Register helpers, these inserts leave PRODUCT_CLASS and IS_APPROVED
            // unset.
            DataObjectRow.ExecuteNonQuery("INSERT INTO PRODUCT (NAME, REGISTER_MS, MANUFACTURE_ID, PRODUCT_ACTIVE) VALUES (?, ?, ?, 1)",
                "CLONAZEPAM 2MG", "1000100010001", manufacture);
            DataObjectRow.ExecuteNonQuery("INSERT INTO PRODUCT (NAME, REGISTER_MS, MANUFACTURE_ID, PRODUCT_ACTIVE) VALUES (?, ?, ?, 1)",
                "DIAZEPAM 10MG", "1000200020002", manufacture);
        }
    }
}
