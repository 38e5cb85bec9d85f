/*
 * Drives the Timeline's inventory dialogs through a MainWindowSession on the shared database and
 * checks the stock that ends up in MANUFACTURE_GROUP. Each test starts the main window with this
 * class's Register and enters an inventory through EnterInventory, which fills card 1 onward of
 * DlgInsertInventory and waits for the first success message. Some tests then adjust that
 * inventory through its "Ajuste" row and DlgInventoryAdjust. Success messages pile up over a
 * session, so a later commit waits for the second one. The card helpers, OK and Stock come from
 * OperationCards through the static import.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Inventory;
using Caldazo.Sngpc.App.Sections.Inputs2.Extensions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Timeline.Dialogs;
using Xunit;
using static SngpcApp.Tests.OperationCards;

namespace SngpcApp.Tests
{
    /// <summary>
    /// The Timeline's "Novo inventário" (DlgInsertInventory) and the adjustments of its "Ajuste" row
    /// (DlgInventoryAdjust), both committed by InventoryCommit.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class InventoryTests
    {
        /// <summary>
        /// The collection's database fixture, passed to every MainWindowSession.Start so each test
        /// starts the program on it.
        /// </summary>
        private readonly AppDatabase _database;

        public InventoryTests(AppDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void InventoryOfTwoProducts_SetsTheirStock()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                // Cards 1 and 2 of the inventory count 10 of batch L100 and 4 of batch L200, and
                // each batch's stock becomes its count.
                EnterInventory(app);

                Assert.Equal(10m, Stock("CLONAZEPAM 2MG", "L100"));
                Assert.Equal(4m, Stock("DIAZEPAM 10MG", "L200"));
            }
        }

        [Fact]
        public void AnAdjustmentOfTheInventory_ChangesTheStock()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                EnterInventory(app);

                // Select waits until the list holds the inventory's "Ajuste" row before selecting
                // it, and btnEdit then opens that row's DlgInventoryAdjust.
                Select(app, "Ajuste");
                PressButton(app, "btnEdit");
                var dialog = app.WaitFor<DlgInventoryAdjust>();
                // The date card, the inventory's two adjustments, then the empty card.
                FillCard(app, dialog, 3, editor =>
                {
                    FillProduct(editor, "CLONAZEPAM 2MG", "L100", 3);
                    ((ComboBox) editor.Controls["cmbKind"]).SelectedIndex = 1; // Venda
                });
                PressOk(app, dialog);
                // The count is 2 because the inventory's own commit already produced one success
                // message in this session.
                WaitForMessages(app, "Cadastro concluído com sucesso.", 2);

                // Selling 3 from the batch counted at 10 leaves 7, and the DIAZEPAM batch, which
                // no adjustment line names, keeps its 4.
                Assert.Equal(7m, Stock("CLONAZEPAM 2MG", "L100"));
                Assert.Equal(4m, Stock("DIAZEPAM 10MG", "L200"));
            }
        }

        [Fact]
        public void ASubstanceLine_NamesItsSupplier_AndOneWithoutIsRefused()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                // Loads a chemistry line naming the substance; Register inserts only the two drug
                // products.
                MakerServicesTests.UpdateChemistries(app, "91010;FENOBARBITAL SODICO");
                PressButton(app, "btnInsertInventory");
                var dialog = app.WaitFor<DlgInsertInventory>();
                // With no supplier CNPJ the card is refused when it is committed, so the first OK
                // has no line to save.
                FillCard(app, dialog, 1, editor => FillProduct(editor, "FENOBARBITAL SODICO", "FB-90", 100));
                app.WaitForMessage("CNPJ inválido.");
                PressOk(app, dialog);
                WaitUntil(() => !app.Ui(() => dialog.Visible));
                // An empty MANUFACTURE_GROUP shows that the refused line created no batch.
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM MANUFACTURE_GROUP").To<int>());

                PressButton(app, "btnInsertInventory");
                dialog = app.WaitFor<DlgInsertInventory>();
                // FillSubstance adds the supplier's CNPJ and name, and this time the card is
                // accepted.
                FillCard(app, dialog, 1, editor => FillSubstance(editor, 100));
                PressOk(app, dialog);
                // The first OK, with no line to save, also ends in the success message.
                WaitForMessages(app, "Cadastro concluído com sucesso.", 2);

                Assert.Equal(1, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM MANUFACTURE_GROUP").To<int>());
                Assert.Equal(100m, Stock("FENOBARBITAL SODICO", "FB-90"));
                // The CNPJ was typed with its dots, slash and dash but is stored as the bare 14
                // digits, and the join through MANUFACTURE_GROUP_CHEMISTRY ties the batch to that
                // company.
                Assert.Equal("33415826000170", DataObjectRow.ExecuteScalar(
                    "SELECT C.CNPJ FROM MANUFACTURE_GROUP MG INNER JOIN MANUFACTURE_GROUP_CHEMISTRY MGC ON MGC.MANUFACTURE_GROUP_ID = MG.ID " +
                    "INNER JOIN COMPANY C ON C.ID = MGC.SUPPLIER_COMPANY_ID WHERE MG.NUMBER = ?", "FB-90"));
            }
        }

        [Fact]
        public void AnAdjustmentOfASubstance_NamesItsSupplier_AndReachesItsBatch()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                MakerServicesTests.UpdateChemistries(app, "92011;FENOBARBITAL SODICO");
                // The inventory's only line is the substance with its supplier, counting 100.
                EnterInventory(app, editor => FillSubstance(editor, 100));

                Select(app, "Ajuste");
                PressButton(app, "btnEdit");
                var dialog = app.WaitFor<DlgInventoryAdjust>();
                // The date card, the inventory's line (with its supplier), then the empty card.
                FillCard(app, dialog, 2, editor =>
                {
                    FillSubstance(editor, 5);
                    ((ComboBox) editor.Controls["cmbKind"]).SelectedIndex = 1; // Venda
                });
                // The queue's last AdjustProductModel is the card just filled; its supplier name
                // comes back in capitals, though FillSubstance typed it in mixed case.
                Assert.Equal("INSUMOS PAULISTA LTDA", app.Ui(() => dialog.Queue.Items.FindModels<AdjustProductModel>().Last().SupplierName));
                PressOk(app, dialog);
                WaitForMessages(app, "Cadastro concluído com sucesso.", 2);

                // The 100 counted minus the 5 sold leaves 95, and a single batch row shows the
                // adjustment reached the inventory's batch instead of making a new one.
                Assert.Equal(95m, Stock("FENOBARBITAL SODICO", "FB-90"));
                Assert.Equal(1, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM MANUFACTURE_GROUP").To<int>());
            }
        }

        /// <summary>
        /// A substance line is FillProduct's card plus the supplier's CNPJ and name, found by a
        /// recursive search, unlike FillProduct's direct lookups.
        /// </summary>
        private static void FillSubstance(Control editor, int count)
        {
            FillProduct(editor, "FENOBARBITAL SODICO", "FB-90", count);
            editor.Controls.Find("txtSupplierCnpj", true)[0].Text = "33.415.826/0001-70";
            editor.Controls.Find("txtSupplierName", true)[0].Text = "Insumos Paulista Ltda";
        }

        /// <summary>
        /// Takes precedence over OperationCards.Register within this class and inserts both drugs
        /// the inventory names, under one manufacturer. Each REGISTER_MS is the name's length
        /// followed by a fixed suffix, so "CLONAZEPAM 2MG" (14 characters) gets 1400100010001 and
        /// "DIAZEPAM 10MG" (13) gets 1300100010001, two different numbers.
        /// </summary>
        private static void Register()
        {
            SingletonPattern<MainConfig>.Instance.LoadDefaultConfig();

            var manufacture = DataObjectRow.ExecuteScalar("INSERT INTO MANUFACTURE (NAME) VALUES (?) RETURNING ID", "LABORATORIO");
            foreach (var name in new[] { "CLONAZEPAM 2MG", "DIAZEPAM 10MG" })
                DataObjectRow.ExecuteNonQuery("INSERT INTO PRODUCT (NAME, REGISTER_MS, MANUFACTURE_ID, PRODUCT_ACTIVE, PRODUCT_CLASS, IS_APPROVED) VALUES (?, ?, ?, 1, 0, 1)",
                    name, name.Length + "00100010001", manufacture);
        }

        private static void EnterInventory(MainWindowSession app)
        {
            // The two-product inventory that the first two tests start from.
            EnterInventory(app, editor => FillProduct(editor, "CLONAZEPAM 2MG", "L100", 10),
                editor => FillProduct(editor, "DIAZEPAM 10MG", "L200", 4));
        }

        /// <summary>
        /// Novo inventário with one card filled by each of lines, in order.
        /// </summary>
        private static void EnterInventory(MainWindowSession app, params Action<Control>[] lines)
        {
            // Card i + 1 takes lines[i] because card 0 is the date card. Waiting for exactly one
            // success message requires that nothing was committed earlier in the session, and
            // waiting for the dialog to hide keeps the next step from finding it still open.
            PressButton(app, "btnInsertInventory");
            var dialog = app.WaitFor<DlgInsertInventory>();
            for (var i = 0; i < lines.Length; i++)
                FillCard(app, dialog, i + 1, lines[i]);
            PressOk(app, dialog);
            WaitForMessages(app, "Cadastro concluído com sucesso.", 1);
            WaitUntil(() => !app.Ui(() => dialog.Visible));
        }

        /// <summary>
        /// Selects the Timeline's first row of that operation, once the list shows it.
        /// </summary>
        internal static void Select(MainWindowSession app, string text)
        {
            // Polls for up to WaitUntil's limit until some row's text starts with the given text;
            // the next call then selects the first such row on the UI thread.
            WaitUntil(() => app.Ui(() => ((ListView) Find(app, "lstOperations")).Items.Cast<ListViewItem>().Any(x => x.Text.StartsWith(text))));
            app.Ui(() => ((ListView) Find(app, "lstOperations")).Items.Cast<ListViewItem>().First(x => x.Text.StartsWith(text)).Selected = true);
        }

    }
}
