using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Inventory;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared;
using Caldazo.Sngpc.App.Sections.Timeline.Dialogs;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;
using Xunit;

namespace SngpcApp.Tests
{
    /// <summary>
    /// The Timeline's "Novo inventário" (DlgInsertInventory) and the adjustments of its "Ajuste" row
    /// (DlgInventoryAdjust), both committed by InventoryCommit.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class InventoryTests
    {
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
                EnterInventory(app);

                Assert.Equal(10m, Stock("L100"));
                Assert.Equal(4m, Stock("L200"));
            }
        }

        [Fact]
        public void AnAdjustmentOfTheInventory_ChangesTheStock()
        {
            using (var app = MainWindowSession.Start(_database, Register))
            {
                EnterInventory(app);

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
                WaitForMessages(app, "Cadastro concluído com sucesso.", 2);

                Assert.Equal(7m, Stock("L100"));
                Assert.Equal(4m, Stock("L200"));
            }
        }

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
            PressButton(app, "btnInsertInventory");
            var dialog = app.WaitFor<DlgInsertInventory>();
            FillCard(app, dialog, 1, editor => FillProduct(editor, "CLONAZEPAM 2MG", "L100", 10));
            FillCard(app, dialog, 2, editor => FillProduct(editor, "DIAZEPAM 10MG", "L200", 4));
            PressOk(app, dialog);
            WaitForMessages(app, "Cadastro concluído com sucesso.", 1);
            WaitUntil(() => !app.Ui(() => dialog.Visible));
        }

        /// <summary>
        /// Opens the editor of the card at that index, fills it and commits it as Enter does.
        /// </summary>
        private static void FillCard(MainWindowSession app, DlgOperation dialog, int index, Action<Control> fill)
        {
            app.Ui(() =>
            {
                dialog.Queue.SelectedIndex = index;
                dialog.Queue.Edit();
            });
            DynamicInteractionEditor editor = null;
            for (var i = 0; i < 100 && editor == null; i++, Thread.Sleep(100))
                editor = app.Ui(() => dialog.Queue.Controls.OfType<DynamicInteractionEditor>().FirstOrDefault(x => x.Visible));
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
            var products = (ComboBox) editor.Controls["cmbProduct"];
            products.SelectedIndex = products.FindStringExact(product);
            editor.Controls["txtManGroup"].Text = batch;
            ((NumericUpDown) editor.Controls["nudCount"]).Value = count;
        }

        private static void PressOk(MainWindowSession app, DlgOperation dialog)
        {
            app.Ui(() => dialog.BeginInvoke(new Action(((Button) dialog.Controls.Find("btnOk", true)[0]).PerformClick)));
        }

        private static Control Find(MainWindowSession app, string name)
        {
            return app.Main.Controls.Find("timelineSectionView", true).Single().Controls.Find(name, true).Single();
        }

        private static void Select(MainWindowSession app, string text)
        {
            WaitUntil(() => app.Ui(() => ((ListView) Find(app, "lstOperations")).Items.Cast<ListViewItem>().Any(x => x.Text.StartsWith(text))));
            app.Ui(() => ((ListView) Find(app, "lstOperations")).Items.Cast<ListViewItem>().First(x => x.Text.StartsWith(text)).Selected = true);
        }

        private static void PressButton(MainWindowSession app, string name)
        {
            app.Ui(() =>
            {
                var button = ((ToolStrip) Find(app, "toolStrip")).Items[name];
                Assert.True(button.Enabled, name);
                app.Main.BeginInvoke(new Action(button.PerformClick));
            });
        }

        private static void WaitForMessages(MainWindowSession app, string part, int count)
        {
            WaitUntil(() =>
            {
                lock (app.Messages)
                    return app.Messages.Count(x => x.Contains(part)) >= count;
            }, () => string.Join(" | ", app.Messages));
        }

        private static void WaitUntil(Func<bool> condition, Func<string> describe = null)
        {
            for (var i = 0; i < 600; i++, Thread.Sleep(100))
            {
                if (condition())
                    return;
            }
            throw new TimeoutException(describe == null ? "" : describe());
        }

        private static decimal Stock(string batch)
        {
            return DataObjectRow.ExecuteScalar("SELECT PROD_LENGTH FROM MANUFACTURE_GROUP WHERE NUMBER = ?", batch).To<decimal>();
        }
    }
}
