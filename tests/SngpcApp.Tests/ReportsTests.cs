/*
 * Drives the reports dialog from the main window as a user would, and checks the HTML pages it
 * produces. WithReports opens a session and optionally seeds rows through its callback. It puts a
 * recording Browser in place of the external apps service, opens the dialog from the menu and
 * hands it to the test. Generate fills the dialog for one report and clicks Gerar. It then reads
 * back the page the dialog opened through that recorder and deletes the file. The cases are the
 * specific book and the BMPO over a day with one purchase and one sale, the cover heading by the
 * drugstore's state, and a period whose end comes before its start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.ExternalAppsService;
using Caldazo.Sngpc.App.Sections.Reports;
using IoC;
using Xunit;

namespace SngpcApp.Tests
{
    /// <summary>
    /// Reports made from the main window's Ferramentas > Relatórios e livros, as a user makes them:
    /// the report, the period and the list chosen in the dialog, the file named, Gerar. The page
    /// the dialog opens in the browser is recorded instead of opened, and read from its file.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class ReportsTests
    {
        /// <summary>
        /// Given to MainWindowSession.Start each time WithReports opens a window.
        /// </summary>
        private readonly AppDatabase _database;

        public ReportsTests(AppDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void BookAndBmpoOfThePeriod_HoldThePurchaseAndTheSale_AndAPeriodWithoutMovementsGivesNoRows()
        {
            var today = DateTime.Today;
            // InsertPurchaseAndSale is passed as the beforeWindow callback of
            // MainWindowSession.Start.
            WithReports(InsertPurchaseAndSale, (app, dlg, browser) =>
            {
                var book = Generate(app, dlg, browser, "Livro de registro específico", today, today, "Entorpecentes (A1 e A2)");
                // The purchase row: ticket 501 from TICKET_SALE shows as Nº 501, the 10 bought
                // sits in the first numeric cell, and the other two cells are 0.
                Assert.Contains("<td>DISTRIBUIDORA BETA</td><td>Nº 501</td><td class=\"n\">10</td><td class=\"n\">0</td><td class=\"n\">0</td>", book);
                // The sale row: the buyer, with prescription REC-77 as its document, and the 2
                // sold in the second numeric cell.
                Assert.Contains("<td>CLIENTE CARLOS</td><td>Nº REC-77</td><td class=\"n\">0</td><td class=\"n\">2</td><td class=\"n\">0</td>", book);
                Assert.Contains("RIVOTRIL 2MG 30 COMP", book);

                // The row ties the medicine's REGISTER_MS 1010001 to the substance's name, and the
                // two products share only CODE_DCB DCB901.
                var bmpo = Generate(app, dlg, browser, "BMPO - balanço", today, today, "A1");
                // Nothing before the period; 10 bought and 2 sold in it: 8 at its end.
                Assert.Contains("<td>RIVOTRIL 2MG 30 COMP</td><td>1010001</td><td>CLONAZEPAM</td><td class=\"n\">0</td><td class=\"n\">10</td><td class=\"n\">2</td><td class=\"n\">0</td><td class=\"n\">8</td>", bmpo);

                // A period from tomorrow to the day after holds none of today's movements, so the
                // book prints its empty-period text instead of rows.
                var empty = Generate(app, dlg, browser, "Livro de registro específico", today.AddDays(1), today.AddDays(2), "Entorpecentes (A1 e A2)");
                Assert.Contains("Não há movimentações no período.", empty);
                Assert.DoesNotContain("DISTRIBUIDORA BETA", empty);
            });
        }

        [Fact]
        public void CoverHeading_FollowsTheDrugstoresState()
        {
            // No data callback: the cover needs only the drugstore's company, whose REGION each
            // step rewrites.
            WithReports(null, (app, dlg, browser) =>
            {
                // The update reaches every company tied to a DRUGSTORE row, whichever one the
                // report reads.
                DataObjectRow.ExecuteNonQuery("UPDATE COMPANY SET REGION = ? WHERE ID IN (SELECT COMPANY_ID FROM DRUGSTORE)", "São Paulo");
                // The cover takes no list, so Generate leaves cboList as it is.
                var cover = Generate(app, dlg, browser, "Capa do livro", DateTime.Today, DateTime.Today, null);
                Assert.Contains("<h2>SECRETARIA DE SAÚDE DO ESTADO DE SÃO PAULO</h2>", cover);

                DataObjectRow.ExecuteNonQuery("UPDATE COMPANY SET REGION = ? WHERE ID IN (SELECT COMPANY_ID FROM DRUGSTORE)", "Bahia");
                cover = Generate(app, dlg, browser, "Capa do livro", DateTime.Today, DateTime.Today, null);
                // The state's name comes back upper-cased, with its own article: DE for São Paulo,
                // DA for Bahia.
                Assert.Contains("<h2>SECRETARIA DE SAÚDE DO ESTADO DA BAHIA</h2>", cover);
            });
        }

        [Fact]
        public void AReversedPeriod_IsRefused()
        {
            WithReports(null, (app, dlg, browser) =>
            {
                // The end date is the day before the start date.
                var file = Generate(app, dlg, browser, "Livro de registro específico", DateTime.Today, DateTime.Today.AddDays(-1), "Entorpecentes (A1 e A2)");

                // Null means the recorder saw no new page, and Generate has already checked that
                // the named file was never written.
                Assert.Null(file);
                Assert.Contains("A data final do período é anterior à data inicial.", app.Messages);
                Assert.Empty(browser.Pages);
            });
        }

        /// <summary>
        /// A purchase of 10 and a sale of 2 of a medicine of list A1, both today.
        /// </summary>
        private static void InsertPurchaseAndSale()
        {
            // Every row gets the fixed ID 901, or 902 for the medicine, so the inserts can point
            // at each other without reading generated keys.
            var today = DateTime.Today;
            Execute("INSERT INTO MANUFACTURE (ID, NAME) VALUES (?, ?)", 901, "LABORATORIO ALFA");
            // Product 901 is the substance, the only product given a LIST. Product 902 below is
            // the medicine, tied to it only by the shared CODE_DCB and to the manufacturer by
            // MANUFACTURE_ID.
            Execute("INSERT INTO PRODUCT (ID, NAME, CODE_DCB, LIST, PRODUCT_TYPE, PRODUCT_ACTIVE) VALUES (?, ?, ?, ?, 1, 1)", 901, "CLONAZEPAM", "DCB901", 1);
            Execute("INSERT INTO PRODUCT (ID, NAME, CODE_DCB, REGISTER_MS, MANUFACTURE_ID, PRODUCT_TYPE, PRODUCT_CLASS, PRODUCT_ACTIVE) VALUES (?, ?, ?, ?, ?, 0, 0, 1)", 902, "RIVOTRIL 2MG 30 COMP", "DCB901", "1010001", 901);
            // The batch is stored with 8, which is the 10 bought less the 2 sold.
            Execute("INSERT INTO MANUFACTURE_GROUP (ID, NUMBER, PRODUCT_ID, PROD_LENGTH) VALUES (?, ?, ?, ?)", 901, "LT100", 902, 8);
            Execute("INSERT INTO COMPANY (ID, NAME, CNPJ) VALUES (?, ?, ?)", 901, "DISTRIBUIDORA BETA", "11222333000181");
            // Ticket 501 from company 901 is the purchase's document, which the book shows as Nº
            // 501.
            Execute("INSERT INTO TICKET_SALE (ID, NUMBER, OPERATION_TYPE, TICKET_DATE, ORIGIN_COMPANY_ID) VALUES (?, ?, ?, ?, ?)", 901, 501, 1, today, 901);
            Execute("INSERT INTO PURCHASE (ID, TICKET_SALE_ID, PURCHASE_DATE) VALUES (?, ?, ?)", 901, 901, today);
            // 10 units of batch 901 are bought on that purchase.
            Execute("INSERT INTO REL_PURCHASE_MANUFACTURE_GROUP (ID, PURCHASE_ID, MANUFACTURE_GROUP_ID, PROD_LENGTH) VALUES (?, ?, ?, ?)", 901, 901, 901, 10);
            Execute("INSERT INTO CUSTOMER (ID, NAME) VALUES (?, ?)", 901, "CLIENTE CARLOS");
            Execute("INSERT INTO DOCTOR (ID, NAME, PROFESSIONAL_CONCIL, CONCIL_STATE, PROFESSIONAL_REGISTER) VALUES (?, ?, ?, ?, ?)", 901, "DR. JOAO SOUZA", "CRM", "SP", 12345);
            // The prescription's NUMBER, REC-77, is what the book shows against the sale.
            Execute("INSERT INTO PRESCRIPTION (ID, DOCTOR_ID, CUSTOMER_ID, NUMBER, PRESCRIPTION_DATE) VALUES (?, ?, ?, ?, ?)", 901, 901, 901, "REC-77", today);
            Execute("INSERT INTO SELL (ID, CUSTOMER_ID, SELL_DATE) VALUES (?, ?, ?)", 901, 901, today);
            // 2 units of batch 901 are sold against prescription 901.
            Execute("INSERT INTO REL_SELL_MANUFACTURE_GROUP (ID, SELL_ID, MANUFACTURE_GROUP_ID, PRESCRIPTION_ID, PROD_LENGTH) VALUES (?, ?, ?, ?, ?)", 901, 901, 901, 901, 2);
        }

        private static void Execute(string sql, params object[] values)
        {
            // The values fill the ? placeholders in order.
            DataObjectRow.ExecuteNonQuery(sql, values);
        }

        /// <summary>
        /// Opens the reports dialog from the main window's menu, the browser replaced by a recorder.
        /// </summary>
        private void WithReports(Action beforeWindow, Action<MainWindowSession, DlgReports, Browser> test)
        {
            var browser = new Browser();
            using (var app = MainWindowSession.Start(_database, beforeWindow))
            {
                // The value read through D before browser goes to I.Reg is passed to I.Reg again
                // in finally, so that step runs even when the test body throws.
                var externalApps = new D<IExternalAppsService>().Ref;
                I.Reg<IExternalAppsService>(browser);
                try
                {
                    // The dialog is reached through the menu item and then waited for, as a user
                    // would open it.
                    app.Click("mnuReports");
                    test(app, app.WaitFor<DlgReports>(), browser);
                }
                finally
                {
                    I.Reg(externalApps);
                }
            }
        }

        /// <summary>
        /// Makes a report in the dialog and gives the HTML of the page it opened (null if none).
        /// </summary>
        private static string Generate(MainWindowSession app, DlgReports dlg, Browser browser, string report, DateTime start, DateTime end, string list)
        {
            // A fresh name on each call (the Guid's N format is 32 hex digits) keeps two reports
            // in one test from sharing a file.
            var file = Path.Combine(Path.GetTempPath(), "report_" + Guid.NewGuid().ToString("N") + ".html");
            // The page count is taken before the click, so an entry at this index is the page this
            // call produced.
            var opened = browser.Pages.Count;
            app.Ui(() =>
            {
                var reports = (ListBox) dlg.Controls["lstReports"];
                // FindStringExact returns -1 for a name not in the list, which leaves no report
                // selected.
                reports.SelectedIndex = reports.FindStringExact(report);
                ((DateTimePicker) dlg.Controls["dtpStart"]).Value = start;
                ((DateTimePicker) dlg.Controls["dtpEnd"]).Value = end;
                // Reports without a list, such as the cover, pass null and leave the combo
                // untouched.
                if (list != null)
                {
                    var lists = (ComboBox) dlg.Controls["cboList"];
                    lists.SelectedIndex = lists.FindStringExact(list);
                }
                // The full path goes into the name box, and the page opened must be that same
                // path.
                dlg.Controls["txtFileName"].Text = file;
                ((Button) dlg.Controls["btnGenerate"]).PerformClick();
            });

            // If no page was opened, the dialog refused the request, and no file may exist either.
            if (browser.Pages.Count == opened)
            {
                Assert.False(File.Exists(file));
                return null;
            }
            // The page opened must be the file just named and not some other path.
            Assert.Equal(file, browser.Pages[opened]);
            var html = File.ReadAllText(file);
            // The file is deleted once read, so temp files don't pile up across runs.
            File.Delete(file);
            return html;
        }

        /// <summary>
        /// Records the pages the program opens in the browser.
        /// </summary>
        private class Browser : IExternalAppsService
        {
            /// <summary>
            /// The URLs are kept in call order, and Generate indexes them by the count it took
            /// before each click.
            /// </summary>
            public readonly List<string> Pages = new List<string>();

            public IAppHandler<bool> StartOnBrowser(string url)
            {
                Pages.Add(url);
                return null;
            }

            /// <summary>
            /// Any other external launch throws, so a test that reached one fails instead of
            /// starting the program.
            /// </summary>
            public IAppHandler<bool> StartAdvancedConfigApp() { throw new NotSupportedException(); }
            public IAppHandler<bool> StartBackupRestorerApp(string backupFileName) { throw new NotSupportedException(); }
            public IAppHandler<bool> StartInstallFirebirdServerApp() { throw new NotSupportedException(); }
            public IAppHandler<bool> StartRemoteControl() { throw new NotSupportedException(); }
            public IAppHandler<bool> StartRestartApp(bool restartAsAdmin, string procFilename = null) { throw new NotSupportedException(); }
            public IAppHandler<bool> StartSngpcServiceApp(string args) { throw new NotSupportedException(); }
            public IAppHandler<bool> StartSngpcServiceRunnerApp() { throw new NotSupportedException(); }
            public IAppHandler<bool> StartBackupConfigApp() { throw new NotSupportedException(); }
        }
    }
}
