/*
 * Base for each update step that the updater discovers by reflection and runs in attribute order,
 * asking MustUpdate, then DoUpdate, then NeedsRestart and RestartAsAdmin. The protected helpers
 * run an external program and wait for it, or write a byte buffer to a file. The attribute gives
 * each step its order index and can switch a step off.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;

namespace Caldazo.Sngpc.App.Updates
{
    public abstract class ModuleUpdate
    {
        public abstract bool MustUpdate();
        public abstract bool DoUpdate();
        public abstract bool NeedsRestart();
        public abstract bool RestartAsAdmin();

        protected bool ExecuteApplication(string appName, int? expectedExitCode)
        {
            // A null format becomes an empty argument string in the overload below.
            return ExecuteApplication(appName, expectedExitCode, null);
        }

        protected bool ExecuteApplication(string appName, int? expectedExitCode, string format, params object[] args)
        {
            Process process = Process.Start(new ProcessStartInfo
                                            {
                                                FileName = appName,
                                                Arguments = string.Format(format ?? "", args)
                                            });
            // This blocks the caller until the started program exits.
            process.WaitForExit();

            // A null expected exit code accepts any exit code, so the method then returns true
            // whenever the program starts and exits.
            if (expectedExitCode != null && process.ExitCode != expectedExitCode)
            {
                return false;
            }

            return true;
        }

        protected void FlushToFile(byte[] buffer, string fileName)
        {
            // The old file is deleted first because OpenOrCreate does not truncate, and a longer
            // old file would otherwise keep its trailing bytes.
            if (File.Exists(fileName))
                File.Delete(fileName);

            using (Stream fileStream = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None))
            {
                fileStream.Write(buffer, 0, buffer.Length);
            }
        }
    }

    public class ModuleUpdateAttribute : Attribute
    {
        private readonly int _index;

        public ModuleUpdateAttribute(int index)
        {
            _index = index;
            // Steps are enabled unless the attribute usage sets Enabled = false, which drops them
            // from the updater's set.
            Enabled = true;
        }

        public int Index
        {
            get { return _index; }
        }

        public bool Enabled { get; set; }
    }
}
