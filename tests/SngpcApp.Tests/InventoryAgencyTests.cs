/*
 * Drives the Inventário menu of the Sync tab against the agency's web service and checks the files
 * and rows that result. Each test starts a MainWindowSession, and some prepare data in the setup
 * step: they point the drugstore at the site's CNPJ and send an inventory straight through the
 * SNGPC client, keeping the hash it answers. Menu items, date dialogs and confirmations are then
 * clicked through posted BeginInvoke calls, because they open modal forms. The results are read
 * from the database, from files the service keeps in MainWindowSession.FilesDir under the hash, or
 * from app.Messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory.Medicine;
using Caldazo.Sngpc.App.Sections.SubSections;
using Caldazo.Sngpc.App.Singleton;
using Caldazo.Sngpc.App.UI.Features.Inventory;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Inventory;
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
            // A fresh GUID in the name means no earlier run's file can satisfy the checks.
            var file = Path.Combine(MainWindowSession.FilesDir, "inventario-" + Guid.NewGuid().ToString("N") + ".xml");
            using (var app = MainWindowSession.Start(_database, OperationCards.Register))
            {
                // A purchase of 10 units of batch L100, dated two days ago, before the inventory
                // date of yesterday used below.
                OperationCards.CommitPurchase(app, DateTime.Today.AddDays(-2), "4521", "L100", 10);
                ClickInventoryItem(app, "mnuSaveInventory");
                AcceptDate(app, DateTime.Today.AddDays(-1));
                var dialog = WaitForForm(app, "DialogForm");
                app.Ui(() =>
                {
                    // The file dialog is searched in depth, and its editable combo, the only one
                    // that is not DropDownList, receives the path. The accept click is posted so
                    // that app.Ui returns before the dialog closes.
                    Controls(dialog).OfType<ComboBox>().First(x => x.DropDownStyle != ComboBoxStyle.DropDownList).Text = file;
                    dialog.BeginInvoke(new Action(((Button)dialog.AcceptButton).PerformClick));
                });

                app.WaitForMessage("Inventário salvo com sucesso.");
                var xml = File.ReadAllText(file);
                Assert.Contains("44555666000181", xml);
                // The inventory date appears in the XML in yyyy-MM-dd form.
                Assert.Contains(DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), xml);
                // The psychotropic's therapeutic class as SNGPC writes it.
                Assert.Contains("<classeTerapeutica>2</classeTerapeutica>", xml);
            }
        }

        [Fact]
        public void Export_SendsTheInventoryFile_WhichTheStandInKeepsUnderItsHash()
        {
            using (var app = MainWindowSession.Start(_database))
            {
                ClickInventoryItem(app, "mnuSendInventory");
                AcceptDate(app, DateTime.Today.AddDays(-1));
                // The inventory to send is shown for confirmation.
                var confirmation = app.WaitFor<DlgInventoryAdjust>();
                // The OK button sits inside nested containers, so it is found with a recursive
                // Controls.Find.
                app.Ui(() => confirmation.BeginInvoke(new Action(((Button)confirmation.Controls.Find("btnOk", true)[0]).PerformClick)));

                // The MESSAGE_TYPE is cast to short to match the column, and the hash stays null
                // until the sent inventory has been recorded. WaitUntil returns the first non-null
                // hash.
                var hash = WaitUntil(() => DataObjectRow.ExecuteScalar("SELECT HASH FROM TOP_MESSAGE WHERE MESSAGE_TYPE = ?", (short)MessageTypes.Inventory) as string,
                                     x => x != null, "o inventário enviado", app);
                // The service keeps the file it received as <hash>.xml in FilesDir.
                var kept = Path.Combine(MainWindowSession.FilesDir, hash + ".xml");
                Assert.True(File.Exists(kept));
                Assert.Contains("44555666000181", File.ReadAllText(kept));
                // The confirmed INVENTORY row with INVENTORY_TYPE 12 carries the date accepted in
                // the dialog.
                Assert.Equal(DateTime.Today.AddDays(-1), Convert.ToDateTime(DataObjectRow.ExecuteScalar(
                    "SELECT INVENTORY_DATE FROM INVENTORY WHERE INVENTORY_TYPE = 12 AND CONFIRMED = 1")));
            }
        }

        [Fact]
        public void Finalize_ReachesTheStandInsFinalizePage_AfterAWrongPasswordIsRefused()
        {
            string hash = null;
            // The inventory is sent in the setup step, so it is already with the service when the
            // window opens.
            using (var app = MainWindowSession.Start(_database, () =>
            {
                UseSiteEnterprise();
                hash = SendInventoryFile(DateTime.Today.AddDays(-3), Medicine("1029800520011", "L100", 7));
            }))
            {
                // A wrong password is set first, so the first finalize attempt must end with the
                // refusal message. The right password is set before the second attempt.
                CurrentDrugstore.Instance.EmployeePassword = "errada";
                ClickInventoryItem(app, "mnuFinalizeInventory");
                app.WaitForMessage("O SNGPC recusou seu email ou senha");

                CurrentDrugstore.Instance.EmployeePassword = MainWindowSession.SngpcPassword;
                ClickInventoryItem(app, "mnuFinalizeInventory");
                var dlg = app.WaitFor<DlgFinalizeInventory>();
                // The code the stand-in drew in the image, which the pharmacist reads from it.
                var code = File.ReadAllLines(Path.Combine(MainWindowSession.FilesDir, hash + ".codes")).Last().Split('=')[1];
                app.Ui(() =>
                {
                    ((ComboBox)dlg.Controls.Find("cboReason", true)[0]).SelectedIndex = 0;
                    // With the first reason chosen and the code typed in, the accept click is
                    // posted so that the dialog finishes on the UI thread.
                    dlg.Controls.Find("txtCode", true)[0].Text = code;
                    dlg.BeginInvoke(new Action(((Button)dlg.AcceptButton).PerformClick));
                });

                var finalized = Path.Combine(MainWindowSession.FilesDir, hash + ".finalized");
                // The service writes <hash>.finalized when the finalization arrives. One of its
                // lines must be the reason text.
                WaitUntil(() => File.Exists(finalized), x => x, "a finalização no site", app);
                Assert.Contains("Inventário conferido pelo responsável técnico", File.ReadAllLines(finalized));
            }
        }

        [Fact]
        public void Import_TheAgencysInventoryBecomesTheProgramsInventory_AnUnknownProductAskedFor()
        {
            var date = DateTime.Today.AddDays(-4);
            using (var app = MainWindowSession.Start(_database, () =>
            {
                UseSiteEnterprise();
                // Only 1029800520011 is registered, with the formatted registration, so
                // 1055300010022 is a product the program does not know.
                DataObjectRow.ExecuteNonQuery("INSERT INTO PRODUCT (NAME, REGISTER_MS, PRODUCT_TYPE, PRODUCT_CLASS, LIST, PRODUCT_ACTIVE, IS_APPROVED) VALUES (?, ?, 0, 0, 1, 1, 1)",
                                              "CLONAZEPAM 2MG", "1029800520011".ToRegMsFormat());
                SendInventoryFile(date, Medicine("1029800520011", "L100", 7), Medicine("1055300010022", "X9", 3));
            }))
            {
                ClickInventoryItem(app, "mnuImportInventory");
                // The product the program doesn't know is registered by the user.
                var dlg = app.WaitFor<DlgInputControlContainer>();
                app.Ui(() =>
                {
                    dlg.Controls.Find("txtName", true)[0].Text = "FENOBARBITAL 100MG";
                    ((ComboBox)dlg.Controls.Find("cboProductType", true)[0]).SelectedIndex = 0;
                    ((ComboBox)dlg.Controls.Find("cboProductClass", true)[0]).SelectedIndex = 0;
                    dlg.BeginInvoke(new Action(((Button)dlg.Controls.Find("btnOk", true)[0]).PerformClick));
                });
                app.WaitForMessage("Inventário importado com sucesso.");

                // The import creates a confirmed INVENTORY row with INVENTORY_TYPE 11 on the date
                // of the sent inventory.
                var inventory = DataObjectRow.ExecuteScalar("SELECT ID FROM INVENTORY WHERE INVENTORY_TYPE = 11 AND CONFIRMED = 1 AND INVENTORY_DATE = ?", date);
                Assert.NotNull(inventory);
                // Looks up a product's count in that inventory by its formatted registration, for
                // example 7 for 1029800520011 and 3 for 1055300010022, as sent.
                Func<string, object> count = regMs => DataObjectRow.ExecuteScalar(
                    "SELECT R.PROD_LENGTH FROM REL_INVENTORY_MANUFACTURE_GROUP R JOIN MANUFACTURE_GROUP M ON M.ID = R.MANUFACTURE_GROUP_ID " +
                    "JOIN PRODUCT P ON P.ID = M.PRODUCT_ID WHERE R.INVENTORY_ID = ? AND P.REGISTER_MS = ?", inventory, regMs.ToRegMsFormat());
                Assert.Equal(7m, Convert.ToDecimal(count("1029800520011")));
                Assert.Equal(3m, Convert.ToDecimal(count("1055300010022")));
                // The batches' stock is the agency's count.
                Func<string, object> stock = regMs => DataObjectRow.ExecuteScalar(
                    "SELECT M.PROD_LENGTH FROM MANUFACTURE_GROUP M JOIN PRODUCT P ON P.ID = M.PRODUCT_ID WHERE P.REGISTER_MS = ?", regMs.ToRegMsFormat());
                Assert.Equal(7m, Convert.ToDecimal(stock("1029800520011")));
                Assert.Equal(3m, Convert.ToDecimal(stock("1055300010022")));
            }
        }

        #region The agency

        /// <summary>
        /// The drugstore is the enterprise that the stand-in's site knows for its SNGPC user.
        /// </summary>
        private static void UseSiteEnterprise()
        {
            // Save writes the changed CNPJ out, so the program uses it when it talks to the site.
            CurrentDrugstore.Instance.CompanyCNPJ = MainWindowSession.SiteCnpj;
            CurrentDrugstore.Instance.Save();
        }

        /// <summary>
        /// Builds one psychotropic item of an inventory pack: registration, batch and counted
        /// quantity.
        /// </summary>
        private static InventoryMedicine Medicine(string regMs, string batch, int count)
        {
            var medicine = new InventoryMedicine();
            medicine.Item.Therapeutic = TherapeuticUse.Psychotropics;
            medicine.Item.RegMs = regMs;
            medicine.Item.ManufactureGroupNumber = batch;
            medicine.Item.Count = count;
            return medicine;
        }

        /// <summary>
        /// An inventory the drugstore sent to the agency's web service (through the program's
        /// client); returns the hash the stand-in keeps it under.
        /// </summary>
        private static string SendInventoryFile(DateTime date, params InventoryMedicine[] medicines)
        {
            var pack = new InventoryPack();
            pack.Header.Cnpj = MainWindowSession.SiteCnpj;
            pack.Header.Cpf = "12345678909";
            pack.Header.Date = date;
            pack.Body.Medicines.Items = medicines;
            // The pack is serialized by the program's own service and sent as bytes in
            // TopMessage.DEFAULT_ENCODING through the SNGPC web-service client, with the session's
            // email and password.
            var xml = new AnvisaService().Serialize(pack);
            var answer = new Caldazo.Psicotropicos.Lib.br.gov.anvisa.sngpc.sngpc()
                .EnviaArquivoSNGPC(MainWindowSession.SngpcEmail, MainWindowSession.SngpcPassword, TopMessage.DEFAULT_ENCODING.GetBytes(xml), "");
            // Keeps what follows the last space of the answer as the hash. For example, an answer
            // "arquivo recebido abc123" gives "abc123". An answer with no space gives -1 + 1 = 0,
            // so the whole answer is kept.
            return answer.Substring(answer.LastIndexOf(' ') + 1);
        }

        #endregion

        #region The section

        /// <summary>
        /// Reads a value until done accepts it and returns that value. After 60 seconds it throws,
        /// naming what was awaited, the last value read and every message shown so far.
        /// </summary>
        private static T WaitUntil<T>(Func<T> get, Func<T, bool> done, string what, MainWindowSession app)
        {
            var end = DateTime.Now.AddSeconds(60);
            while (true)
            {
                var value = get();
                if (done(value))
                    return value;
                if (DateTime.Now > end)
                    throw new TimeoutException("Sem " + what + " (" + value + "). Mensagens: " + string.Join(" | ", app.Messages));
                Thread.Sleep(200);
            }
        }


        /// <summary>
        /// Selects the Sync tab through its parent tab control, then finds the ddInventory
        /// drop-down in the tsActions tool strip. The item's click is posted with BeginInvoke, so
        /// app.Ui returns before the item's modal dialogs open.
        /// </summary>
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

        /// <summary>
        /// Waits for the date dialog, sets the start and end to the same day, and posts the accept
        /// click, so the operation runs for that single day.
        /// </summary>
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

        /// <summary>
        /// Walks the tree depth-first, yielding each child before its own children. For a form
        /// holding a panel with a combo, it yields the panel and then the combo.
        /// </summary>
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
