/*
 * Checks the program's start-up. Run without its database file, it must show the splash, write
 * UpdateClient.exe through the module update, report the missing database and add to the database
 * errors log. A second OneProgramInstance with a name already held must be refused.
 */
using System;
using System.IO;
using System.Threading;
using Caldazo.Sngpc.App;
using Xunit;

namespace SngpcApp.Tests
{
    [Collection(AppCollection.Name)]
    public class StartTests
    {
        private readonly AppDatabase _database;

        public StartTests(AppDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void WithoutDatabase_ShowsSplash_RunsModuleUpdates_AndStopsWithItsMessage()
        {
            var dir = _database.Dir;
            var updateClient = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateClient.exe");
            // Deleted first, so finding it afterwards proves this run wrote it.
            File.Delete(updateClient);
            var errorsLog = new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Caldazo", "Sngpc", "Errors", "__database_errors.log"));
            // The log's length before the run, or 0 when the file is absent, so any growth shows a
            // new entry.
            var logLength = errorsLog.Exists ? errorsLog.Length : 0;

            // The start runs inside _database.WithoutFile, with two minutes to finish.
            var result = _database.WithoutFile(() => AppStart.Run(dir, TimeSpan.FromMinutes(2)));

            Assert.Contains("FrmSplash", result.Forms);
            Assert.True(File.Exists(updateClient), "a atualização de módulos não gravou o UpdateClient.exe");
            Assert.Contains(result.Messages, x => x.StartsWith("O arquivo de banco de dados não foi encontrado."));
            // FileInfo caches Exists and Length from its first read, and Refresh picks up what the
            // run wrote.
            errorsLog.Refresh();
            Assert.True(errorsLog.Exists && errorsLog.Length > logLength, "o erro não foi anotado em Errors/__database_errors.log");
        }

        [Fact]
        public void SecondInstanceOfTheSameName_IsRefused()
        {
            using (new OneProgramInstance("sngpc_tests_instance"))
            {
                Exception refused = null;
                // The second instance is made on another thread, and any exception is kept in
                // refused. If creating it succeeds it is disposed at once, refused stays null and
                // the assert fails.
                var other = new Thread(() =>
                {
                    try { new OneProgramInstance("sngpc_tests_instance").Dispose(); }
                    catch (Exception ex) { refused = ex; }
                });
                other.Start();
                // Join ensures refused is settled before the assert reads it.
                other.Join();

                Assert.IsType<OneProgramInstanceException>(refused);
            }
        }
    }
}
