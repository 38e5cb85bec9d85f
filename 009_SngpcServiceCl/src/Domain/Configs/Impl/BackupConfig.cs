/*
 * Exposes backup settings (days to keep, time of day, target paths) read from a local settings
 * file, and reloads them whenever that file is written. The settings are loaded lazily on the
 * first property read. A file watcher swaps in a fresh lazy loader on each write and then raises
 * OnChange, so subscribers that reread the properties get the new values.
 */
using System;
using System.IO;
using System.Security.Permissions;
using Caldazo.Psicotropicos.Lib.RegistryData;
using Sngpc.Service.Cl.Domain.Configs.Interfaces;

namespace Sngpc.Service.Cl.Domain.Configs.Impl
{
    [IoC.Attributes.DependencyForSetup(typeof(IBackupConfig))]
    class BackupConfig : IBackupConfig
    {
        private Lazy<LocalSettings> _localSettings = null;
        private FileSystemWatcher _watcher;
        
        public event EventHandler OnChange;

        public BackupConfig()
        {
            // The true flag makes Lazy thread-safe, so concurrent first reads load the settings
            // only once.
            _localSettings = new Lazy<LocalSettings>(LocalSettings.Load, true);
            InitializeWatcher();
        }

        [PermissionSet(SecurityAction.Demand, Name="FullTrust")]
        private void InitializeWatcher()
        {
            this._watcher = LocalSettings.CreateLocalSettingsWatcher();
            // Only writes: on Linux every read of the file (as each refresh does) is an access
            // event, so watching access times would refresh without end.
            this._watcher.NotifyFilter = NotifyFilters.LastWrite;
            this._watcher.Changed += Watcher_OnChanged;
            this._watcher.EnableRaisingEvents = true;
        }

        private void Watcher_OnChanged(object sender, FileSystemEventArgs fileSystemEventArgs)
        {
            // Replacing the Lazy drops the cached values; the file is reloaded on the next
            // property read, not here.
            this._localSettings = new Lazy<LocalSettings>(LocalSettings.Load, true);
            InvokeOnChange();
        }

        private void InvokeOnChange()
        {
            var onChange = OnChange;
            if(onChange != null)
                onChange(this, EventArgs.Empty);
        }

        public int BackupDays
        {
            get { return _localSettings.Value.Backup.Days; }
        }

        public TimeSpan BackupTime
        {
            get
            {
                
                // The stored value is taken as ticks: 36,000,000,000 ticks is one hour.
                return new TimeSpan(_localSettings.Value.Backup.Time); 
            }
        }

        public string[] BackupPaths
        {
            get { return _localSettings.Value.Backup.Paths.ToArray(); }
        }
    }
}
