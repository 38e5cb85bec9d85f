/*
 * Only when the local settings have AsUser set, it connects to localhost port 3050, the Firebird
 * server default. A successful connection means a server is already running. Otherwise it runs the
 * installer through the external apps service and waits for the result. On failure it turns
 * FactoryManager.ExpandedEnabled back on and asks for an elevated restart when the process is not
 * admin.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.RegistryData;
using Caldazo.Sngpc.App.Vista;
using Bridevan.Biblioteca.DatabaseLib.Factories;

namespace Caldazo.Sngpc.App.Updates.Updates
{
    [ModuleUpdate(2)]
    public class FirebirdServerUpdate : ModuleUpdate
    {
        private readonly IExternalAppsService _externalAppsService = new ExternalAppsService();
        private bool _needsRestart;
        private bool _restartAsAdmin;

        public override bool MustUpdate()
        {
            LocalSettings settings = LocalSettings.Load();

            if (!settings.AsUser)
                return false;

            if (!IsServerInstalled())
                return true;

            // When a server answers, MustUpdate turns ExpandedEnabled off as a side effect and
            // skips the install.
            FactoryManager.ExpandedEnabled = false;
            return false;
        }

        public override bool DoUpdate()
        {
            bool success = false;

            try
            {
                // WaitResult blocks until the installer reports success or failure.
                success = _externalAppsService.StartInstallFirebirdServerApp().WaitResult();
                if (!success)
                {
                    FactoryManager.ExpandedEnabled = true;

                    if (!SystemProperties.Instance.IsAdmin)
                    {
                        // Both flags are set together, so the updater stops and restarts elevated.
                        _needsRestart = _restartAsAdmin = true;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception is only shown to the user; success stays false and neither restart
                // flag is set.
                MessageBox.Show(e.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return success;
        }

        public override bool RestartAsAdmin()
        {
            return _restartAsAdmin;
        }

        public override bool NeedsRestart()
        {
            return _needsRestart;
        }

        private bool IsServerInstalled()
        {
            try
            {
                // Any connection failure, such as a refused connection, is logged to the console
                // and counts as no server installed.
                TcpClient client = new TcpClient();
                try
                {
                    client.Connect("localhost", 3050);
                    return true;
                }
                finally
                {
                    client.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return false;
        }
    }
}
