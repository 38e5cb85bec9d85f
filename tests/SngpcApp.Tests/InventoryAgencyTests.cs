using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Sngpc.App.UI.Features.Shared;
using Xunit;

namespace SngpcApp.Tests
{
    /// <summary>
    /// The inventory and the agency, from the Sync section's Inventário menu: saved to a file,
    /// imported from the agency's site, finalized there, exported to its web service.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class InventoryAgencyTests
    {
        private readonly AppDatabase _database;

        public InventoryAgencyTests(AppDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void SaveOnFile_WritesTheInventoryXml()
        {
            var file = Path.Combine(MainWindowSession.FilesDir, "inventario-" + Guid.NewGuid().ToString("N") + ".xml");
            using (var app = MainWindowSession.Start(_database))
            {
                ClickInventoryItem(app, "mnuSaveInventory");
                AcceptDate(app, DateTime.Today.AddDays(-1));
                var dialog = WaitForForm(app, "DialogForm");
                app.Ui(() =>
                {
                    Controls(dialog).OfType<ComboBox>().First(x => x.DropDownStyle != ComboBoxStyle.DropDownList).Text = file;
                    dialog.BeginInvoke(new Action(((Button)dialog.AcceptButton).PerformClick));
                });

                app.WaitForMessage("Inventário salvo com sucesso.");
                var xml = File.ReadAllText(file);
                Assert.Contains("44555666000181", xml);
                Assert.Contains(DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), xml);
            }
        }

        #region The section

        private static void ClickInventoryItem(MainWindowSession app, string name)
        {
            app.Ui(() =>
            {
                var page = (TabPage)app.Main.Controls.Find("tabSync", true).Single();
                ((TabControl)page.Parent).SelectedTab = page;
                var menu = (ToolStripDropDownItem)((ToolStrip)app.Main.Controls.Find("tsActions", true).Single()).Items["ddInventory"];
                app.Main.BeginInvoke(new Action(menu.DropDownItems[name].PerformClick));
            });
        }

        private static void AcceptDate(MainWindowSession app, DateTime date)
        {
            var dlg = app.WaitFor<DlgDateSelection>();
            app.Ui(() =>
            {
                dlg.StartDate = date;
                dlg.EndDate = date;
                dlg.BeginInvoke(new Action(((Button)dlg.AcceptButton).PerformClick));
            });
        }

        /// <summary>
        /// An open form of a type the program doesn't name (the file dialog's form under Mono).
        /// </summary>
        private static Form WaitForForm(MainWindowSession app, string typeName)
        {
            var end = DateTime.Now.AddSeconds(60);
            while (DateTime.Now < end)
            {
                var form = app.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == typeName && x.Visible));
                if (form != null)
                    return form;
                Thread.Sleep(100);
            }
            throw new TimeoutException(typeName + " não apareceu. Mensagens: " + string.Join(" | ", app.Messages));
        }

        private static System.Collections.Generic.IEnumerable<Control> Controls(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (var inner in Controls(child))
                    yield return inner;
            }
        }

        #endregion
    }
}
