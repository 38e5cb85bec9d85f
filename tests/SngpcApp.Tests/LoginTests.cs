/*
 * Starts the main window through MainWindowSession with setup SQL and a callback that answers the
 * dialogs shown while starting, then checks what the login, password change, drugstore form,
 * master password, feedback and news left behind. Fill types into named controls on the form's
 * thread and posts the button click, so the test thread stays free to wait for the message or
 * dialog that the click brings up. Permissions.VerifyPermissionChangeData is non-public and is
 * reached by reflection on the loaded program's assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Sngpc.App;
using Caldazo.Sngpc.App.ApplicationNews;
using Caldazo.Sngpc.App.Security;
using Caldazo.Sngpc.App.Security.Passwords;
using Xunit;

namespace SngpcApp.Tests
{
    /// <summary>
    /// The login, the permissions, the drugstore form, the feedback on leaving and the news at load.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class LoginTests
    {
        private readonly AppDatabase _database;

        public LoginTests(AppDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void DrugstoreLogin_RefusesAWrongPassword_AndOpensTheMainWindowWithTheRightOne()
        {
            // Set inside the starting callback and read after Start returns, to prove the wrong
            // password did not close the login.
            bool stayedOpen = false;
            using (var app = MainWindowSession.Start(_database,
                () => DataObjectRow.ExecuteNonQuery("UPDATE SENDER SET IS_LOGIN_USED = 1"),
                starting =>
                {
                    var login = starting.WaitFor<DlgLogin>();
                    // The setup turns IS_LOGIN_USED on so the start shows DlgLogin; the first try
                    // pairs the SNGPC e-mail with a wrong password.
                    Fill(login, "txtUser", MainWindowSession.SngpcEmail, "txtPassword", "errada", "btnOk");
                    starting.WaitForMessage("E-mail ou senha inválidos.");
                    // Once the message is answered, the dialog clears the password and stays open.
                    var password = login.Controls.Find("txtPassword", true)[0];
                    // Polls the password box on the dialog's thread every 100 ms until it is
                    // empty, so Visible is read only after the refusal has been handled.
                    while ((string) login.Invoke(new Func<string>(() => password.Text)) != "")
                        System.Threading.Thread.Sleep(100);
                    stayedOpen = (bool) login.Invoke(new Func<bool>(() => login.Visible));
                    // The second try uses the right password and lets the start go on to the main
                    // window.
                    Fill(login, "txtUser", MainWindowSession.SngpcEmail, "txtPassword", MainWindowSession.SngpcPassword, "btnOk");
                }))
            {
                Assert.True(stayedOpen, "o login foi aceito com a senha errada");
                Assert.True(app.Ui(() => app.Main.Visible));
            }
        }

        [Fact]
        public void EmployeeLogin_WithAnExpiredPassword_AsksForANewOne_AndLogsTheEmployeeIn()
        {
            using (var app = MainWindowSession.Start(_database,
                () =>
                {
                    DataObjectRow.ExecuteNonQuery("UPDATE SENDER SET IS_LOGIN_USED = 1");
                    // A password expiration of yesterday makes the login ask for a new password
                    // through DlgChangePassword.
                    AddEmployee("ana@drogaria.example", "antiga", DateTime.Today.AddDays(-1));
                },
                starting =>
                {
                    Fill(starting.WaitFor<DlgLogin>(), "txtUser", "ana@drogaria.example", "txtPassword", "antiga", "btnOk");
                    Fill(starting.WaitFor<DlgChangePassword>(), "txtPassword", "nova123", "txtConfirm", "nova123", "btnOk");
                }))
            {
                Assert.Equal("ana@drogaria.example", SingletonPattern<LoggedEmployee>.Instance.EmployeeEmail, ignoreCase: true);
                // The new password is stored in PWD (compared ignoring case), and its expiration
                // is moved past today.
                Assert.Equal("nova123", (string) DataObjectRow.ExecuteScalar("SELECT PWD FROM EMPLOYEE WHERE EMAIL = ?", "ana@drogaria.example"), ignoreCase: true);
                Assert.True(Convert.ToDateTime(DataObjectRow.ExecuteScalar("SELECT PWD_EXPIRATION FROM EMPLOYEE WHERE EMAIL = ?", "ana@drogaria.example")) > DateTime.Today);
                Assert.NotNull(app.Main);
            }
        }

        [Fact]
        public void DrugstoreForm_AskedWhenNotFilled_RefusesAnEmptyCnpj_IsSavedAndReadBackAtTheNextStart()
        {
            // The database file is copied here between the two starts, and the second start's
            // setup puts it back.
            var saved = _database.File + ".saved";
            using (var app = MainWindowSession.Start(_database,
                () => DataObjectRow.ExecuteNonQuery("UPDATE SENDER SET IS_FORM_FILLED = 0"),
                starting =>
                {
                    var form = starting.WaitFor<DlgDrugstoreForm>();
                    // Everything but the CNPJ is filled, so OK is refused with "Preencha o CNPJ";
                    // the second Fill sets only the CNPJ and clicks OK again, and the other fields
                    // keep their text.
                    Fill(form, "txtCnpj", "", "txtCompanyName", "DROGARIA NOVA", "txtEmail", "nova@drogaria.example", "txtPassword", "s3nha", "btnOk");
                    starting.WaitForMessage("Preencha o CNPJ");
                    Fill(form, "txtCnpj", "99888777000166", "btnOk");
                }))
            {
                // The start told the user the form must be filled, because the setup cleared
                // IS_FORM_FILLED.
                Assert.Contains(app.Messages, x => x.StartsWith("É necessário preencher os dados do seu registro no SNGPC"));
                Assert.Equal("99888777000166", DataObjectRow.ExecuteScalar("SELECT CNPJ FROM COMPANY c JOIN DRUGSTORE d ON d.COMPANY_ID = c.ID"));
                Assert.Equal("nova@drogaria.example", DataObjectRow.ExecuteScalar("SELECT EMAIL FROM SENDER"));
            }
            File.Copy(_database.File, saved, true);

            // The next start, on the database as the first one left it: the form isn't asked for
            // and shows what was saved.
            try
            {
                // The setup copies the saved file back over the database, so this start sees the
                // drugstore data the first one wrote.
                using (var app = MainWindowSession.Start(_database, () => File.Copy(saved, _database.File, true)))
                {
                    app.Click("mnuDrugstoreForm");
                    var form = app.WaitFor<DlgDrugstoreForm>();
                    // Reads the three form properties on the form's thread in one Invoke that
                    // returns them as an array.
                    var shown = (string[]) form.Invoke(new Func<string[]>(() => new[] { form.Cnpj, form.CompanyName, form.Email }));
                    Assert.Equal(new[] { "99888777000166", "DROGARIA NOVA", "nova@drogaria.example" }, shown);
                    Assert.DoesNotContain(app.Messages, x => x.StartsWith("É necessário preencher"));
                }
            }
            finally
            {
                // Deletes the copy even when an assertion above failed.
                File.Delete(saved);
            }
        }

        [Fact]
        public void VerifyPermissionChangeData_InTheCovisaVersion_AsksTheDrugstoresPassword_OncePerSession()
        {
            using (var app = MainWindowSession.Start(_database,
                () =>
                {
                    // Sets VERSION_TYPE and makes the new employee the drugstore's RT, the user
                    // who then logs in.
                    DataObjectRow.ExecuteNonQuery("UPDATE VERSION SET VERSION_TYPE = 2");
                    var rt = AddEmployee("rt@drogaria.example", "rt123", DateTime.Today.AddDays(30));
                    DataObjectRow.ExecuteNonQuery("UPDATE DRUGSTORE SET RT_EMPLOYEE_ID = ?", rt);
                },
                starting => Fill(starting.WaitFor<DlgLogin>(), "txtUser", "rt@drogaria.example", "txtPassword", "rt123", "btnOk")))
            {
                // BeginInvoke runs the check on the main window's thread without waiting, because
                // the check shows the modal DlgMasterPassword; EndInvoke later blocks for its
                // result.
                var first = app.Main.BeginInvoke(new Func<bool>(VerifyPermissionChangeData));
                var dlg = app.WaitFor<DlgMasterPassword>();
                // A wrong password is refused with a message, and the same dialog then takes the
                // drugstore's password.
                Fill(dlg, "txtPassword", "errada", "btnOk");
                app.WaitForMessage("Senha inválida.");
                Fill(dlg, "txtPassword", MainWindowSession.SngpcPassword, "btnOk");
                Assert.True((bool) app.Main.EndInvoke(first));

                // Within the session's time the change is allowed without asking again.
                Assert.True(app.Ui(() => VerifyPermissionChangeData()));
                // No DlgMasterPassword among the open forms shows that the second, synchronous
                // check did not ask.
                Assert.Empty(Application.OpenForms.OfType<DlgMasterPassword>());
            }
        }

        [Fact]
        public void Feedback_GivenOnLeaving_ReachesTheMaintenanceStandIn()
        {
            using (var app = MainWindowSession.Start(_database))
            {
                app.Click("mnuExit");
                var dlg = app.WaitFor<DlgFeedback>();
                // The radio button is checked on the dialog's thread before Fill types the comment
                // and clicks btnSend.
                dlg.Invoke(new Action(() => ((RadioButton) dlg.Controls.Find("rbProblem", true)[0]).Checked = true));
                Fill(dlg, "txtComment", "A tela de vendas demora a abrir.", "btnSend");

                // The feedback arrives as a file in MailDir, found by its comment text; its
                // subject names the kind chosen by rbProblem, and its body carries the drugstore's
                // CNPJ.
                var mail = WaitForFile(MainWindowSession.MailDir, "A tela de vendas demora a abrir.");
                Assert.StartsWith("Subject: -- Opinião: Problema --", mail);
                Assert.Contains("CNPJ: 44555666000181", mail);
            }
        }

        [Fact]
        public void News_TheStandInHolds_AreShownAtLoad()
        {
            // The news file is written before the start, so DlgAppNews shows while starting, and
            // the callback closes it on its own thread to let the start finish.
            Directory.CreateDirectory(MainWindowSession.NewsDir);
            var news = Path.Combine(MainWindowSession.NewsDir, "caldazo.psicotropicos.txt");
            File.WriteAllText(news, "Nova versão disponível.");
            try
            {
                string app = null;
                using (MainWindowSession.Start(_database, null, starting =>
                {
                    var dlg = starting.WaitFor<DlgAppNews>();
                    // AppNamespace is read on the dialog's thread; it equals the news file's name
                    // without ".txt".
                    app = (string) dlg.Invoke(new Func<string>(() => dlg.AppNamespace));
                    dlg.Invoke(new Action(dlg.Close));
                }))
                {
                    Assert.Equal("caldazo.psicotropicos", app);
                }
            }
            finally
            {
                // Removes the news file even if the start or the assertion failed.
                File.Delete(news);
            }
        }

        /// <summary>
        /// The Permissions type comes from AppStart.App, and its static non-public method is looked
        /// up with Static | NonPublic and invoked with no target and no arguments, its result
        /// unboxed to bool.
        /// </summary>
        private static bool VerifyPermissionChangeData()
        {
            var permissions = AppStart.App.GetType("Caldazo.Sngpc.App.Security.Permissions");
            return (bool) permissions.GetMethod("VerifyPermissionChangeData", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
        }

        /// <summary>
        /// Inserts an employee named by its e-mail, with the password stored as given, and returns
        /// its ID by reading it back by e-mail.
        /// </summary>
        private static long AddEmployee(string email, string password, DateTime expiration)
        {
            DataObjectRow.ExecuteNonQuery("INSERT INTO EMPLOYEE (NAME, EMAIL, PWD, PWD_EXPIRATION) VALUES (?, ?, ?, ?)", email, email, password, expiration);
            return Convert.ToInt64(DataObjectRow.ExecuteScalar("SELECT ID FROM EMPLOYEE WHERE EMAIL = ?", email));
        }

        /// <summary>
        /// Sets the text of the named controls (name, text, name, text ...) and clicks the last
        /// name's button, on the form's thread, without waiting for what the click opens.
        /// </summary>
        private static void Fill(Form form, params string[] namesAndTexts)
        {
            // Pairs are read while i + 1 < Length, so for ("txtPassword", "x", "btnOk") only index
            // 0 starts a pair and the trailing "btnOk" is left for the click. Every name must
            // match a control, since Find(...)[0] throws when none does.
            form.Invoke(new Action(() =>
            {
                for (var i = 0; i + 1 < namesAndTexts.Length; i += 2)
                    form.Controls.Find(namesAndTexts[i], true)[0].Text = namesAndTexts[i + 1];
            }));
            // The click is posted and Fill returns at once, so a modal box or dialog the click
            // opens does not block the test thread.
            form.BeginInvoke(new Action(((Button) form.Controls.Find(namesAndTexts.Last(), true)[0]).PerformClick));
        }

        private static string WaitForFile(string dir, string part)
        {
            // Gives up after 60 seconds with a TimeoutException that names the text and the
            // folder.
            var end = DateTime.Now.AddSeconds(60);
            while (DateTime.Now < end)
            {
                // A folder that does not exist yet counts as no file; otherwise every file is read
                // on each pass, 200 ms apart, and the first one containing the text is returned.
                var found = Directory.Exists(dir) ? Directory.GetFiles(dir).Select(File.ReadAllText).FirstOrDefault(x => x.Contains(part)) : null;
                if (found != null)
                    return found;
                System.Threading.Thread.Sleep(200);
            }
            throw new TimeoutException("Nenhum arquivo com \"" + part + "\" em " + dir);
        }
    }
}
