/*
 * Runs the new-sale dialog through the main window and checks what gets committed. Before the
 * window starts, Register seeds two products with one batch each: L100 holds 10 and L200 holds 4.
 * Each test opens the dialog from the menu, fills the header and the numbered cards with the
 * OperationCards helpers, presses OK and waits for the program's message. It then reads stock and
 * rows back with SQL. The cases are a committed sale, a refusal over a batch's stock, a refusal
 * for missing prescription data, and two prescribers that differ only by council.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Xunit;
using static SngpcApp.Tests.OperationCards;

namespace SngpcApp.Tests
{
    /// <summary>
    /// Movimentações > Nova venda: the buyer, prescription and prescriber cards and the product
    /// cards filled in their editors, OK commits the sale.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class SaleTests
    {
        private readonly AppDatabase _database;

        public SaleTests(AppDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void SaleOfTwoProductsWithAPrescription_LowersTheirStock_AndWritesTheRows()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                // The dialog comes from the menu item, as a user opens it.
                var dialog = Open(app, "mnuNewSale");
                // Fills the buyer, prescription and prescriber cards for prescription NR-5501,
                // dated today.
                FillSaleHeader(app, dialog, "NR-5501", DateTime.Today);
                // Cards 3 and 4 hold the products, each filled in its editor: 3 units of batch
                // L100 and 1 unit of L200.
                FillCard(app, dialog, 3, editor => FillSoldProduct(editor, "CLONAZEPAM 2MG", "L100", 3));
                FillCard(app, dialog, 4, editor => FillSoldProduct(editor, "DIAZEPAM 10MG", "L200", 1));

                PressOk(app, dialog);
                app.WaitForMessage("Cadastro concluído com sucesso.");

                // Stock falls by the quantity sold: 10 - 3 = 7 for L100 and 4 - 1 = 3 for L200.
                Assert.Equal(7m, Stock("CLONAZEPAM 2MG", "L100"));
                Assert.Equal(3m, Stock("DIAZEPAM 10MG", "L200"));

                // Single: exactly one prescription was written, joined to its buyer and its
                // prescriber.
                var prescription = DataObjectRow.Select(
                    "SELECT P.NUMBER, P.PRESCRIPTION_TYPE, P.USE_TYPE, C.NAME, C.DOCUMENT_NUMBER, D.NAME AS DOCTOR " +
                    "FROM PRESCRIPTION P INNER JOIN CUSTOMER C ON C.ID = P.CUSTOMER_ID INNER JOIN DOCTOR D ON D.ID = P.DOCTOR_ID").Single();
                // The number, type, use, the buyer's name and document, and the prescriber all
                // come from the header filled above.
                Assert.Equal("NR-5501", prescription["NUMBER"].To<string>());
                Assert.Equal((int)RecipeType.B, prescription["PRESCRIPTION_TYPE"].To<int>());
                Assert.Equal((int)UseType.Human, prescription["USE_TYPE"].To<int>());
                Assert.Equal("MARIA DA SILVA", prescription["NAME"].To<string>());
                Assert.Equal("12345678", prescription["DOCUMENT_NUMBER"].To<string>());
                Assert.Equal("JOSE PRESCRITOR", prescription["DOCTOR"].To<string>());

                // The sale lines whose operation has OP = 1 and the same prescription, for today's
                // sales, sorted by batch.
                var lines = DataObjectRow.Select(
                    "SELECT MG.NUMBER, R.PROD_LENGTH, R.PROD_PRESCRIPTION_LENGTH FROM REL_SELL_MANUFACTURE_GROUP R " +
                    "INNER JOIN SELL S ON S.ID = R.SELL_ID INNER JOIN OPERATION O ON O.ID = R.OPERATION_ID " +
                    "INNER JOIN MANUFACTURE_GROUP MG ON MG.ID = R.MANUFACTURE_GROUP_ID " +
                    "WHERE O.OP = 1 AND O.PRESCRIPTION_ID = R.PRESCRIPTION_ID AND S.SELL_DATE = ? ORDER BY MG.NUMBER", DateTime.Today);
                // Each line reads as batch:sold:prescribed, and both quantities equal what was
                // entered on that card.
                Assert.Equal(new[] { "L100:3:3", "L200:1:1" },
                    lines.Select(x => x["NUMBER"] + ":" + x["PROD_LENGTH"].To<int>() + ":" + x["PROD_PRESCRIPTION_LENGTH"].To<int>()).ToArray());
                // Two LOG rows with these OPERATION and NATURE values, as many as the sale's
                // product lines.
                Assert.Equal(2, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM LOG WHERE OPERATION = 2 AND NATURE = 0").To<int>());
            }
        }

        [Fact]
        public void SaleOverTheStockOfTheBatch_IsRefused_AndTheStockIsUnchanged()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                var dialog = Open(app, "mnuNewSale");
                FillSaleHeader(app, dialog, "NR-5502", DateTime.Today);
                FillCard(app, dialog, 3, editor => FillSoldProduct(editor, "CLONAZEPAM 2MG", "L100", 2));
                // 5 units are asked from L200, which holds 4, while the L100 line of 2 fits within
                // its 10.
                FillCard(app, dialog, 4, editor => FillSoldProduct(editor, "DIAZEPAM 10MG", "L200", 5));

                PressOk(app, dialog);
                // The message names the batch and the product whose balance would go below zero.
                app.WaitForMessage("O lote L200 de DIAZEPAM 10MG ficaria com saldo negativo.");

                // The dialog stays open so the sale can be corrected.
                Assert.True(app.Ui(() => dialog.Visible));
                // Nothing of the sale is kept, not even the L100 line that fit its stock. Both
                // balances are unchanged, and no sale, prescription or customer row exists.
                Assert.Equal(10m, Stock("CLONAZEPAM 2MG", "L100"));
                Assert.Equal(4m, Stock("DIAZEPAM 10MG", "L200"));
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM SELL").To<int>());
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM PRESCRIPTION").To<int>());
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM CUSTOMER").To<int>());
            }
        }

        [Fact]
        public void PrescriptionWithoutItsNumberOrPrescriber_IsRefused_AndNothingIsWritten()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                var dialog = Open(app, "mnuNewSale");
                // No header this time, only a product card and then a prescription type.
                FillCard(app, dialog, 3, editor => FillSoldProduct(editor, "CLONAZEPAM 2MG", "L100", 2));
                // Choosing type B on card 1 at once asks for the prescription number, which is
                // left blank.
                FillCard(app, dialog, 1, editor => ((ComboBox)editor.Controls["cmbType"]).SelectedItem = RecipeType.B);
                app.WaitForMessage("Informe o número da receita.");

                // The prescriber card is left empty.
                PressOk(app, dialog);
                // OK is refused because the prescriber card is empty.
                app.WaitForMessage("Dados do prescritor não foram preenchidos.");

                // The dialog stays open and nothing is written, so the L100 stock is still 10.
                Assert.True(app.Ui(() => dialog.Visible));
                Assert.Equal(10m, Stock("CLONAZEPAM 2MG", "L100"));
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM SELL").To<int>());
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM PRESCRIPTION").To<int>());
            }
        }

        [Fact]
        public void PrescriberOfAnotherCouncil_WithTheSameNumberAndUF_IsRegisteredApart()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                // Two sales in turn: the first keeps the header's prescriber, and the second
                // changes it on card 2.
                foreach (var concil in new[] { Concil.CRM, Concil.CRO })
                {
                    var dialog = Open(app, "mnuNewSale");
                    // The council's name makes each prescription number distinct, NR-CRM and
                    // NR-CRO.
                    FillSaleHeader(app, dialog, "NR-" + concil, DateTime.Today);
                    // The header's prescriber is CRM 45678 SP; the second sale's is a CRO of that number and UF.
                    if (concil == Concil.CRO)
                        FillCard(app, dialog, 2, editor =>
                        {
                            editor.Controls["txtName"].Text = "Marcos Dentista";
                            ((ComboBox)editor.Controls["cmbConcil"]).SelectedItem = concil;
                        });
                    // 1 unit of L100 per sale, so both sales fit its stock of 10.
                    FillCard(app, dialog, 3, editor => FillSoldProduct(editor, "CLONAZEPAM 2MG", "L100", 1));
                    PressOk(app, dialog);
                    // Messages pile up over the session, so after the second sale two success
                    // messages are expected.
                    WaitForMessages(app, "Cadastro concluído com sucesso.", concil == Concil.CRM ? 1 : 2);
                    // The next Open must wait until this dialog has closed.
                    WaitUntil(() => !app.Ui(() => dialog.Visible));
                }

                var prescriptions = DataObjectRow.Select(
                    "SELECT P.NUMBER, D.NAME, D.PROFESSIONAL_CONCIL FROM PRESCRIPTION P INNER JOIN DOCTOR D ON D.ID = P.DOCTOR_ID ORDER BY P.NUMBER");
                // There are two DOCTOR rows: the same number and UF under CRO gives a new
                // prescriber rather than reusing the CRM one. The name typed in mixed case is
                // saved upper-cased. ORDER BY puts NR-CRM first.
                Assert.Equal(new[] { "NR-CRM:JOSE PRESCRITOR:CRM", "NR-CRO:MARCOS DENTISTA:CRO" },
                    prescriptions.Select(x => x["NUMBER"] + ":" + x["NAME"] + ":" + x["PROFESSIONAL_CONCIL"]).ToArray());
            }
        }

        private static void Register()
        {
            // Every test passes Register to MainWindowSession.Start, so each window's data follows
            // MainConfig's default settings.
            SingletonPattern<MainConfig>.Instance.LoadDefaultConfig();

            // RETURNING ID hands back the generated key, which becomes each product's
            // MANUFACTURE_ID.
            var manufacture = DataObjectRow.ExecuteScalar("INSERT INTO MANUFACTURE (NAME) VALUES (?) RETURNING ID", "LABORATORIO");
            foreach (var product in new[] { new { Name = "CLONAZEPAM 2MG", Ms = "1000100010001", Batch = "L100", Stock = 10 },
                                            new { Name = "DIAZEPAM 10MG", Ms = "1000200020002", Batch = "L200", Stock = 4 } })
            {
                var id = DataObjectRow.ExecuteScalar(
                    "INSERT INTO PRODUCT (NAME, REGISTER_MS, MANUFACTURE_ID, PRODUCT_ACTIVE, IS_APPROVED) VALUES (?, ?, ?, 1, 1) RETURNING ID",
                    product.Name, product.Ms, manufacture);
                // The batch's PROD_LENGTH holds the starting balance the tests check against, 10
                // for L100 and 4 for L200.
                DataObjectRow.ExecuteNonQuery("INSERT INTO MANUFACTURE_GROUP (NUMBER, PRODUCT_ID, PROD_LENGTH) VALUES (?, ?, ?)",
                    product.Batch, id, product.Stock);
            }
        }
    }
}
