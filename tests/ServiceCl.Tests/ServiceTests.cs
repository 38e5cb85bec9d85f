/*
 * Starts the real service executable under mono as a separate process, with a local.settings
 * written beside it and a fixed database file. The tests then call the service over its IPC
 * endpoint and watch its console output. StartService retries until the start message appears.
 * Count and WaitFor poll the captured output, which the output and error handlers append to under
 * a lock. New settings reach the running service by rewriting the same file, and the backup test
 * checks the zipped copies, their MD5 files and the pruning of older backups.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Sngpc.Service.Lib.IPC;
using Sngpc.Service.Lib.IPC.Interfaces;
using Xunit;

namespace ServiceCl.Tests
{
    /// <summary>
    /// Runs the service program as a user does (Sngpc.Service.Cl.exe -is, beside its local.settings)
    /// and talks to it over its IPC endpoint.
    /// </summary>
    public class ServiceTests : IDisposable
    {
        /// <summary>
        /// The executable and local.settings sit in the test output folder, so every test here
        /// writes that one settings file.
        /// </summary>
        private static readonly string ProgramDir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own root, database
        /// folder and home.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "servicecl-tests-" + Guid.NewGuid().ToString("N"));
        private readonly string _databaseDir;
        /// <summary>
        /// Contents of the database file; the backup test compares what each backup unzips to
        /// against these bytes.
        /// </summary>
        private readonly byte[] _database = new byte[200000];
        private Process _service;
        private readonly StringBuilder _output = new StringBuilder();

        public ServiceTests()
        {
            _databaseDir = Path.Combine(_root, "db");
            Directory.CreateDirectory(_databaseDir);
            // The fixed seed makes the bytes the same on every run.
            new Random(9).NextBytes(_database);
            File.WriteAllBytes(Path.Combine(_databaseDir, "PSICOTROPICOS2.fdb"), _database);
        }

        public void Dispose()
        {
            // Kills the service only if it is still running, then waits at most 10 seconds; the
            // null check covers a test that failed before starting it.
            if (_service != null && !_service.HasExited)
                _service.Kill();
            _service?.WaitForExit(10000);
        }

        [Fact]
        public void ServiceAnswersPingAndReloadsItsScheduleWhenAsked()
        {
            WriteSettings(TimeSpan.FromHours(10), 7);
            StartService();

            // Addresses supplies the binding and endpoint the service itself listens on.
            var factory = new ChannelFactory<ISngpcServiceHandler>(Addresses.CreateBinding(), new EndpointAddress(Addresses.SngpcServiceHost));
            var channel = factory.CreateChannel();
            Assert.Equal("Pong!", channel.Ping());

            // Counted before the call, so only schedule messages logged after RefreshConfig make
            // the wait succeed.
            int schedules = Count("Agendando Backup");
            channel.RefreshConfig();
            // Passing Output() as the message puts the service's console output into a failure
            // report.
            Assert.True(WaitFor(() => Count("Agendando Backup") > schedules, 10), Output());
            factory.Close();
        }

        [Fact]
        public void BackupRunsAtTheChangedTimeIntoEachFolderKeepingTheNewestDays()
        {
            string first = Path.Combine(_root, "first"), second = Path.Combine(_root, "second");
            Directory.CreateDirectory(first);
            // Three older backups, each an .ibk with its .md5 beside it, all named for days before
            // today.
            string[] old = { "_bkp_Mon_01_01_2024", "_bkp_Tue_02_01_2024", "_bkp_Wed_03_01_2024" };
            foreach (var name in old)
            {
                File.WriteAllText(Path.Combine(first, name + ".ibk"), name);
                File.WriteAllText(Path.Combine(first, name + ".md5"), name);
            }

            // Starts with a backup time two hours behind the clock, then moves it forward below;
            // the second folder is never created by the test.
            WriteSettings(DateTime.Now.AddHours(-2).TimeOfDay, 2, first, second);
            StartService();

            // The new time, a minute or two ahead, reaches the running service through the file.
            var now = DateTime.Now;
            // Picks the next minute unless fewer than 10 seconds remain in the current one, and
            // otherwise the minute after. At 10:15:30 this gives 10:16, and at 10:15:55 it gives
            // 10:17, so the chosen minute always starts after the file is written.
            var at = now.AddMinutes(now.Second < 50 ? 1 : 2);
            WriteSettings(new TimeSpan(at.Hour, at.Minute, 0), 2, first, second);

            // Backup names carry the day as prefix, short day name, day, month and year, and the
            // .ibk and .md5 files share that name.
            string today = string.Format("{0:_bkp_ddd_dd_MM_yyyy}", DateTime.Now);
            // Waits up to 200 seconds for today's backup in both folders.
            Assert.True(WaitFor(() => File.Exists(Path.Combine(second, today + ".md5")) && File.Exists(Path.Combine(first, today + ".md5")), 200), Output());
            Thread.Sleep(2000);

            foreach (var folder in new[] { first, second })
            {
                string backup = Path.Combine(folder, today + ".ibk");
                using (var md5 = MD5.Create())
                    Assert.Equal(Convert.ToBase64String(md5.ComputeHash(File.ReadAllBytes(backup))), File.ReadAllText(Path.Combine(folder, today + ".md5")));
                using (var zip = ZipFile.OpenRead(backup))
                using (var stream = new MemoryStream())
                {
                    // Each .ibk is a zip with exactly one entry, named after the database file,
                    // whose bytes must equal the original.
                    Assert.Equal("PSICOTROPICOS2.fdb", zip.Entries.Single().FullName);
                    zip.Entries.Single().Open().CopyTo(stream);
                    Assert.Equal(_database, stream.ToArray());
                }
            }

            // With Days set to 2, only the newest old backup remains beside today's in the first
            // folder. Ordinal sorting on both sides makes the comparison independent of listing
            // order.
            Assert.Equal(new[] { old[2] + ".ibk", old[2] + ".md5", today + ".ibk", today + ".md5" }.OrderBy(x => x, StringComparer.Ordinal),
                         Directory.GetFiles(first).Select(Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal).ToArray());
        }

        private void WriteSettings(TimeSpan time, int days, params string[] paths)
        {
            // Time is written as the TimeSpan's ticks, and each backup folder as its own Path
            // element.
            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<local.settings>\n  <AsUser>false</AsUser>\n");
            xml.Append("  <DatabaseDir>" + _databaseDir + "</DatabaseDir>\n  <Backup>\n");
            foreach (var path in paths)
                xml.Append("    <Path>" + path + "</Path>\n");
            xml.Append("    <Time>" + time.Ticks + "</Time>\n    <Days>" + days + "</Days>\n  </Backup>\n</local.settings>\n");
            // Overwriting this file is also how a service that is already running gets new
            // settings.
            File.WriteAllText(Path.Combine(ProgramDir, "local.settings"), xml.ToString());
        }

        /// <summary>
        /// The IPC port may still be held by another test run's service for a while: the start is
        /// tried again until the service comes up.
        /// </summary>
        private void StartService()
        {
            // Retries give up five minutes after the first attempt.
            var deadline = DateTime.Now.AddMinutes(5);
            while (true)
            {
                // Cleared on each attempt, so output from a failed start is not counted.
                lock (_output)
                    _output.Clear();
                var startInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(ProgramDir, "Sngpc.Service.Cl.exe") + "\" -is")
                {
                    WorkingDirectory = ProgramDir,
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                startInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
                // A home of its own keeps the user's registry (where a restore may be pending) and
                // data folder apart from other runs of the programs.
                startInfo.EnvironmentVariables["HOME"] = Path.Combine(_root, "home");
                _service = Process.Start(startInfo);
                // The handlers run on other threads, hence the lock shared with Output.
                _service.OutputDataReceived += (sender, args) => { lock (_output) _output.AppendLine(args.Data); };
                _service.ErrorDataReceived += (sender, args) => { lock (_output) _output.AppendLine(args.Data); };
                // Asynchronous reading starts only after both handlers are attached.
                _service.BeginOutputReadLine();
                _service.BeginErrorReadLine();

                // The wait ends either on exit or on the start message, so the message is checked
                // again afterwards.
                WaitFor(() => _service.HasExited || Count("Serviço Inicializado") > 0, 60);
                if (Count("Serviço Inicializado") > 0)
                    return;
                if (!_service.HasExited)
                    _service.Kill();
                // Once past the deadline the test fails with the captured output; otherwise it
                // waits 3 seconds and tries again.
                Assert.True(DateTime.Now < deadline, Output());
                Thread.Sleep(3000);
            }
        }

        private string Output()
        {
            lock (_output)
                return _output.ToString();
        }

        /// <summary>
        /// Counts every occurrence, overlapping ones included, because each search resumes one past
        /// the last match: "aa" in "aaa" counts 2.
        /// </summary>
        private int Count(string text)
        {
            var output = Output();
            int count = 0;
            for (int i = output.IndexOf(text, StringComparison.Ordinal); i >= 0; i = output.IndexOf(text, i + 1, StringComparison.Ordinal))
                count++;
            return count;
        }

        /// <summary>
        /// Polls every 200 ms. It returns true as soon as the condition holds, even on the first
        /// check, and false once the deadline passes while the condition is still false.
        /// </summary>
        private static bool WaitFor(Func<bool> condition, int seconds)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > deadline)
                    return false;
                Thread.Sleep(200);
            }
            return true;
        }
    }
}
