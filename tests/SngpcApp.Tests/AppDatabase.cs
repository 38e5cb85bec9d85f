using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SngpcApp.Tests
{
    [CollectionDefinition(Name)]
    public class AppCollection : ICollectionFixture<AppDatabase>
    {
        public const string Name = "App";
    }

    /// <summary>
    /// The database folder of every start in this process (the program keeps the first one it
    /// sees). The database in it is made from 005's schema script (step 329) with isql-fb, as
    /// the README says; the embedded engine gets a lock folder of its own.
    /// </summary>
    public class AppDatabase : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "sngpc_app_" + Guid.NewGuid().ToString("N"));

        public AppDatabase()
        {
            Directory.CreateDirectory(Dir);
            var lockDir = Path.Combine(Dir, "lock");
            Directory.CreateDirectory(lockDir);
            Environment.SetEnvironmentVariable("FIREBIRD_LOCK", lockDir);

            var schema = FindSchemaScript();
            if (schema == null)
                return;

            var isql = new ProcessStartInfo("isql-fb", "-q")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            isql.EnvironmentVariables["FIREBIRD_LOCK"] = lockDir;
            using (var process = Process.Start(isql))
            {
                process.StandardInput.Write(System.IO.File.ReadAllText(schema).Replace("'PSICOTROPICOS2.fdb'", "'" + File + "'"));
                process.StandardInput.Close();
                var errors = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0 || !System.IO.File.Exists(File))
                    throw new InvalidOperationException("isql-fb: " + errors);
            }
        }

        public string File
        {
            get { return Path.Combine(Dir, "PSICOTROPICOS2.fdb"); }
        }

        /// <summary>
        /// Runs the action with the database file moved away.
        /// </summary>
        public T WithoutFile<T>(Func<T> action)
        {
            if (!System.IO.File.Exists(File))
                return action();

            var away = File + ".away";
            System.IO.File.Move(File, away);
            try
            {
                return action();
            }
            finally
            {
                System.IO.File.Move(away, File);
            }
        }

        /// <summary>
        /// Stops the notification sender that a main window started (its thread is not a
        /// background one), as Program.Main does at its end.
        /// </summary>
        public void Dispose()
        {
            Caldazo.Psicotropicos.Lib.Notification.NotificationSender.Instance.Dispose();
        }

        private static string FindSchemaScript()
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var script = Path.Combine(dir.FullName, "005_CaldazoSngpcApp", "src", "res", "Database", "PSICOTROPICOS2.sql");
                if (System.IO.File.Exists(script))
                    return script;
            }
            return null;
        }
    }
}
