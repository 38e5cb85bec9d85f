/*
 * Drives the backup program's MainWindow inside this process and checks what it leaves on disk. A
 * backup made now must be a zip whose one entry holds the database's bytes. A chosen or opened
 * backup must be left as a restore pending for the next start. Saved automatic-backup settings
 * must land in local.settings. Each test first writes a database of random bytes from its own
 * seed, so the contents show which test wrote them. For the settings test, a double of the service
 * is hosted at the program's service address to count its pings and reload requests.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Caldazo.Sngpc.App.Backup;
using Sngpc.Backup.Config.Ui.Dialogs;
using Sngpc.Service.Lib.IPC;
using Sngpc.Service.Lib.IPC.Interfaces;
using Xunit;

namespace BackupConfig.Tests
{
    /// <summary>
    /// The backup window's four jobs, run from the program's Main on a database file beside a
    /// local.settings of its own.
    /// </summary>
    public class BackupConfigTests : IDisposable
    {
        /// <summary>
        /// A fresh folder per test run, named from a new GUID, so two runs on one machine never
        /// share the database or the backups; since the field is static, all tests of the class
        /// share it.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "backupconfig-tests-" + Guid.NewGuid().ToString("N"));
        private static readonly string DatabaseDir = Path.Combine(Root, "db");
        /// <summary>
        /// The same name is given to the single entry that Zip writes and Unzip expects, so an .ibk
        /// here is a zip holding one file named like the database.
        /// </summary>
        private static readonly string Database = Path.Combine(DatabaseDir, "PSICOTROPICOS2.fdb");
        private static readonly System.Reflection.Assembly Program = typeof(MainWindow).Assembly;

        private Ui _ui;

        /// <summary>
        /// Runs once before the first test. Every test therefore finds the folder and a
        /// local.settings with no backup paths, a time of 10 hours and 7 days, unless it writes its
        /// own.
        /// </summary>
        static BackupConfigTests()
        {
            Directory.CreateDirectory(DatabaseDir);
            WriteSettings();
        }

        public void Dispose()
        {
            _ui?.CloseAll();
        }

        [Fact]
        public void BackupNowWritesAnIbkHoldingTheDatabase()
        {
            var content = WriteDatabase(1);
            string backup = Path.Combine(Root, "now.ibk");

            var ui = _ui = new Ui(Program);
            var main = ui.WaitForm("MainWindow");
            ui.Click(main, "Fazer backup agora...");
            ui.ChooseFile(backup);
            // The program runs in this process, so its forms show in Application.OpenForms.
            // Waiting also for the AsyncProcDialog to close keeps the check from reading a backup
            // that already exists but may still be being written.
            Assert.True(Ui.WaitFor(() => File.Exists(backup) && Application.OpenForms.Cast<Form>().All(x => x.GetType().Name != "AsyncProcDialog")));
            ui.Do(main, main.Close);
            ui.WaitEnd();

            Assert.Equal(content, Unzip(backup));
        }

        [Fact]
        public void RestoringAChosenBackupPutsItsDatabaseInPlaceAtTheNextStart()
        {
            // The database gets seed 2 and the backup seed 3, so the restored bytes can only have
            // come from the backup.
            WriteDatabase(2);
            var content = new byte[5000];
            new Random(3).NextBytes(content);
            string backup = Zip("chosen.ibk", content);

            var ui = _ui = new Ui(Program);
            var main = ui.WaitForm("MainWindow");
            ui.Click(main, "Restaurar backup...");
            ui.ChooseFile(backup);
            Assert.Contains("será restaurado a próxima vez", ui.Answer("OK"));
            ui.Do(main, main.Close);
            ui.WaitEnd();

            // What the next start of the programs does first: the restorer puts the backup in place.
            Assert.True(SimpleBackupCopyProvider.Instance.NeedsInitialRestore);
            Assert.True(SimpleBackupCopyProvider.Instance.InitialRestore());
            Assert.Equal(content, File.ReadAllBytes(Database));
            Assert.False(SimpleBackupCopyProvider.Instance.NeedsInitialRestore);
        }

        [Fact]
        public void OpenedWithABackupFileItAsksRestoresAndCloses()
        {
            WriteDatabase(4);
            string backup = Zip("opened.ibk", new byte[100]);
            try
            {
                var ui = _ui = new Ui(Program, backup);
                Assert.Contains(backup, ui.Answer("Yes"));
                Assert.Contains("será restaurado a próxima vez", ui.Answer("OK"));
                ui.WaitEnd();

                Assert.True(SimpleBackupCopyProvider.Instance.NeedsInitialRestore);
                Assert.Equal(backup, SimpleBackupCopyProvider.Instance.Properties.FileToRestore);
            }
            finally
            {
                // Cleared even when an assert fails, so the restore this test leaves pending does
                // not reach the tests that run after it.
                SimpleBackupCopyProvider.Instance.Properties.RestoreOnNextExecution = false;
            }
        }

        [Fact]
        public void AutoBackupSettingsAreSavedAndTheRunningServiceToldToReload()
        {
            string first = Path.Combine(Root, "first"), second = Path.Combine(Root, "second");
            WriteSettings(first, second);
            var service = new ServiceDouble();
            // The host is opened before the program starts, so the program's pings and its reload
            // request can reach the double.
            var host = OpenHost(service);
            try
            {
                var ui = _ui = new Ui(Program);
                var main = ui.WaitForm("MainWindow");
                ui.Click(main, "Configurar backup automático...");
                var dialog = ui.WaitForm("AutoBackupConfigDialog");
                Assert.Equal(new[] { first, second }, ui.Get(dialog, () => Ui.All(dialog).OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(x => x.Text).ToArray()));
                ui.Do(dialog, () => Ui.All(dialog).OfType<ListView>().Single().Items[1].Selected = true);
                ui.Click(dialog, "Remover");
                Assert.Contains(second, ui.Answer("Yes"));
                // The box's modal loop may still run queued actions before the removal itself.
                Assert.True(Ui.WaitFor(() => ui.Get(dialog, () => Ui.All(dialog).OfType<ListView>().Single().Items.Count) == 1));
                ui.Do(dialog, () =>
                {
                    Ui.All(dialog).OfType<DateTimePicker>().Single().Value = DateTime.Today.AddHours(3).AddMinutes(15);
                    Ui.All(dialog).OfType<NumericUpDown>().Single().Value = 5;
                });
                ui.Click(dialog, "OK");
                Assert.Contains("Salvas com Sucesso", ui.Answer("OK"));
                ui.WaitGone(dialog);
                ui.Do(main, main.Close);
                ui.WaitEnd();
            }
            finally
            {
                // Abort drops the host at once, even with calls still open, and it runs here even
                // when an assert above has failed.
                host.Abort();
            }

            var backup = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "local.settings")).Root.Element("Backup");
            // Time is kept as TimeSpan ticks: 3 h 15 min is 11,700 s, or 117,000,000,000 ticks.
            Assert.Equal(new TimeSpan(3, 15, 0).Ticks, (long)backup.Element("Time"));
            Assert.Equal(5, (int)backup.Element("Days"));
            Assert.Equal(new[] { first }, backup.Elements("Path").Select(x => x.Value).ToArray());
            // Any number of pings above zero passes, but the reload request must come exactly
            // once.
            Assert.True(service.Pings > 0);
            Assert.Equal(1, service.Refreshes);
        }

        private static byte[] WriteDatabase(int seed)
        {
            // 100,000 random bytes from a fixed seed, so each test's database differs from the
            // others'. The returned copy is what a backup must match.
            var content = new byte[100000];
            new Random(seed).NextBytes(content);
            File.WriteAllBytes(Database, content);
            return content;
        }

        private static void WriteSettings(params string[] paths)
        {
            // Builds a root local.settings with AsUser false, DatabaseDir, and a Backup element
            // holding one Path per argument in order, then Time as ticks (10 h is 360,000,000,000)
            // and Days 7. It is saved in the test's base directory, overwriting any earlier file.
            var backup = new XElement("Backup", paths.Select(x => new XElement("Path", x)));
            backup.Add(new XElement("Time", TimeSpan.FromHours(10).Ticks), new XElement("Days", 7));
            new XDocument(new XElement("local.settings", new XElement("AsUser", false), new XElement("DatabaseDir", DatabaseDir), backup))
                .Save(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "local.settings"));
        }

        private static string Zip(string name, byte[] content)
        {
            string path = Path.Combine(Root, name);
            using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            using (var stream = zip.CreateEntry("PSICOTROPICOS2.fdb").Open())
                stream.Write(content, 0, content.Length);
            return path;
        }

        private static byte[] Unzip(string path)
        {
            using (var zip = ZipFile.OpenRead(path))
            using (var stream = new MemoryStream())
            {
                Assert.Equal("PSICOTROPICOS2.fdb", zip.Entries.Single().FullName);
                zip.Entries.Single().Open().CopyTo(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The service's address may still be held by a service another test run started; the
        /// opening is tried again for a while.
        /// </summary>
        private static ServiceHost OpenHost(ServiceDouble service)
        {
            // Tried every 3 seconds for up to 5 minutes, about 100 attempts; after the deadline
            // the exception is no longer caught and fails the test.
            var deadline = DateTime.Now.AddMinutes(5);
            while (true)
            {
                // A new host is made each time, since a host that failed to open is aborted and
                // cannot be opened again.
                var host = new ServiceHost(service);
                host.AddServiceEndpoint(typeof(ISngpcServiceHandler), Addresses.CreateBinding(), Addresses.SngpcServiceHost);
                try
                {
                    host.Open();
                    return host;
                }
                catch (Exception e) when ((e is CommunicationException || e is System.Net.Sockets.SocketException) && DateTime.Now < deadline)
                {
                    host.Abort();
                    Thread.Sleep(3000);
                }
            }
        }

        /// <summary>
        /// Single mode lets ServiceHost take this one instance, whose counters the test reads
        /// afterwards. Multiple allows calls to run at once, hence the Interlocked increments.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
        private class ServiceDouble : ISngpcServiceHandler
        {
            public int Pings;
            public int Refreshes;

            public string Ping()
            {
                Interlocked.Increment(ref Pings);
                return "Pong!";
            }

            public void RefreshConfig()
            {
                Interlocked.Increment(ref Refreshes);
            }
        }
    }
}
