/*
 * Starts the Windows Forms SNGPC client. Main sets up error reporting, the IoC container and the
 * data-locker factory, and deletes per-user config files that cannot be read. It then either
 * restarts the app, or, inside a single-instance guard, runs a fixed sequence before FrmMain:
 * module updates, program update, database check, startup backup, schema updates, version-specific
 * config, license validation and login. Several steps end startup early by returning, and the
 * exitFromProgram flag tells the finally block whether to ask for feedback. The finally block then
 * disposes the notification sender and flushes the Exceptionless queue behind a wait dialog.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Exceptionless;
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Implementations;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport;
using Caldazo.Psicotropicos.Lib.Maintenance;
using Caldazo.Psicotropicos.Lib.Notification;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Psicotropicos.Lib.RegistryData;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Psicotropicos.Lib.Utils.IoC;
using Caldazo.Sngpc.App.Anvisa;
using Caldazo.Sngpc.App.ApplicationNews;
using Caldazo.Sngpc.App.Backup;
using Caldazo.Sngpc.App.Data;
using Caldazo.Sngpc.App.Domain.Implementation.Features;
using Caldazo.Sngpc.App.Domain.Implementation.Services;
using Caldazo.Sngpc.App.IdleProcesses;
using Caldazo.Sngpc.App.Sections.Inputs;
using Caldazo.Sngpc.App.Security;
using Caldazo.Sngpc.App.Singleton;
using Caldazo.Sngpc.App.Update;
using Caldazo.Sngpc.App.Updates;
using Caldazo.Sngpc.App.Validation;
using Caldazo.Sngpc.App.Vista;
using TalnoZa.MeldelixText.Data.TextBox;
using TalnoZa.Security;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib.Factories;
using Version = Caldazo.Psicotropicos.Lib.DataObjects.Version;

namespace Caldazo.Sngpc.App
{
    /// <summary>
    /// Holds the startup sequence and the helpers it and forms call; every member is static, so
    /// shared state lives in the singletons they use.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Finds per-user configuration files that the configuration system cannot parse and
        /// deletes them, so later reads do not hit the same ConfigurationErrorsException.
        /// </summary>
        public static void ScanConfigFiles()
        {
            var configsExists = new List<string>();

            try
            {
                // Opening is only a probe: the result is discarded, and a
                // ConfigurationErrorsException carries the path of the unreadable file in
                // Filename.
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            }
            catch (ConfigurationErrorsException e)
            {
                configsExists.Add(e.Filename);
            }

            // Repeats the same probe; each failure adds its file name to the list.
            try
            {
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);              
            }
            catch (ConfigurationErrorsException e)
            {
                configsExists.Add(e.Filename);
            }

            foreach (var config in configsExists)
            {
                try
                {
                    // A failed delete stops the scan by throwing; Main's general catch shows that
                    // message and startup ends.
                    File.Delete(config);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException("Não foi possível remover o arquivo de configuração corrompido: " + config + "\r\n" +
                                                        "Com a seguinte mensagem: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Ensures the drugstore registration data is filled, opening DlgDrugstoreForm when it is
        /// missing or when forceFill is true. Returns true when the dialog is accepted and false
        /// when it is cancelled. Otherwise it returns the stored IsFormFilled, which is true on
        /// that path because the branch is skipped only when the form is filled and not forced.
        /// </summary>
        public static bool IsDrugstoreFormFilled(bool forceFill, bool showWarnings)
        {
            if (!CurrentDrugstore.Instance.IsFormFilled || forceFill)
            {
                if (showWarnings)
                {
                    MessageBox.Show("É necessário preencher os dados do seu registro no SNGPC na ANVISA para enviar as notificações, gerar o arquivo XML, fazer verificações na ANVISA ou realizar a importação do inventário.",
                                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                // The dialog is prefilled from CurrentDrugstore; frm's values are not read back
                // here after it closes.
                using (var frm = new DlgDrugstoreForm())
                {
                    frm.Cnpj = CurrentDrugstore.Instance.CompanyCNPJ;
                    frm.CompanyName = CurrentDrugstore.Instance.CompanyName;
                    frm.Type = CurrentDrugstore.Instance.Type;
                    frm.Cpf = CurrentDrugstore.Instance.EmployeeCPF;

                    // Email, password and the login flag are prefilled only when MainConfig does
                    // not block sender data or the logged employee is a high-maintenance user;
                    // otherwise those fields keep the dialog's own values.
                    if (!SingletonPattern<MainConfig>.Instance.ConfigSenderDataBlocked || SingletonPattern<LoggedEmployee>.Instance.IsHighMaintenanceUser)
                    {
                        frm.Email = CurrentDrugstore.Instance.EmployeeEmail;
                        frm.IsLoginActive = CurrentDrugstore.Instance.IsLoginUsed;
                        frm.Password = CurrentDrugstore.Instance.EmployeePassword;
                    }

                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        // IsLoginUsed is read after the dialog has closed, so the warning reflects
                        // the value now stored in CurrentDrugstore.
                        if (!SingletonPattern<MainConfig>.Instance.ConfigSenderDataBlocked && CurrentDrugstore.Instance.IsLoginUsed)
                        {
                            MessageBox.Show("Os dados de login informados na tela anterior serão os mesmos utilizados para acesso ao programa.", "Atenção", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }

                        // Returns true on OK without rechecking IsFormFilled.
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return CurrentDrugstore.Instance.IsFormFilled;
            }
        }

        /// <summary>
        /// Returns true only when the update configuration file exists and ProcessUpdate reports
        /// true for this product key; the &amp;&amp; skips ProcessUpdate when the file is missing.
        /// Main treats true as the update having taken over and exits.
        /// </summary>
        public static bool VerifyUpdate()
        {
            var updateManager = new UpdateManager();

            return UpdateConfiguration.Instance.ConfigFileExist() && updateManager.ProcessUpdate("caldazo.psicotropicos", UpdateConfiguration.Instance.InfoKey);
        }

        /// <summary>
        /// Its signature fits a Form.Load handler: it closes the startup splash once the main form
        /// loads and then checks for application news.
        /// </summary>
        public static void objMainForm_Load(object sender, EventArgs e)
        {
            FrmSplash.CloseSplash();

            var manager = new AppNewsManager();
            manager.VerifyNews();
        }

        /// <summary>
        /// Ponto de entrada principal para o aplicativo.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Set by the paths that end startup on purpose (update, restart, database failure,
            // version or license refusal); when true, the finally block skips the feedback prompt.
            // Cancelling a login dialog returns without setting it.
            bool exitFromProgram = false;

            try
            {
// ReSharper disable ObjectCreationAsStatement
                new SngpcShellArguments(args);
// ReSharper restore ObjectCreationAsStatement

                InitializeExceptionless();
                // The IoC container must be set up before any DependencyHolder below resolves a
                // service.
                InitializeIOC();
                InitializeDataLockerFactory();

                ScanConfigFiles();

                // Caps worker and I/O completion threads at 40 each and allows 40 concurrent HTTP
                // connections per host; idle service points are released after 300000 ms, which is
                // five minutes.
                ThreadPool.SetMaxThreads(40, 40);
                ServicePointManager.DefaultConnectionLimit = 40;
                ServicePointManager.MaxServicePoints = 40;
                ServicePointManager.MaxServicePointIdleTime = 300000;

                // Loaded here only for the elevation check below; it is loaded again once the
                // single-instance guard is held.
                var localSettings = LocalSettings.Load();

                // Startup continues when not on Vista, already running as admin, or configured to
                // run as a plain user; otherwise the else branch restarts the app and this run
                // ends.
                if (!SystemProperties.Instance.IsVista || SystemProperties.Instance.IsAdmin || localSettings.AsUser)
                {
                    // A OneProgramInstanceException from this guard is caught at the end of Main
                    // and reported as another instance already running; the using block disposes
                    // the guard on every return inside it.
                    using (new OneProgramInstance("caldazo_psico2549"))
                    {
                        localSettings = LocalSettings.Load();
                        if (!localSettings.AsUser)
                        {
                            // Embedded files are expanded only when not running as a plain user.
                            FactoryManager.Instance.ExpandEmbedded();
                        }

                        // Both calls must come before the first window is created, and the splash
                        // below is the first.
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.EnableVisualStyles();

                        Thread.Sleep(500);

                        var proxyConfig = new ProxyConfig();
                        // Applies the registry proxy settings to WebRequest.DefaultWebProxy before
                        // the update checks below make network calls.
                        proxyConfig.ApplyChanges();

                        SwitchCriticalSection.SwitchLock = true;

                        // Builds an explicit pt-BR culture with fixed patterns, so 1234.5 formats
                        // as 1.234,5 and ShortTimePattern H:mm prints an hour below ten without a
                        // leading zero, as in 9:05.
                        var ptBr = new CultureInfo("pt-BR");

                        ptBr.DateTimeFormat.DateSeparator = "/";
                        ptBr.DateTimeFormat.FullDateTimePattern = "dddd, d' de 'MMMM' de 'yyyy HH:mm:ss";
                        ptBr.DateTimeFormat.LongDatePattern = "dddd, d' de 'MMMM' de 'yyyy";
                        ptBr.DateTimeFormat.LongTimePattern = "HH:mm:ss";
                        ptBr.DateTimeFormat.MonthDayPattern = "dd' de 'MMMM";
                        ptBr.DateTimeFormat.ShortDatePattern = "dd/MM/yyyy";
                        ptBr.DateTimeFormat.ShortTimePattern = "H:mm";
                        ptBr.DateTimeFormat.TimeSeparator = ":";
                        ptBr.DateTimeFormat.YearMonthPattern = "MMMM' de 'yyyy";

                        ptBr.NumberFormat.CurrencyDecimalSeparator = ",";
                        ptBr.NumberFormat.CurrencyGroupSeparator = ".";
                        ptBr.NumberFormat.NumberDecimalSeparator = ",";
                        ptBr.NumberFormat.NumberGroupSeparator = ".";
                        ptBr.NumberFormat.PercentDecimalSeparator = ",";
                        ptBr.NumberFormat.PercentGroupSeparator = ".";

                        // Only this thread's CurrentCulture is set; CurrentUICulture is unchanged.
                        Thread.CurrentThread.CurrentCulture = ptBr;

                        // Lowers the per-host connection limit from the 40 set earlier to 15 for
                        // the rest of the run.
                        ServicePointManager.DefaultConnectionLimit = 15;

                        FrmSplash.ShowSplash();
                        FrmSplash.ShowMessage("Verificando Atualizações de Módulos...");

                        SingletonPattern<ModulesUpdater>.Instance.Initialize();
                        bool porgramVersionUpdated, updatesExists, mustCloseToUpdate;
                        SingletonPattern<ModulesUpdater>.Instance.Execute(out porgramVersionUpdated, out updatesExists, out mustCloseToUpdate);

                        // When module updates exist, the app is restarted with mustCloseToUpdate
                        // passed on, and nothing else in this block runs; Main then reaches
                        // finally with exitFromProgram set.
                        if (updatesExists)
                        {
                            FrmSplash.ShowMessage("Fechando Software para Efetuar Atualização...");
                            exitFromProgram = true;

                            var externalService = new DependencyHolder<IExternalAppsService>();
                            externalService.Dependency.StartRestartApp(mustCloseToUpdate);
                        }
                        else
                        {
                            FrmSplash.ShowMessage("Verificando Atualização...");
                            // A true result means the update process took over, so startup stops
                            // here.
                            if (VerifyUpdate())
                            {
                                FrmSplash.CloseSplash();
                                exitFromProgram = true;
                                return;
                            }

                            Registration.Instance.SetRegistration(BlebsGen.Generate());


                            // Any failure in the database check, schema update or fixes ends
                            // startup. It is reported to Exceptionless, shown to the user, and
                            // appended to Errors\__database_errors.log in the user's files.
                            try
                            {
                                FrmSplash.ShowMessage("Verificação Inicial do Banco de Dados...");

                                AllThingsManager.Instance.TestDatabaseFile();

                                // The backup runs after TestDatabaseFile and before
                                // InitializeDatabase, UpdateVersion and Fixes, so the copy holds
                                // the database as it was before this run changed it.
                                FrmSplash.ShowMessage("Fazendo Backup Periódico...");
                                try
                                {
                                    // Registers the backup idle process with the notification
                                    // sender, writes a startup backup to a generated filename,
                                    // then prunes older startup backups. A failure here is shown
                                    // and reported as a Warning but does not stop startup.
                                    NotificationSender.Instance.RegisterIdleProcess("Backup", BackupIdleProcess.Instance);
                                    var filename = BackupUtil.CreateStartupBackupFilename();
                                    BackupIdleProcess.Instance.DoBackupNow(SimpleBackupCopyProvider.PROVIDER_NAME,
                                                                           "filename='" + filename + "'");
                                    BackupUtil.CleanStartupBackups();
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show("Erro ao tentar fazer backup periódico." + Environment.NewLine + ex.Message,
                                                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                                    ex.ToExceptionless().SetType("Warning").Submit();
                                }

                                FrmSplash.ShowMessage("Abrindo Acesso a Dados...");

                                AllThingsManager.Instance.InitializeDatabase();

                                var updater = new DatabaseUpdates();
                                updater.UpdateVersion();

                                FrmSplash.ShowMessage("Verificando integridade...");
                                updater.Fixes();
                            }
                            catch (Exception ex)
                            {
                                ExceptionlessClient.Default.SubmitException(ex);

                                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                                FrmSplash.CloseSplash();
                                exitFromProgram = true;

                                var fileSystemService = new DependencyHolder<IFileSystemService>();
                                // The log is opened for appending, so each failure adds a
                                // timestamped entry with the full exception text followed by blank
                                // lines.
                                using (var reader = fileSystemService.Dependency.GetUserFile(@"Errors\__database_errors.log", true).AppendText())
                                {
                                    reader.WriteLine("Erro: {0}", DateTime.Now);
                                    reader.WriteLine("");
                                    reader.WriteLine(ex.ToString());
                                    reader.WriteLine("");
                                    reader.WriteLine("");
                                }
                                return;
                            }

                            // Version type 1 loads the default config and may stop at the version
                            // check below; any other type loads the Covisa config and normalizes
                            // the drugstore type.
                            if (Version.GetVersionType() == 1)
                            {
                                SingletonPattern<MainConfig>.Instance.LoadDefaultConfig();
                                // Region and city are lowercased and passed through
                                // Clean.RemoveAccentsAndSpacesInExcess before being compared to
                                // the literal; the check applies only when both match.
                                if (Clean.RemoveAccentsAndSpacesInExcess(CurrentDrugstore.Instance.Region.ToLower()).Equals("sao paulo") &&
                                    Clean.RemoveAccentsAndSpacesInExcess(CurrentDrugstore.Instance.City.ToLower()).Equals("sao paulo"))
                                {
                                    // Types 1, 3, 5 and 7 send a maintenance email with the
                                    // customer id, license id and email, then show
                                    // DlgProblemVersion. Cancelling that dialog ends startup, and
                                    // any other result continues.
                                    switch (CurrentDrugstore.Instance.Type)
                                    {
                                        case 1:
                                        case 3:
                                        case 5:
                                        case 7:
                                            {
                                                var subject = string.Format("-- Problema de Versão --");
                                                var body = string.Format("Id do Cliente: {0} Licença: {1} Email: {2}", Validator.Instance.CustomerID, Validator.Instance.LicenseID, Validator.Instance.Email);
                                                new Maintenance().SendMail(subject, body);

                                                var frm = new DlgProblemVersion();
                                                if (frm.ShowDialog() == DialogResult.Cancel)
                                                {
                                                    exitFromProgram = true;
                                                    return;
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                            else
                            {
                                FrmSplash.ShowCovisaLogo();

                                SingletonPattern<MainConfig>.Instance.LoadCovisaConfig();

                                // Type 2 is rewritten to 1 and saved; types 1, 3 and 4, and any
                                // other value, are kept.
                                switch (CurrentDrugstore.Instance.Type)
                                {
                                    case 2:
                                        CurrentDrugstore.Instance.Type = 1;
                                        CurrentDrugstore.Instance.Save();
                                        break;
                                    case 1:
                                        break;
                                    case 3:
                                        break;
                                    case 4:
                                        break;
                                }
                            }

                            var login = CurrentDrugstore.Instance.EmployeeEmail;
                            var password = CurrentDrugstore.Instance.EmployeePassword;

                            FrmSplash.ShowMessage("Verificando Licença...");

                            // ProductID depends on the version type (7 or 14); the CNPJ sent as a
                            // license parameter is the one stored for the drugstore.
                            Validator.Instance.ProductID = Version.GetVersionType() == 1 ? 7 : 14;
                            Validator.Instance.SellerCompanyID = 2;
                            Validator.Instance.LicenseParams["CNPJ"] = CurrentDrugstore.Instance.CompanyCNPJ;

                            // Startup stops when initial validation fails or the status is
                            // NotRegistered.
                            if (!Validator.Instance.RunInitialLicenseValidation() ||
                                Validator.Instance.Status == Validator.EnumStatus.NotRegistered)
                            {
                                FrmSplash.CloseSplash();
                                exitFromProgram = true;
                                return;
                            }

                            // With no employees registered, the login dialog uses
                            // DefaultLoginProvider and appears only when IsLoginUsed. With
                            // employees registered, it uses AllEmployeesLoginProvider and appears
                            // when IsLoginUsed or when UseBaseLogin is off.
                            if (!SingletonPattern<MainConfig>.Instance.HaveEmployersRegister)
                            {
                                if (CurrentDrugstore.Instance.IsLoginUsed)
                                {
                                    FrmSplash.ShowMessage(String.Empty);
                                    // The progress icon is hidden while the modal login is shown
                                    // and turned back on after it is accepted.
                                    FrmSplash.TurnOffProgressIcon();

                                    using (var objlogin = new DlgLogin())
                                    {
                                        objlogin.LoginProvider = new DefaultLoginProvider();

                                        if (objlogin.ShowDialog() == DialogResult.Cancel)
                                        {
                                            FrmSplash.CloseSplash();
                                            // Cancelling returns without setting exitFromProgram,
                                            // so the finally block still runs AskForFeedback.
                                            return;
                                        }
                                    }

                                    FrmSplash.TurnOnProgressIcon();
                                }
                            }
                            else
                            {
                                if (CurrentDrugstore.Instance.IsLoginUsed || !SingletonPattern<MainConfig>.Instance.UseBaseLogin)
                                {
                                    FrmSplash.ShowMessage(String.Empty);
                                    FrmSplash.TurnOffProgressIcon();

                                    using (var objlogin = new DlgLogin())
                                    {
                                        objlogin.Info = string.Empty;
                                        objlogin.LoginProvider = new AllEmployeesLoginProvider();

                                        if (objlogin.ShowDialog() == DialogResult.Cancel)
                                        {
                                            FrmSplash.CloseSplash();
                                            return;
                                        }
                                    }

                                    FrmSplash.TurnOnProgressIcon();
                                }
                            }

                            // Installs the IUserLockedStrategy for WebAnvisa; it answers from
                            // CurrentDrugstore.IsSenderLocked.
                            WebAnvisa.UserLockedTester = new UserLockedStrategy();

                            FrmSplash.ShowMessage("Iniciando...");

                            var importService = new DependencyHolder<IImportService>();

                            // Touches NotificationSender.Instance before the main form runs; the
                            // string result is discarded, and the finally block disposes the same
                            // instance.
                            NotificationSender.Instance.ToString();

                            // Blocks until the main form closes; control then leaves the using
                            // blocks and reaches finally.
                            Application.Run(new FrmMain());
                        }

                    }
                }
                else
                {
                    // On Vista, when neither elevated nor set to run as a user, the app is
                    // restarted with true and this instance ends without the feedback prompt.
                    exitFromProgram = true;

                    var externalService = new DependencyHolder<IExternalAppsService>();
                    externalService.Dependency.StartRestartApp(true);
                }
            }
            catch (OneProgramInstanceException)
            {
                MessageBox.Show("Já existe um Caldazo SNGPC sendo executado.",
                                Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                // Any other startup exception is reported and shown with its full ToString text,
                // stack trace included.
                ExceptionlessClient.Default.SubmitException(ex);

                MessageBox.Show("Ocorreu um erro ao tentar iniciar o aplicativo." + Environment.NewLine + ex.ToString(),
                                Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (!exitFromProgram)
                {
                    AskForFeedback();
                }

                // Runs on every exit path: the notification sender is disposed and the
                // Exceptionless queue flushed on a pool thread while a wait dialog is shown; a
                // failure while flushing is ignored.
                ActionWithWaitDialog("Finalizando...", () =>
                    {
                        NotificationSender.Instance.Dispose();
                        try
                        {
                            ExceptionlessClient.Default.ProcessQueue();
                        }
                        catch { }
                    });
            }
        }

        /// <summary>
        /// Registers the Exceptionless client and hooks OnSubmittingEvent; any failure is
        /// swallowed, so startup continues without error reporting.
        /// </summary>
        private static void InitializeExceptionless()
        {
            try
            {
                ExceptionlessClient.Default.Register(true);
                ExceptionlessClient.Default.SubmittingEvent += OnSubmittingEvent;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds a License object with customer id, license id, email and validator status to each
        /// event being submitted. Each property is read in its own try, so one that throws leaves
        /// only its own field as (Sem Valor). The outer catch keeps a failure here from blocking
        /// the submission.
        /// </summary>
        private static void OnSubmittingEvent(object sender, EventSubmittingEventArgs e)
        {
            try
            {
                var validator = Validator.Instance;

                var customerId = "(Sem Valor)";
                var licenseId = "(Sem Valor)";
                var email = "(Sem Valor)";
                var status = "(Sem Valor)";

                if (validator != null)
                {
                    try
                    {
                        customerId = validator.CustomerID.ToString();
                    }
                    catch
                    {
                    }

                    try
                    {
                        licenseId = validator.LicenseID.ToString();
                    }
                    catch
                    {
                    }

                    try
                    {
                        email = validator.Email;
                    }
                    catch
                    {
                    }

                    try
                    {
                        status = validator.Status.ToString();
                    }
                    catch
                    {
                    }
                }

                var dict = new
                {
                    CustomerID = customerId,
                    LicenseID = licenseId,
                    Email = email,
                    ValidatorStatus = status
                };

                e.Event.AddObject(dict, name: "License");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Connects WebAnvisa's locked-user check to the stored drugstore state.
        /// </summary>
        class UserLockedStrategy : WebAnvisa.IUserLockedStrategy
        {
            public bool IsLocked()
            {
                return CurrentDrugstore.Instance.IsSenderLocked();
            }
        }

        static void InitializeDataLockerFactory()
        {
            // Sets the builder that DataLockerFactory uses for this app's lockers.
            DataLockerFactory.CurrentDataLockerBuilder = new SngpcDataLockerBuilder();
        }

        static void AskForFeedback()
        {
            // Runs after Application.Run has ended, so the UI thread context is reset and this
            // thread prepared again before the feedback feature runs.
            UiThreadService.ResetContext();
            UiThreadService.PrepareThisThread();

            IFeedbackFeature feature = new FeedbackFeature();
            feature.AskForFeedback();
        }

        /// <summary>
        /// Shows a modal wait dialog while the action runs on a thread-pool thread. The work is
        /// queued from the dialog's Load event, so it starts only once the dialog loads. After the
        /// action returns, Close is marshalled back with BeginInvoke, which ends ShowDialog. A null
        /// action is rejected before the dialog is created.
        /// </summary>
        static void ActionWithWaitDialog(string message, Action action)
        {
            if (action == null) throw new ArgumentNullException("action");

            using (var dlgWait = new DlgWaitForAnvisa())
            {
                dlgWait.Load += (sender, eventArgs) => ThreadPool.QueueUserWorkItem(state =>
                {
                    action();
                    dlgWait.BeginInvoke(new Action(dlgWait.Close));
                });

                dlgWait.Message = message;
                dlgWait.ShowDialog();
            }
        }

        /// <summary>
        /// Registers dependencies under the same configuration name, first from the
        /// DependenciesConfig assembly and then from this one. A ReflectionTypeLoadException is
        /// rethrown unchanged, so Main's general catch reports it.
        /// </summary>
        static void InitializeIOC()
        {
            var s = new DependenciesConfig();

            try
            {
                IoC.I.SetupDependencies("caldazo.sngpc.release",
                                        typeof(DependenciesConfig).Assembly);
                IoC.I.SetupDependencies("caldazo.sngpc.release",
                                        typeof(Program).Assembly);
            }
            catch (ReflectionTypeLoadException e)
            {
                var checkUnitTest = e.LoaderExceptions.Any();
                throw;
            }
        }
    }

    /// <summary>
    /// Parses command-line switches of the form --name into Options, ignoring case.
    /// </summary>
    internal class SngpcShellArguments
    {
        private enum Options
        {
            None,
            LoginOff
        }

        private readonly Options[] _options = new Options[]{};

        public SngpcShellArguments(string[] args)
        {
            // Only arguments starting with -- are considered, and the rest of each is parsed with
            // Enum.TryParse. So --loginoff or --LoginOff gives LoginOff, an unknown name such as
            // --foo gives None, and -loginoff is skipped entirely.
            _options = args               
                .Where(x => x.StartsWith("--"))
                .Select(x => {
                    
                    Options option;
                    return !Enum.TryParse(x.Remove(0, 2), true, out option) ? Options.None : option;

            }).ToArray();
        }

        /// <summary>
        /// True when any parsed switch is LoginOff; repeating the switch changes nothing.
        /// </summary>
        public bool IsLoginOff { get { return _options.Any(x => x == Options.LoginOff); } }
    }
}
