/*
 * Machine-local settings kept as an XML file located through IFileSystemService. Load and Save
 * serialize the whole object with the pre-generated LocalSettingsSerializer, both inside a named
 * mutex, so separate processes do not read and write the file at the same time.
 * CreateLocalSettingsWatcher lets callers react when the file changes.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Utils.IoC;
using Microsoft.Xml.Serialization.GeneratedAssembly;
using SystemIo = System.IO;

namespace Caldazo.Psicotropicos.Lib.RegistryData
{
    /// <summary>
    /// The root element is named after the file, "local.settings".
    /// </summary>
    [XmlRoot(LocalSettings.LocalSettingsFilename, IsNullable = false), Serializable]
    public class LocalSettings
    {
        private const string LocalSettingsFilename = "local.settings";
        private static readonly object SyncRoot = new object();

        private LocalSettings()
        {
            // These defaults also apply when the file is missing or unreadable, because Load then
            // returns a fresh instance.
            AsUser = false;
        }

        public bool AsUser { get; set; }

        public string DatabaseDir { get; set; }

        public BackupSettings Backup { get; set; } = new BackupSettings();

        public static SystemIo.FileSystemWatcher CreateLocalSettingsWatcher()
        {
            var fileSystemWatcher = new SystemIo.FileSystemWatcher();
            var fileSystemService = new DependencyHolder<IFileSystemService>();

            var fileInfo = fileSystemService.Dependency.GetAppFile(LocalSettingsFilename, true);

            fileSystemWatcher.Path = fileInfo.DirectoryName;
            fileSystemWatcher.Filter = fileInfo.Name;
            // The watcher is returned unstarted: the caller attaches handlers and sets
            // EnableRaisingEvents. A Save by this process also counts as a write.
            fileSystemWatcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.LastAccess;

            return fileSystemWatcher;
        }

        public static LocalSettings Load()
        {
            using (new InterProcessCriticalSection())
            {
                var serializer = new LocalSettingsSerializer();
                var fileSystemService = new DependencyHolder<IFileSystemService>();

                var fileInfo = fileSystemService.Dependency.GetAppFile(LocalSettingsFilename, true);

                // A missing file yields defaults, and the file is not created.
                if (!fileInfo.Exists) return new LocalSettings();

                try
                {
                    using (var fs = new SystemIo.FileStream(fileInfo.FullName, SystemIo.FileMode.Open, SystemIo.FileAccess.Read, SystemIo.FileShare.Read))
                    using (TextReader tw = new SystemIo.StreamReader(fs, Encoding.UTF8))
                    {
                        try
                        {
                            // The catch below swallows any read or parse failure and defaults are
                            // returned, so a corrupt file is replaced on the next Save.
                            return (LocalSettings)serializer.Deserialize(tw);
                        }
                        finally
                        {
                            fs.Close();
                            fs.Dispose();
                        }
                    }
                }
                catch (Exception)
                {
                    // Ignore
                }

                return new LocalSettings();
            }
        }

        public void Save()
        {
            using (new InterProcessCriticalSection())
            {
                var serializer = new LocalSettingsSerializer();
                var fileSystemService = new DependencyHolder<IFileSystemService>();

                // FileInfo.Create overwrites any existing file, so the whole document is rewritten
                // each time.
                using (var fs = fileSystemService.Dependency.GetAppFile(LocalSettingsFilename, true).Create())
                using (TextWriter tw = new SystemIo.StreamWriter(fs, Encoding.UTF8))
                {
                    serializer.Serialize(tw, this);
                }
            }
        }

        public class BackupSettings
        {
            /// <summary>
            /// Ten hours as ticks: 10 × 3600 s × 10,000,000 ticks per second = 360,000,000,000.
            /// </summary>
            private static readonly long DefaultTime = TimeSpan.FromHours(10).Ticks;
            private static readonly int DefaultDays = 7;

            /// <summary>
            /// Serialized as one Path element per entry with no wrapper element; the list starts
            /// out null.
            /// </summary>
            [XmlElement("Path")]
            public System.Collections.Generic.List<string> Paths { get; set; }

            [XmlElement("Time")]
            public long Time { get; set; } = BackupSettings.DefaultTime;

            [XmlElement("Days")]
            public int Days { get; set; } = BackupSettings.DefaultDays;
        }

        private class InterProcessCriticalSection : IDisposable
        {
            private const string CriticalSectionName = "__local_settings_csection__";

            private readonly bool _errorAcquiring;
            private readonly Mutex _mutex;

            public InterProcessCriticalSection()
            {
                bool isNew;

                // Without a Global\ prefix the name lives in the session namespace, so processes
                // in the same session share the lock.
                _mutex = new Mutex(initiallyOwned: false, name: CriticalSectionName, createdNew: out isNew);
                try
                {
                    // Blocks with no timeout until any other holder releases the mutex.
                    _mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // An abandoned mutex is still owned by this thread after the exception.
                    // Because this flag stays clear, Dispose releases it as usual.
                    _errorAcquiring = false;
                }
            }

            public void Dispose()
            {
                if (!_errorAcquiring)
                {
                    _mutex.ReleaseMutex();
                }

                // ReleaseMutex must run on the thread that acquired the mutex, so a section has to
                // be disposed on the thread that created it.
                _mutex.Dispose();
            }
        }
    }
}
