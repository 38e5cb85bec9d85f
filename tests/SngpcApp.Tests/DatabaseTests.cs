/*
 * Checks the schema updates that the application runs on its database. The first test wires the
 * dependencies itself, builds the update type by reflection, and runs UpdateVersion twice and then
 * Fixes, reading UPDATE_TABLE after each run. The second test starts the whole program through
 * AppStart.Run and expects it to stop at the licence check with the schema updated. It then shows
 * that an isql-fb process can open the same file at once and read the version back.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib;
using IoC;
using Xunit;

namespace SngpcApp.Tests
{
    [Collection(AppCollection.Name)]
    public class DatabaseTests
    {
        private readonly AppDatabase _database;

        public DatabaseTests(AppDatabase database)
        {
            _database = database;
        }

        [Fact]
        public void UpdateVersion_BringsTheSchemaTo932_ASecondRunAppliesNothing_AndFixesRun()
        {
            // The order matters: local settings are written first, then the dependencies are
            // registered for both assemblies, and only then is the database initialized, so
            // AllThingsManager finds its settings and services.
            AppStart.WriteLocalSettings(_database.Dir);
            I.SetupDependencies("caldazo.sngpc.release", typeof(Caldazo.Psicotropicos.Lib.Domain.Implementations.DependenciesConfig).Assembly);
            I.SetupDependencies("caldazo.sngpc.release", AppStart.App);
            AllThingsManager.Instance.InitializeDatabase();

            // The second argument of Activator.CreateInstance allows a non-public constructor. The
            // type is found by name in the application assembly.
            var updates = Activator.CreateInstance(AppStart.App.GetType("Caldazo.Sngpc.App.Data.DatabaseUpdates"), true);
            Invoke(updates, "UpdateVersion");
            Assert.Equal(932L, Version());

            // A step applied twice would fail (its tables, generators and columns are there).
            Invoke(updates, "UpdateVersion");
            Assert.Equal(932L, Version());

            // Fixes runs after the schema has reached 932. The test passes as long as the call
            // throws nothing.
            Invoke(updates, "Fixes");
        }

        [Fact]
        public void WithDatabase_RunsTheUpdates_StopsAtTheLicenceRefusal_AndLeavesTheDatabaseFree()
        {
            // AppStart.Run gives the program up to ten minutes and returns the messages it showed.
            // These are joined into the assertion's text below, so a failure shows what appeared
            // instead.
            var result = AppStart.Run(_database.Dir, TimeSpan.FromMinutes(10));

            Assert.True(result.Messages.Any(x => x.StartsWith("Não foi possível validar a licença")), string.Join(" | ", result.Messages));
            Assert.Equal(932L, Version());

            // No attachment of the program is left: another process opens the database at once.
            var isql = new ProcessStartInfo("isql-fb", "-q -user SYSDBA -password masterkey " + _database.File)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // Output is redirected, and input too, so the query can be fed through stdin.
            using (var process = Process.Start(isql))
            {
                // Closing stdin after the query ends isql's input, so a process that got its
                // connection exits by itself. If it has not exited within 20 seconds it is killed,
                // so the test fails instead of hanging.
                process.StandardInput.Write("SELECT DATABASE_VERSION FROM UPDATE_TABLE;\n");
                process.StandardInput.Close();
                var exited = process.WaitForExit(20000);
                if (!exited) process.Kill();
                Assert.True(exited, "o banco de dados continuou preso pelo programa");
                Assert.Contains("932", process.StandardOutput.ReadToEnd());
            }
        }

        /// <summary>
        /// GetMethod with only a name finds public methods. A missing name returns null and the
        /// Invoke fails, and the method is called with no arguments.
        /// </summary>
        private static void Invoke(object target, string method)
        {
            target.GetType().GetMethod(method).Invoke(target, null);
        }

        private static long Version()
        {
            return Convert.ToInt64(DataObjectRow.ExecuteScalar("SELECT DATABASE_VERSION FROM UPDATE_TABLE"));
        }
    }
}
