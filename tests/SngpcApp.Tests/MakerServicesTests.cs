using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Notification;
using Caldazo.Psicotropicos.Lib.RegistryData;
using Caldazo.Sngpc.App.Data;
using Caldazo.Sngpc.App.IdleProcesses;
using Caldazo.Sngpc.App.Validation;
using Stubs.Servers;
using Xunit;

namespace SngpcApp.Tests
{
    /// <summary>
    /// The maker's services on the stand-in: the product base update (Ferramentas) and the
    /// support calls checked in the background.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class MakerServicesTests
    {
        private const string ProductsSetting = "Caldazo.Sngpc.App.PsicoWebService.Psicotropicos";
        private readonly AppDatabase _database;

        public MakerServicesTests(AppDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void ProductUpdate_BringsTheStandInsChemistriesAndMedicines_ASecondRunChangesNothing()
        {
            var dir = Directory.CreateDirectory(MainWindowSession.ProductsDir).FullName;
            File.WriteAllLines(Path.Combine(dir, "chemistries.txt"), new[] { "91001;TESTAZEPAM", "91002;EXEMPLOCILINA" });
            File.WriteAllLines(Path.Combine(dir, "medicines.txt"), new[] { "1910000000001;TESTAZEPAM 5 MG;LAB TESTE", "1910000000002;EXEMPLOCILINA 500 MG;LAB TESTE" });

            using (var app = MainWindowSession.Start(_database))
            {
                Assert.Equal("A atualização foi feita com sucesso", RunUpdate(app, "mnuUpdateChemistries"));
                Assert.Equal("A atualização foi feita com sucesso", RunUpdate(app, "mnuUpdateMedicines"));

                Assert.Equal("TESTAZEPAM", DataObjectRow.ExecuteScalar("SELECT NAME FROM PRODUCT WHERE CODE_DCB = ? AND PRODUCT_TYPE = 1", "91001"));
                Assert.Equal("LAB TESTE", DataObjectRow.ExecuteScalar(
                    "SELECT M.NAME FROM PRODUCT P JOIN MANUFACTURE M ON M.ID = P.MANUFACTURE_ID WHERE P.REGISTER_MS = ? AND P.PRODUCT_TYPE = 0", "1910000000002"));
                // Every medicine and substance has its class, so its movements open in the Timeline.
                Assert.Equal(0, DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM PRODUCT WHERE PRODUCT_CLASS IS NULL").To<int>());
                var counts = Counts();

                RunUpdate(app, "mnuUpdateChemistries");
                RunUpdate(app, "mnuUpdateMedicines");
                Assert.Equal(counts, Counts());
            }
        }

        [Fact]
        public void ProductUpdate_WithTheStandInStopped_ReportsTheFailure_AndChangesNothing()
        {
            using (var app = MainWindowSession.Start(_database))
            {
                var url = ConfigurationManager.AppSettings[ProductsSetting];
                var counts = Counts();
                ConfigurationManager.AppSettings[ProductsSetting] = "http://127.0.0.1:1/ws/Psicotropicos.asmx";
                try
                {
                    Assert.Equal("Ocorreu um erro na atualização", RunUpdate(app, "mnuUpdateMedicines"));
                }
                finally
                {
                    ConfigurationManager.AppSettings[ProductsSetting] = url;
                }
                Assert.Equal(counts, Counts());
            }
        }

        [Fact]
        public void SupportCall_AnsweredOnTheStandIn_IsFetchedAndNotified()
        {
            using (var app = MainWindowSession.Start(_database))
            {
                // The notification offers the calls page; it is not followed.
                app.Answer = DialogResult.No;
                var nextVerifyDate = typeof(CallServiceSyncIdleProcess).GetField("_nextVerifyDate", BindingFlags.Instance | BindingFlags.NonPublic);
                var end = DateTime.Now.AddSeconds(60);
                while ((DateTime) nextVerifyDate.GetValue(CallServiceSyncIdleProcess.Instance) < DateTime.Now && DateTime.Now < end)
                    Thread.Sleep(200);

                var support = new CallServiceHandler(Path.Combine(MainWindowSession.FilesDir, "maker-calls"));
                var id = support.Open(Validator.Instance.Email, Validator.Instance.LicenseID, "Erro ao enviar o arquivo");
                support.Answer(id, "Verifique a senha do SNGPC.");

                // The background check ran at the start (or in an earlier session); the main
                // window's idle process checks again now instead of at its next time.
                nextVerifyDate.SetValue(CallServiceSyncIdleProcess.Instance, DateTime.MinValue);
                NotificationSender.Instance.GetIdleProcesss(CallServiceSyncIdleProcess.Name).DoProcess();

                app.WaitForMessage("O seu chamado n. " + id + " foi respondido.");
                // What the next check reads back: the answered call is not announced again.
                Assert.Contains(id + ",2;", AppRegistry.Instance.CallServiceList);
            }
        }

        /// <summary>
        /// The stand-in serves these substances ("DCB;NAME"), and Ferramentas > Atualizar substâncias
        /// brings them in.
        /// </summary>
        internal static void UpdateChemistries(MainWindowSession app, params string[] lines)
        {
            File.WriteAllLines(Path.Combine(Directory.CreateDirectory(MainWindowSession.ProductsDir).FullName, "chemistries.txt"), lines);
            RunUpdate(app, "mnuUpdateChemistries");
        }

        /// <summary>
        /// Clicks the menu item and waits for the update window's last message, then for the
        /// window to close.
        /// </summary>
        private static string RunUpdate(MainWindowSession app, string menuItem)
        {
            app.Click(menuItem);
            var form = app.WaitFor<UpdateInfoForm>();
            var message = "";
            var end = DateTime.Now.AddMinutes(2);
            while (DateTime.Now < end)
            {
                var text = app.Ui(() => form.IsDisposed ? null : form.Controls["lblMessage"].Text);
                if (text == null)
                    return message;
                message = text;
                Thread.Sleep(200);
            }
            throw new TimeoutException("A janela de atualização não fechou: " + message);
        }

        private static string Counts()
        {
            return DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM PRODUCT") + "/" + DataObjectRow.ExecuteScalar("SELECT COUNT(*) FROM MANUFACTURE");
        }
    }
}
