namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.Exceptions;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.ExternalAppsService;
    using IoC.Attributes;

    /// <summary>
    /// Starts the helper programs that sit beside the main program (backup window, backup
    /// service, restart of the program itself) and the browser.
    /// </summary>
    [DependencyForSetup(typeof(IExternalAppsService), "caldazo.sngpc.release")]
    public class ExternalAppsService : IExternalAppsService
    {
        private const string _BACKUP_CONFIG_APP = "Sngpc.Backup.Config.exe";
        private const string _BACKUP_RESTORER_APP = "Sngpc.Backup.Restorer.exe";
        private const string _SNGPC_SERVICE_APP = "Sngpc.Service.Cl.exe";
        private const string _ADVANCED_CONFIG_APP = "Caldazo.Sngpc.AdvancedConfig.exe";
        private const string _INSTALL_FIREBIRD_APP = "InstallFirebirdServer.exe";
        private const string _REMOTE_CONTROL_APP = "RemoteControl.exe";

        public IAppHandler<bool> StartAdvancedConfigApp()
        {
            return StartApp(_ADVANCED_CONFIG_APP, null, false, true);
        }

        public IAppHandler<bool> StartBackupRestorerApp(string backupFileName)
        {
            return StartApp(_BACKUP_RESTORER_APP, Quote(backupFileName), false, true);
        }

        public IAppHandler<bool> StartInstallFirebirdServerApp()
        {
            return StartApp(_INSTALL_FIREBIRD_APP, null, true, true);
        }

        public IAppHandler<bool> StartOnBrowser(string url)
        {
            return Start(new ProcessStartInfo(url) { UseShellExecute = true }, false);
        }

        public IAppHandler<bool> StartRemoteControl()
        {
            return StartApp(_REMOTE_CONTROL_APP, null, false, false);
        }

        /// <summary>
        /// Starts a new copy of the program (or of procFilename); the caller then ends this one.
        /// </summary>
        public IAppHandler<bool> StartRestartApp(bool restartAsAdmin, string procFilename = null)
        {
            var fileName = procFilename ?? Process.GetCurrentProcess().MainModule.FileName;
            if (IsMonoHost(fileName))
            {
                var args = Environment.GetCommandLineArgs();
                fileName = args[0];
            }

            return StartApp(fileName, null, restartAsAdmin, false);
        }

        public IAppHandler<bool> StartSngpcServiceApp(string args)
        {
            return StartApp(_SNGPC_SERVICE_APP, args, false, true);
        }

        /// <summary>
        /// The service keeps running after it starts: the result is whether it is up.
        /// </summary>
        public IAppHandler<bool> StartSngpcServiceRunnerApp()
        {
            return StartApp(_SNGPC_SERVICE_APP, "-is", false, false);
        }

        public IAppHandler<bool> StartBackupConfigApp()
        {
            return StartApp(_BACKUP_CONFIG_APP, null, false, false);
        }

        private static IAppHandler<bool> StartApp(string fileName, string args, bool asAdmin, bool waitForExit)
        {
            var path = Path.IsPathRooted(fileName) ? fileName : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            if (!File.Exists(path))
            {
                throw new ApplicationNotFoundException(path);
            }

            var startInfo = new ProcessStartInfo(path, args ?? string.Empty)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = asAdmin
            };

            if (asAdmin && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                startInfo.Verb = "runas";
            }

            return Start(startInfo, waitForExit);
        }

        /// <summary>
        /// A Win32Exception (e.g. the elevation refused by the user) goes on to the caller.
        /// </summary>
        private static IAppHandler<bool> Start(ProcessStartInfo startInfo, bool waitForExit)
        {
            var process = Process.Start(startInfo);
            return new AppHandler(process, waitForExit);
        }

        private static bool IsMonoHost(string fileName)
        {
            var name = Path.GetFileNameWithoutExtension(fileName) ?? string.Empty;
            return name.StartsWith("mono", StringComparison.OrdinalIgnoreCase);
        }

        private static string Quote(string value)
        {
            return value == null ? null : "\"" + value + "\"";
        }

        /// <summary>
        /// Waiting handlers answer whether the program ended with exit code 0; the others whether
        /// it started and is still running (or ended well).
        /// </summary>
        private class AppHandler : IAppHandler<bool>
        {
            private readonly Process _process;
            private readonly bool _waitForExit;

            public AppHandler(Process process, bool waitForExit)
            {
                _process = process;
                _waitForExit = waitForExit;
            }

            public bool WaitResult()
            {
                // Shell-opened documents (a browser link) may start without a process of their own.
                if (_process == null)
                {
                    return true;
                }

                if (_waitForExit)
                {
                    _process.WaitForExit();
                    return _process.ExitCode == 0;
                }

                return !_process.WaitForExit(2000) || _process.ExitCode == 0;
            }
        }
    }
}
