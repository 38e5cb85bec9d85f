/*
 * Starts each helper program, remote control or the browser and returns an IAppHandler<bool> whose
 * WaitResult gives the boolean outcome.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
	using ExternalAppsService;

	public interface IExternalAppsService
	{
		#region External Apps

		IAppHandler<bool> StartAdvancedConfigApp();
		IAppHandler<bool> StartBackupRestorerApp(string backupFileName);
		IAppHandler<bool> StartInstallFirebirdServerApp();
		IAppHandler<bool> StartOnBrowser(string url);
		IAppHandler<bool> StartRemoteControl();
		/// <summary>
		/// The only starter with an optional argument; omitting it passes null as procFilename.
		/// </summary>
		IAppHandler<bool> StartRestartApp(bool restartAsAdmin, string procFilename = null);
		IAppHandler<bool> StartSngpcServiceApp(string args);
		IAppHandler<bool> StartSngpcServiceRunnerApp();
		IAppHandler<bool> StartBackupConfigApp();

		#endregion
	}
}
