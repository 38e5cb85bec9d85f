/*
 * Runs the first-start wizard against a database whose drugstore and sender were cleared by
 * Unregistered, and closes the drugstore form that the start asks for. WaitForPage reaches each
 * page by polling the wizard's page panel, and Press clicks buttons on the UI thread. A good login
 * goes through enterprise selection, operation mode and confirmation until the drugstore and
 * sender rows are written. A wrong password stops on a Wait page and goes back to Login with
 * nothing written. Dispose restores the normal IInventoryFeature registration that Unregistered
 * may have replaced with a bare instance.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Features;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features;
using Caldazo.Psicotropicos.Wizard;
using Caldazo.Sngpc.App;
using Caldazo.Sngpc.App.Wizard.FirstTime.Pages;
using IoC;
using IoC.Exceptions;
using Xunit;

namespace SngpcApp.Tests
{
    [Collection(AppCollection.Name)]
    public class WizardTests : IDisposable
    {
        /// <summary>
        /// Both columns are wrapped in COALESCE, so an unregistered drugstore gives a single space
        /// instead of NULL; the wrong-password test asserts that space.
        /// </summary>
        private const string DRUGSTORE = "SELECT COALESCE(c.CNPJ, '') || ' ' || COALESCE(c.NAME, '') FROM DRUGSTORE d INNER JOIN COMPANY c ON c.ID = d.COMPANY_ID";

        private readonly AppDatabase _database;

        public WizardTests(AppDatabase database)
        {
            _database = database;
        }

        public void Dispose()
        {
            // Registering the type again replaces any uninitialized instance left by Unregistered,
            // so later tests in the collection get a normally built feature.
            I.Reg(typeof(IInventoryFeature), typeof(InventoryFeature));
        }

        [Fact]
        public void FirstStart_WizardRegistersTheDrugstoreOfTheAgencyLogin()
        {
            using (var app = MainWindowSession.Start(_database, Unregistered, DeclineTheDrugstoreForm))
            {
                var wizard = app.WaitFor<DlgSimpleWizard>();
                WaitForPage<Welcome>(app, wizard);
                Press(app, wizard, "btnNext");

                LogIn(app, wizard, MainWindowSession.SngpcPassword);
                var enterprises = WaitForPage<EnterpriseSelection>(app, wizard);
                // ListBox.Text is the selected entry, so the login's only enterprise must already
                // be selected, shown with its CNPJ in parentheses.
                Assert.Equal("DROGARIA EXEMPLO LTDA (12.345.678/0001-95)", app.Ui(() => Field<ListBox>(enterprises, "lstEnterprises").Text));
                Press(app, wizard, "btnNext");

                var mode = WaitForPage<OperationMode>(app, wizard);
                app.Ui(() => Field<RadioButton>(mode, "rdbDrugsOnly").Checked = true);
                Press(app, wizard, "btnNext");

                var confirmation = WaitForPage<DataConfirmation>(app, wizard);
                var data = app.Ui(() => Field<TextBox>(confirmation, "txtData").Text);
                // The confirmation text must list the responsible pharmacist and the CRF.
                Assert.Contains("Responsável técnico: MARIA DA SILVA", data);
                Assert.Contains("CRF: 12345/SP", data);
                Press(app, wizard, "btnNext");

                WaitForPage<Caldazo.Sngpc.App.Wizard.FirstTime.Pages.Message>(app, wizard);
                Press(app, wizard, "btnFinish");

                // The CNPJ and the name, joined by one space as DRUGSTORE builds them.
                Assert.Equal(MainWindowSession.SiteCnpj + " DROGARIA EXEMPLO LTDA", DataObjectRow.ExecuteScalar(DRUGSTORE));
                // The sender now holds the login email, with TYPE and IS_FORM_FILLED both 1, where
                // Unregistered had set IS_FORM_FILLED to 0.
                Assert.Equal(MainWindowSession.SngpcEmail + " 1 1", DataObjectRow.ExecuteScalar("SELECT EMAIL || ' ' || TYPE || ' ' || IS_FORM_FILLED FROM SENDER"));
            }
        }

        [Fact]
        public void FirstStart_WrongAgencyPassword_StaysOnTheLoginPage()
        {
            using (var app = MainWindowSession.Start(_database, Unregistered, DeclineTheDrugstoreForm))
            {
                var wizard = app.WaitFor<DlgSimpleWizard>();
                WaitForPage<Welcome>(app, wizard);
                Press(app, wizard, "btnNext");

                LogIn(app, wizard, "errada");
                // The Wait page shows the refusal and has Close in place of Next, so the test
                // leaves the page through Close.
                var wait = WaitForPage<Wait>(app, wizard, page => page.Message.Contains("Email e/ou senha inválido"));
                Assert.True(app.Ui(() => Field<Button>(wizard, "btnClose").Visible && !Field<Button>(wizard, "btnNext").Visible));
                Press(app, wizard, "btnClose");

                var login = WaitForPage<Login>(app, wizard);
                Assert.Equal(MainWindowSession.SngpcEmail, app.Ui(() => Field<TextBox>(login, "txtEmail").Text));
                // Nothing was written: the drugstore's CNPJ and name are still NULL, which gives
                // the single space.
                Assert.Equal(" ", DataObjectRow.ExecuteScalar(DRUGSTORE));
            }
        }

        /// <summary>
        /// A database with no drugstore registered. The wizard's controller is given the inventory
        /// feature, which these pages don't use: while the services that the feature's processes
        /// are given don't all exist, the feature is made without running its constructor.
        /// </summary>
        private static void Unregistered()
        {
            // The sender's email and password are cleared and its form is marked unfilled, and the
            // drugstore company loses its CNPJ and name, so the start treats the database as
            // unregistered.
            DataObjectRow.ExecuteNonQuery("UPDATE SENDER SET IS_FORM_FILLED = 0, EMAIL = NULL, PWD = NULL");
            DataObjectRow.ExecuteNonQuery("UPDATE COMPANY SET CNPJ = NULL, NAME = NULL WHERE ID IN (SELECT COMPANY_ID FROM DRUGSTORE)");
            try
            {
                // Construction resolves the feature's dependencies. When one is missing,
                // GetUninitializedObject makes an instance without running the constructor, and
                // that instance is registered; when construction succeeds, the existing
                // registration stays.
                new InventoryFeature();
            }
            catch (IoCDependencyDoesNotExistsException)
            {
                I.Reg<IInventoryFeature>((IInventoryFeature) FormatterServices.GetUninitializedObject(typeof(InventoryFeature)));
            }
        }

        /// <summary>
        /// The drugstore form asked for at the start is closed without filling it.
        /// </summary>
        private static void DeclineTheDrugstoreForm(MainWindowSession starting)
        {
            var form = starting.WaitFor<DlgDrugstoreForm>();
            // Invoke runs Close on the form's own thread.
            form.Invoke(new Action(form.Close));
        }

        private static void LogIn(MainWindowSession app, DlgSimpleWizard wizard, string password)
        {
            var login = WaitForPage<Login>(app, wizard);
            app.Ui(() =>
            {
                Field<TextBox>(login, "txtEmail").Text = MainWindowSession.SngpcEmail;
                Field<TextBox>(login, "txtPassword").Text = password;
            });
            Press(app, wizard, "btnNext");
        }

        private static T Field<T>(Control parent, string name) where T : Control
        {
            // Controls.Find with true also searches nested controls, and Single throws when the
            // name is missing or matches more than one control.
            return (T) parent.Controls.Find(name, true).Single();
        }

        private static void Press(MainWindowSession app, DlgSimpleWizard wizard, string button)
        {
            app.Ui(() => Field<Button>(wizard, button).PerformClick());
        }

        /// <summary>
        /// The page the wizard shows, once it is of that type (and meets the condition).
        /// </summary>
        private static T WaitForPage<T>(MainWindowSession app, DlgSimpleWizard wizard, Func<T, bool> condition = null) where T : Control
        {
            // Polls every 100 ms for up to 60 seconds; a null condition accepts the first page of
            // the type.
            var end = DateTime.Now + TimeSpan.FromSeconds(60);
            while (DateTime.Now < end)
            {
                var page = app.Ui(() => Field<Panel>(wizard, "pnlPage").Controls.OfType<T>().FirstOrDefault(x => condition == null || condition(x)));
                if (page != null)
                    return page;
                Thread.Sleep(100);
            }
            // On timeout the message lists each control on the page panel with its children's
            // texts, plus the app's messages, so the failure shows where the wizard stopped.
            var shown = app.Ui(() => string.Join(" ", Field<Panel>(wizard, "pnlPage").Controls.Cast<Control>().Select(x => x.GetType().Name + ": " + string.Join(" ", x.Controls.Cast<Control>().Select(c => c.Text)))));
            throw new TimeoutException("A página " + typeof(T).Name + " não apareceu (" + shown + "). Mensagens: " + string.Join(" | ", app.Messages));
        }
    }
}
