using System;
using System.IO;
using System.Linq;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib.Factories;
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.Domain.Implementations;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.RegistryData;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using IoC;
using Xunit;

namespace PsicoLib.Tests
{
    [CollectionDefinition(Name)]
    public class PsicoCollection : ICollectionFixture<PsicoDatabase>
    {
        public const string Name = "PsicoLib";
    }

    /// <summary>
    /// Starts the library as the program does: its dependencies registered through IoC, the
    /// database folder in local.settings and the database found and named by AllThingsManager. The
    /// database is a new embedded Firebird file built from 005's schema script (step 329); the
    /// columns, trigger drops and procedures of later update steps that the tests use are applied
    /// here. Pooling is turned off, and the engine gets a lock folder of its own: under Mono,
    /// clearing Firebird's connection pool (also done when the test host unloads) can hang the
    /// process.
    /// </summary>
    public class PsicoDatabase : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "psicolib_" + Guid.NewGuid().ToString("N"));
        private readonly string _lockDir = Path.Combine(Path.GetTempPath(), "psicolib_lock_" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Columns that later update steps add and the tests write.
        /// </summary>
        private static readonly string[][] LaterColumns =
        {
            new[] { "PRODUCT", "PRODUCT_ACTIVE", "SMALLINT" },
            new[] { "MANUFACTURE_GROUP", "MATURITY_DATE", "DATE" },
            new[] { "SELL", "PATIENT_ID", "BIGINT" },
            new[] { "REL_SELL_MANUFACTURE_GROUP", "OPERATION_ID", "BIGINT" },
            new[] { "CUSTOMER", "ADDRESS", "VARCHAR(120)" },
            new[] { "PRESCRIPTION", "PATIENT_ID", "BIGINT" },
            new[] { "PRESCRIPTION", "STATE", "VARCHAR(2)" },
            new[] { "TICKET_SALE", "SERIAL_NUMBER", "VARCHAR(30)" }
        };

        public PsicoDatabase()
        {
            I.Cleanup();
            I.SetupDependencies("caldazo.sngpc.release", typeof(DependenciesConfig).Assembly);
            I.Reg<ICurrentConfig>(new TestConfig());

            Directory.CreateDirectory(Dir);
            Directory.CreateDirectory(_lockDir);
            Environment.SetEnvironmentVariable("FIREBIRD_LOCK", _lockDir);
            var settings = LocalSettings.Load();
            settings.DatabaseDir = Dir;
            settings.Save();

            var databaseFile = Path.Combine(Dir, "PSICOTROPICOS2.fdb");
            var connectionString = "User=SYSDBA;Password=masterkey;Dialect=3;ServerType=1;Pooling=false;Database=" + databaseFile +
                                   (Environment.OSVersion.Platform == PlatformID.Unix ? ";ClientLibrary=libfbclient.so.2" : "");
            FbConnection.CreateDatabase(connectionString);
            using (var connection = new FbConnection(connectionString))
            {
                connection.Open();
                RunScript(connection, FindScript("Database", "PSICOTROPICOS2.sql"));
                foreach (var column in LaterColumns.Where(x => !HasColumn(connection, x[0], x[1])))
                    Execute(connection, "ALTER TABLE " + column[0] + " ADD " + column[1] + " " + column[2]);
                // Steps 331-338: the procedures keep the stock, no longer these triggers.
                foreach (var trigger in new[] { "RLMG", "RTMG", "RPMG", "RSMG" })
                {
                    Execute(connection, "DROP TRIGGER TRIG_" + trigger + "_UPDATE_LENGTH");
                    Execute(connection, "DROP TRIGGER TRIG_" + trigger + "_UPDATE_LENGTH_UPDATE");
                }
                // The stock procedures in the versions the program's last update steps give them.
                Execute(connection, File.ReadAllText(FindScript("Sql", "PROC_PURCHASE_MEDICNE_V6.sql")));
                Execute(connection, File.ReadAllText(FindScript("Sql", "PROC_SELL_MEDICINE_V9.sql")));
            }

            // The database as AllThingsManager finds and names it, without its pool.
            AllThingsManager.Instance.TestDatabaseFile();
            FactoryManager.Instance.InstallFactory(new FbConnectionStringBuilder(AllThingsManager.Instance.ConnectionString) { Pooling = false }.ToString());
        }

        public static long Insert(string sql, params object[] values)
        {
            return Convert.ToInt64(DataObjectRow.ExecuteScalar(sql + " RETURNING ID", values));
        }

        /// <summary>
        /// A script of 005's res folder (the schema at step 329, or an update step's script).
        /// </summary>
        private static string FindScript(string folder, string name)
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var script = Path.Combine(dir.FullName, "005_CaldazoSngpcApp", "src", "res", folder, name);
                if (File.Exists(script))
                    return script;
            }
            throw new FileNotFoundException("005_CaldazoSngpcApp/src/res/" + folder + "/" + name);
        }

        private static void RunScript(FbConnection connection, string file)
        {
            // The database is already made (and connected): its CREATE DATABASE is left out.
            var script = new FbScript(File.ReadAllText(file));
            script.Parse();
            var batch = new FbBatchExecution(connection);
            batch.AppendSqlStatements(script);
            batch.Statements.RemoveAll(x => x.StatementType == SqlStatementType.CreateDatabase);
            batch.Execute(true);
        }

        private static bool HasColumn(FbConnection connection, string table, string column)
        {
            using (var command = new FbCommand("SELECT COUNT(*) FROM RDB$RELATION_FIELDS WHERE RDB$RELATION_NAME = @TABLE AND RDB$FIELD_NAME = @COLUMN", connection))
            {
                command.Parameters.AddWithValue("@TABLE", table);
                command.Parameters.AddWithValue("@COLUMN", column);
                return Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        private static void Execute(FbConnection connection, string sql)
        {
            using (var command = new FbCommand(sql, connection))
                command.ExecuteNonQuery();
        }

        public void Dispose()
        {
            try
            {
                Directory.Delete(Dir, true);
                Directory.Delete(_lockDir, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// The program's configuration (005 implements it): a drugstore that is not a user-level
        /// install, so the database is opened embedded.
        /// </summary>
        private class TestConfig : ICurrentConfig
        {
            public string AnvisaEmail { get { return "rt@drogaria.example"; } }
            public string AnvisaPassword { get { return "senha"; } }
            public string Cnpj { get { return "12.345.678/0001-90"; } }
            public string Cpf { get { return "123.456.789-09"; } }
            public bool AsUser { get { return false; } }
            public string DatabasePath { get { return null; } }
            public long CustomerId { get { return 1; } }
            public long LicenseId { get { return 1; } }
            public string EnterpriseName { get { return "DROGARIA TESTE"; } }
        }
    }
}
