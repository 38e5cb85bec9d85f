/*
 * Backs up the application's database file by copying it into a temporary staging folder under the
 * user directory and passing the copied paths to registered backup providers. The static
 * constructor resolves the database file and builds the single instance, and that instance's
 * constructor registers the simple copy provider. Registering a provider can run its initial
 * restore; if the restore returns false, the staged copies are written back into the user
 * directory. DoBackup runs each provider when its time of day and interval have passed, or once at
 * startup when the provider asks for it, and keeps the last-run time in the registry. DoBackupNow
 * runs one named provider at once, with parameters parsed from a string. Errors are shown in a
 * message box and then rethrown, except during Dispose, where they are only shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using ControlsLib.Timers;
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;
using Caldazo.Psicotropicos.Lib.Notification;
using Caldazo.Psicotropicos.Lib.RegistryData;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Psicotropicos.Lib.Utils.IoC;
using Caldazo.Sngpc.App.Backup;
using Caldazo.Sngpc.App.Utils;
using Microsoft.Win32;
using IoC;
using IoC.Attributes;

namespace Caldazo.Sngpc.App.IdleProcesses
{
    /// <summary>
    /// The constructor is private, so the only instance is the one the static constructor creates
    /// and Instance returns.
    /// </summary>
    public class BackupIdleProcess : IIdleProcess
    {
        private const int BACKUP_TIMEOUT_IN_MINUTES = 15;

        #region BackupAssociation nested class

        /// <summary>
        /// Holds a provider together with its scheduled time of day and a flag that records whether
        /// this process has already made the startup attempt for it.
        /// </summary>
        private class BackupAssociation
        {
            private readonly IBackupProvider _mobjBackup;
            private TimeSpan _mtsSchedTime = TimeSpan.Zero;

            public BackupAssociation(IBackupProvider backup)
            {
                // Starts false so that the first DoBackup pass can force a run for providers whose
                // DoBackupAtStartup is true.
                BackupOnStartExecuted = false;

                try
                {
                    if (backup == null)
                        throw new ArgumentNullException("backup");
                    _mobjBackup = backup;
                }
                catch (Exception ex)
                {
                    var message = ex.ToString();
                    System.Windows.Forms.MessageBox.Show("Erro de backup: " + message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                    throw;
                }
            }

            public TimeSpan SchedTime
            {
                get { return _mtsSchedTime; }
                set { _mtsSchedTime = value; }
            }

            /// <summary>
            /// DoBackup sets this after any attempt, whether or not provider.Backup succeeded, so a
            /// failed startup backup is not forced again.
            /// </summary>
            public bool BackupOnStartExecuted { get; set; }

            public IBackupProvider Backup
            {
                get { return _mobjBackup; }
            }
        }

        #endregion

        #region BackupTemporaryDir nested class

        /// <summary>
        /// Creates a uniquely named folder at baseDir\.temp\_backup_temp_ followed by a GUID with
        /// its dashes removed. Files are copied in flat by file name. Dispose deletes the folder
        /// together with everything in it.
        /// </summary>
        public class BackupTemporaryDir : IDisposable
        {
            private readonly string _baseDir;
            private readonly DirectoryInfo _tempDirInfo;

            public BackupTemporaryDir(string baseDir)
            {
                try
                {
                    if (baseDir == null) throw new ArgumentNullException("baseDir");

                    _baseDir = baseDir;

                    // The random GUID keeps two staging folders from colliding.
                    // DirectoryInfo.Create also creates the intermediate .temp folder if it does
                    // not exist.
                    string temporaryDir = String.Join(@"\", new[] { _baseDir, ".temp", "_backup_temp_" + Guid.NewGuid().ToString().Replace("-", "") });

                    _tempDirInfo = new DirectoryInfo(temporaryDir);
                    _tempDirInfo.Create();

                    Thread.Sleep(500);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);

                    var message = ex.ToString();
                    System.Windows.Forms.MessageBox.Show("Erro de backup: " + message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                    throw;
                }
            }

            /// <summary>
            /// Trims spaces and backslashes from both ends and then appends one backslash. For
            /// example, "C:\Data\ " becomes "C:\Data\".
            /// </summary>
            public string BaseDir
            {
                get { return _baseDir.Trim(' ', '\\') + @"\"; }
            }

            public string TempDir
            {
                get { return _tempDirInfo.FullName.Trim(' ', '\\') + @"\"; }
            }

            /// <summary>
            /// Returns full paths of the files directly inside the staging folder; subfolders are
            /// not searched.
            /// </summary>
            public String[] FileNames
            {
                get
                {
                    return _tempDirInfo.GetFiles().Select(objCurrentFileInfo => objCurrentFileInfo.FullName).ToArray();
                }
            }

            /// <summary>
            /// First deletes every file in the tree, retrying as needed. It then repeats removal
            /// passes until the target is gone, and each pass removes only directories that have no
            /// subdirectories. For example, a target containing one empty folder "a" takes two
            /// passes: the first removes "a", and the second removes the target itself.
            /// </summary>
            public static void DeleteDirectory(string target_dir)
            {
                DeleteDirectoryFiles(target_dir);
                while (Directory.Exists(target_dir))
                {
                    lock (_lock)
                    {
                        DeleteDirectoryDirs(target_dir);
                    }
                }
            }

            /// <summary>
            /// Returns everything after the last backslash or slash; a path without one is returned whole,
            /// because LastIndexOfAny gives -1.
            /// </summary>
            public static string GetFileNameFromFilePath(string filePath)
            {
                // Paths under Mono are joined with '/'.
                int index = filePath.LastIndexOfAny(new[] { '\\', '/' });
                return filePath.Substring(index + 1);
            }

            public void CopyInto(string originFilename, IProgressView progressView = null)
            {
                CopyInto(originFilename, true, progressView);
            }

            /// <summary>
            /// The copy keeps only the file name, so two source files with the same name land on
            /// the same destination. When overwrite is true the second replaces the first;
            /// otherwise File.Copy throws. A missing source raises InvalidOperationException, which
            /// is shown and rethrown.
            /// </summary>
            public void CopyInto(string originFilename, bool overwrite, IProgressView progressView = null)
            {
                try
                {
                    string filename = GetFileNameFromFilePath(originFilename);

                    if (!File.Exists(originFilename))
                    {
                        throw new InvalidOperationException("Arquivo '" + filename + "' não encontrado.");
                    }
                    string destFilename = Path.Combine(_tempDirInfo.FullName, filename);
                    File.Copy(originFilename, destFilename, overwrite);
                }
                catch (Exception ex)
                {
                    var message = ex.ToString();
                    System.Windows.Forms.MessageBox.Show("Erro de backup: " + message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                    throw;
                }
            }

            /// <summary>
            /// Failures here are shown but not rethrown, so a caller's using block ends normally
            /// and the folder may remain on disk.
            /// </summary>
            public void Dispose()
            {
                try
                {
                    DeleteDirectory(_tempDirInfo.FullName);
                }
                catch (Exception ex)
                {
                    var message = ex.ToString();
                    System.Windows.Forms.MessageBox.Show("Erro de backup: " + message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }

            /// <summary>
            /// The lock is static, so removal passes are serialized across all instances.
            /// </summary>
            private static readonly object _lock = new object();

            /// <summary>
            /// Sleeps 500 ms on every directory it visits, so each pass over a deep tree takes time
            /// in proportion to the number of directories.
            /// </summary>
            private static void DeleteDirectoryDirs(string target_dir)
            {
                Thread.Sleep(500);
                if (Directory.Exists(target_dir))
                {
                    string[] subdirs = Directory.GetDirectories(target_dir);

                    if (subdirs.Length == 0)
                    {
                        Directory.Delete(target_dir, false);
                        return;
                    }

                    foreach (string subdir in subdirs)
                    {
                        DeleteDirectoryDirs(subdir);
                    }
                }
            }

            /// <summary>
            /// Each file's attributes are set to Normal before deletion, so read-only files can be
            /// removed. The method recurses into subfolders after handling the current folder's
            /// files.
            /// </summary>
            private static void DeleteDirectoryFiles(string target_dir)
            {
                string[] files = Directory.GetFiles(target_dir);
                string[] subdirs = Directory.GetDirectories(target_dir);

                foreach (string file in files)
                {
                    Exception lastException = null;

                    // Up to ten attempts are made, 500 ms apart, which is about five seconds per
                    // file. After the tenth failure the last exception is thrown, and the
                    // remaining files are left in place.
                    for (int i = 0; i < 10; i++)
                    {
                        File.SetAttributes(file, FileAttributes.Normal);
                        try
                        {
                            File.Delete(file);
                            lastException = null;
                        }
                        catch (Exception ex)
                        {
                            lastException = ex;
                            Thread.Sleep(500);
                            continue;
                        }

                        break;
                    }

                    if (lastException != null)
                    {
                        throw lastException;
                    }
                }

                foreach (string subdir in subdirs)
                {
                    DeleteDirectoryFiles(subdir);
                }
            }

            /// <summary>
            /// Copies through streams and refuses an existing destination unless overwrite is true.
            /// When a progress view is given, it receives (0, total size, bytes copied so far)
            /// after each chunk.
            /// </summary>
            private void InternalFileCopy(string originFilename, string destFilename, bool overwrite, IProgressView progressView)
            {
                if (!overwrite && File.Exists(destFilename))
                {
                    throw new InvalidOperationException("O arquivo '" + destFilename + "' já existe.");
                }

                using (var originFileStream = new FileStream(originFilename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (var destFileStream = new FileStream(destFilename, FileMode.Create, FileAccess.Write))
                    {
                        var buffer = new byte[0x4000]; // 16 KB
                        long size = originFileStream.Length;
                        long total = 0;
                        int count;

                        // With a 40,000-byte file, the reads return 16384, 16384 and 7232 bytes,
                        // so progress is reported at 16384, 32768 and 40000.
                        while ((count = originFileStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            destFileStream.Write(buffer, 0, count);

                            total += count;
                            if (progressView != null)
                            {
                                progressView.UpdateProgress(0, size, total);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        public static BackupIdleProcess _instance;
        private static readonly string _DATABASE_FILENAME;
        /// <summary>
        /// Matches name=value pairs. A value may be double-quoted, single-quoted, or bare, in which
        /// case it runs up to whitespace or '&gt;'. Each pair must be followed by optional spaces
        /// and then ';' or the end of input. For example, user="a b"; port=21 yields user → a b and
        /// port → 21.
        /// </summary>
        private static readonly Regex _PARAM_REGEX = new Regex(@"(?<name>[A-Za-z0-9]+)[\s]*\=[\s]*(?:""(?<value>[^""]*)""|'(?<value>[^']*)'|(?<value>[^\s\>]+))\s*($|\;)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly FileInfo _databaseFileinfo;

        /// <summary>
        /// A failure here is shown and rethrown. Because it happens in a type initializer, any
        /// later use of the type surfaces it as a TypeInitializationException.
        /// </summary>
        static BackupIdleProcess()
        {
            try
            {
                _databaseFileinfo = new Caldazo.Psicotropicos.Lib.Utils.IoC.DependencyHolder<IFileSystemService>().Dependency.DatabaseFile;

                _DATABASE_FILENAME = _databaseFileinfo.FullName;
                _instance = new BackupIdleProcess();
            }
            catch (Exception ex)
            {
                var message = ex.ToString();
                System.Windows.Forms.MessageBox.Show("Erro de backup: " + message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                throw;
            }
        }

        /// <summary>
        /// Keyed by provider name; DoBackup and AddProvider hold its lock while they use it.
        /// </summary>
        private readonly Dictionary<string, BackupAssociation> _backups = new Dictionary<string, BackupAssociation>();

        private readonly TimeoutChecker _backupTimeoutChecker = new TimeoutChecker(TimeSpan.FromMinutes(BACKUP_TIMEOUT_IN_MINUTES), true);

        private bool _canAbort;

        [InjectAttribute]
        private IFileSystemService _fileSystemService;

        /// <summary>
        /// Solve is called before AddProvider, which reads the injected _fileSystemService.
        /// </summary>
        private BackupIdleProcess()
        {
            IoC.I.Solve(this);

            try
            {
                // In this code, this is the only call to AddProvider, so the simple copy provider
                // is the only entry in _backups.
                AddProvider(
                    SimpleBackupCopyProvider.PROVIDER_NAME,
                    SimpleBackupCopyProvider.Instance.Properties.ScheduleTime,
                    SimpleBackupCopyProvider.Instance
                );
            }
            catch (Exception ex)
            {
                var message = ex.ToString();
                System.Windows.Forms.MessageBox.Show("Erro de backup: " + message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                throw;
            }
        }

        public static BackupIdleProcess Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Opens or creates Backup\CopyBackup under the application's user key, returning null when
        /// the Backup subkey cannot be created. Each provider name gets its own subkey beneath it.
        /// </summary>
        public static RegistryKey BackupKey
        {
            get
            {
                var registryKey = AppRegistry.Instance.UserKey.CreateSubKey("Backup");
                if (registryKey == null)
                {
                    return null;
                }
                return registryKey.CreateSubKey("CopyBackup");
            }
        }

        public bool CanAbort
        {
            get { return true; }
        }

        public String[] BackupNames
        {
            get { return _backups.Keys.ToArray(); }
        }

        /// <summary>
        /// Runs the whole pass under the _backups lock. It copies the database file synchronously
        /// for every provider that is due.
        /// </summary>
        public void DoBackup()
        {
            lock (_backups)
            {
                foreach (var backupName in _backups.Keys)
                {
                    BackupAssociation association = _backups[backupName];
                    IBackupProvider provider = association.Backup;

                    var forceBackup = false;
                    // The forced startup run ignores both the time of day and the interval. It
                    // happens on the first pass only, because BackupOnStartExecuted is set
                    // afterwards.
                    if (!association.BackupOnStartExecuted && provider.DoBackupAtStartup)
                    {
                        forceBackup = true;
                    }

                    DateTime schedTime = DateTime.Now;
                    // Example: schedule 02:00, interval one day, last run recorded as yesterday
                    // 02:00. At 03:00 today the elapsed time is 25 h, so the backup runs; at 01:00
                    // the time of day has not passed 02:00, so it is skipped. A name with no
                    // recorded run reads as DateTime.MinValue, so it runs as soon as the time of
                    // day passes.
                    if ((schedTime.TimeOfDay > association.SchedTime) | forceBackup)
                    {
                        DateTime lastExecution = GetLastExecution(backupName);
                        if ((DateTime.Now - lastExecution) >= provider.Interval | forceBackup)
                        {
                            // The recorded time is today's scheduled slot, not the actual run
                            // time. For example, if a startup run at 01:00 records today 02:00, a
                            // check at 02:30 sees only 0.5 h elapsed and does not run again.
                            schedTime = DateTime.Now.Date.Add(association.SchedTime);
                            using (var backupTemporaryDir =
                                new BackupTemporaryDir(_fileSystemService.GetUserDir(null, true).FullName)
                                )
                            {
                                // INIT BACKUP
                                foreach (String dbFilename in GetBackupFilenames())
                                {
                                    backupTemporaryDir.CopyInto(dbFilename);
                                }

                                string[] filenames = backupTemporaryDir.FileNames;
                                // The last-run mark is written only when the provider reports
                                // success, so a failed backup is retried on the next due check.
                                if (provider.Backup(filenames))
                                {
                                    SetLastExecution(backupName, schedTime);
                                }

                                association.BackupOnStartExecuted = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An unknown name raises InvalidOperationException. Otherwise this stages the database
        /// copy and returns the provider's BackupNow result. It does not update the registry mark
        /// or the startup flag.
        /// </summary>
        public bool DoBackupNow(string providerName, string parms)
        {
            // VALIDAR PROVIDER NAME
            if (!_backups.ContainsKey(providerName))
            {
                throw new InvalidOperationException(string.Format("O provedor '{0}' não está cadastrado no backup.", providerName));
            }

            // BAIXANDO INFORMAÇÕES PARA PASTA LOCAL
            var filePath = _fileSystemService.GetUserDir("", true);
            IProgressView progressView = WaitThread.CurrentProgressView;
            using (var backupTemporaryDir =
                    new BackupTemporaryDir(filePath.FullName)
            )
            {
                foreach (var dbFilename in GetBackupFilenames())
                {
                    backupTemporaryDir.CopyInto(dbFilename, progressView);
                }

                var filenames = backupTemporaryDir.FileNames;

                var provider = _backups[providerName].Backup;
                // Regex.Matches rejects a null input, so parms must not be null; text that matches
                // no pair yields an empty collection.
                var parameters = ExtractParameters(parms);

                return provider.BackupNow(filenames, parameters);
            }

        }

        public void DoProcess()
        {
        }

        /// <summary>
        /// Registering an existing name again replaces its association, which resets
        /// BackupOnStartExecuted. On an exception nothing is registered, and the error is shown and
        /// rethrown.
        /// </summary>
        private void AddProvider(string providerName, TimeSpan schedTime, IBackupProvider backupProvider)
        {
            try
            {
                lock (_backups)
                {
                    var userDir = _fileSystemService.GetUserDir(null, true).FullName;
                    using (var backupTemporaryDir =
                            new BackupTemporaryDir(userDir)
                    )
                    {
                        IProgressView progressView = WaitThread.CurrentProgressView;

                        if (backupProvider.NeedsInitialRestore)
                        {
                            foreach (var dbFilename in GetBackupFilenames())
                            {
                                backupTemporaryDir.CopyInto(dbFilename, progressView);
                            }

                            // The files were staged before InitialRestore ran. When the restore
                            // returns false, those earlier copies replace any same-named files in
                            // the user directory.
                            if (!backupProvider.InitialRestore())
                            {
                                foreach (var destinationPath in backupTemporaryDir.FileNames)
                                {
                                    var fileName = BackupTemporaryDir.GetFileNameFromFilePath(destinationPath);
                                    // userDir does not necessarily end with a backslash here,
                                    // unlike BaseDir, so the two are joined with Path.Combine.
                                    fileName = Path.Combine(userDir, fileName);

                                    if (File.Exists(fileName))
                                    {
                                        File.Delete(fileName);
                                    }

                                    File.Copy(destinationPath, fileName);
                                }
                            }
                        }

                        // The association is created only after the restore step has completed
                        // without throwing.
                        var association = new BackupAssociation(backupProvider) { SchedTime = schedTime };

                        _backups[providerName] = association;
                    }
                }
            }
            catch (Exception ex)
            {
                var message = ex.ToString();
                System.Windows.Forms.MessageBox.Show("Erro de backup: " + message, System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                throw;
            }
        }

        /// <summary>
        /// Names are lowercased, so lookups must use lowercase keys. A repeated name keeps its last
        /// value, because the indexer replaces the previous one.
        /// </summary>
        private NameValueCollection ExtractParameters(string inputParams)
        {
            var returnNVC = new NameValueCollection();

            var res = _PARAM_REGEX.Matches(inputParams);

            foreach (Match item in res)
            {
                var name = item.Groups["name"].Value.ToLower();
                var value = item.Groups["value"].Value;

                returnNVC[name] = value;
            }

            return returnNVC;
        }

        private IEnumerable<string> GetBackupFilenames()
        {
            return new[] { _DATABASE_FILENAME };
        }

        /// <summary>
        /// The value is stored as a tick count, and Convert.ToInt64 turns the stored value back
        /// into a long. A missing value defaults to the ticks of DateTime.MinValue.
        /// </summary>
        private DateTime GetLastExecution(string mark)
        {
            RegistryKey markKey = GetMarkRegistryKey(mark);

            const string keyName = "LastExecution";
            DateTime defaultTime = DateTime.MinValue;

            return new DateTime(Convert.ToInt64(markKey.GetValue(keyName, defaultTime.Ticks)));
        }

        /// <summary>
        /// CreateSubKey opens the subkey or creates it, so even reading a mark creates its registry
        /// key.
        /// </summary>
        private RegistryKey GetMarkRegistryKey(string mark)
        {
            return BackupKey.CreateSubKey(mark);
        }

        private void SetLastExecution(string mark, DateTime time)
        {
            RegistryKey markKey = GetMarkRegistryKey(mark);

            markKey.SetValue("LastExecution", time.Ticks);
        }
    }
}
