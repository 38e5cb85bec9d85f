/*
 * Zips a set of files into one archive, either into a configured folder on a daily interval or on
 * demand to a path the caller names. It also sets up restores that happen across a restart.
 * Settings come from SimpleBackupCopyProperties, which reads and writes registry values on every
 * access. Restore only checks the chosen zip and records it together with RestoreOnNextExecution.
 * InitialRestore later hands that file to an external restorer app and then clears both values.
 * Backup, BackupNow and the PeriodicBackupProvider subclass all lead into DoBackupProcess, which
 * streams each file into a zip entry while reporting progress across the whole set.
 */
using System;
using System.Linq;
using System.Text;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.Exceptions;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Caldazo.Sngpc.App.Backup {
    /// <summary>
    /// Gerencia backup da base de dados em arquivo, copiando o arquivo para um diretorio de rede.
    /// Esta classe detem a instancia Singleton do objeto.
    /// </summary>
    public class SimpleBackupCopyProvider : IBackupProvider, System.IDisposable {
        /// <summary>
        /// Each property read goes to the registry, so a value changed elsewhere is seen at once.
        /// </summary>
        private readonly SimpleBackupCopyProperties _properties = new SimpleBackupCopyProperties();
        
        public SimpleBackupCopyProvider() {
            IoC.I.Solve(this);
        }

        public static readonly String PROVIDER_NAME = "SimpleBackupCopy";

        private const int _BUFFER_SIZE = 32768;

        /// <summary>
        /// Built once in the static constructor; subclass instances are separate objects and do not
        /// replace it.
        /// </summary>
        private static readonly SimpleBackupCopyProvider _instance;
        
        /// <summary>
        /// Retorna as propriedades correntes de backup online.
        /// </summary>
        public SimpleBackupCopyProperties Properties {
            get { return _properties; }
        }

        /// <summary>
        /// Obtém a instancia global deste objeto
        /// </summary>
        public static SimpleBackupCopyProvider Instance {
            get { return _instance; }
        }

        [IoC.Attributes.Inject]
        private IFileSystemService _fileSystemService;

        /// <summary>
        /// Set only by Restore after a valid archive is recorded, and never reset in this class.
        /// </summary>
        private bool _restartRequired;
        [IoC.Attributes.Inject]
        private IExternalAppsService _externalAppsService;

        static SimpleBackupCopyProvider() {
            try {
                _instance = new SimpleBackupCopyProvider();
            } catch (Exception) {
                throw;
            }
        }

        public bool RequireRestart {
            get {
                return _restartRequired;
            }
        }

        /// <summary>
        /// True while a restore recorded by Restore is still pending in the registry.
        /// </summary>
        public bool NeedsInitialRestore {
            get { return Properties.RestoreOnNextExecution; }
        }

        public virtual TimeSpan Interval {
            get { return TimeSpan.FromDays(1); }
        }

        public virtual bool DoBackupAtStartup {
            get { return false; }
        }

        public virtual bool Backup(string[] fileNames) {

            // Returns false rather than failing when online copy is off, no folder is set, or the
            // folder does not exist.
            if (!Properties.Online)
                return false;

            string destPath = Properties.BackupDir;

            if (destPath == null)
                return false;

            if (!Directory.Exists(destPath))
                return false;

            try {
                StringBuilder destFileName = new StringBuilder();
                destFileName.Append(destPath);
                destFileName.Append(@"\");
                destFileName.Append(BackupUtil.MountBackupName());

                DoBackupProcess(fileNames, destFileName.ToString());

                return true;

            } catch (Exception ex) {
                // Any zip failure ends up here, so callers of Backup only ever see false.
                StringBuilder sb = new StringBuilder();
                sb.Append("Erro ao tentar efetuar o backup em '");
                sb.Append(destPath);
                sb.Append("'. A mensagem de sistema é '");
                sb.Append(ex.Message);
                sb.Append("'.");

                ex.ToString();
            }

            return false;
        }

        public bool BackupNow(string[] fileNames, NameValueCollection parms) {
            // The destination is used as given, and an existing file there is overwritten; unlike
            // Backup, zip errors reach the caller.
            string destName = parms["filename"];
            if (destName == null)
                throw new InvalidOperationException("o parâmetro 'filename' não foi encontrado.");
            DoBackupProcess(fileNames, destName);
            return true;
        }

        //obs.: esse método não é task....
        public virtual bool InitialRestore() {
            // If the flag is set but the file is gone, nothing runs and both registry values stay
            // set.
            if (Properties.RestoreOnNextExecution) {
                string fileToRestore = Properties.FileToRestore;
                if (File.Exists(fileToRestore)) {
                    try {
                        // Blocks until the restorer reports back; a false result returns false,
                        // but the finally block still clears the pending restore first.
                        if (!_externalAppsService.StartBackupRestorerApp(fileToRestore).WaitResult())
                            return false;
                    } catch (ApplicationNotFoundException ex) {

                        // Errors are shown to the user and swallowed, so startup goes on and the
                        // method returns true.
                        System.Windows.Forms.MessageBox.Show(ex.Message, Application.ProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                    } catch (System.ComponentModel.Win32Exception ex) {

                        string msg = ex.Message;
                        if (ex.ErrorCode == 0x80004005)
                            msg = "Operação cancelada pelo usuário.";

                        MessageBox.Show(msg, Application.ProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                    } catch (Exception ex) {
                        MessageBox.Show(ex.Message, Application.ProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    } finally {
                        // Runs for every outcome, the early return included, so a failed restore
                        // is not attempted again.
                        Properties.FileToRestore = string.Empty;
                        Properties.RestoreOnNextExecution = false;
                    }
                }
            }

            return true;
        }

        public void DoUserRestore() {
        }

        public bool Restore(string fileName) {
            if (File.Exists(fileName)) {

                using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read)) {

                    ZipFile zf = new ZipFile(fs);

                    // TestArchive(true) reads each entry's data, so a corrupt zip is rejected
                    // before any restore is scheduled.
                    if (zf.TestArchive(true)) {
                        Properties.FileToRestore = fileName;
                        Properties.RestoreOnNextExecution = true;
                        // Exposed through RequireRestart: the restore itself happens only in a
                        // later InitialRestore.
                        _restartRequired = true;
                        return true;
                    }
                }
            }

            // A missing file or a failed test leaves the registry unchanged.
            return false;
        }

        #region IDisposable Members

        public void Dispose() {
        }

        #endregion

        public void DoBackupProcess(string[] fileNames, string fileName ) {
            // Total bytes of all inputs, used as the progress maximum; a missing input throws
            // here, before the archive is created.
            long fileNamesSize = fileNames.Select(x => new FileInfo(x).Length).Sum();
            long progressValue = 0;
            // May be null, in which case progress updates are skipped.
            Psicotropicos.Lib.Domain.Interfaces.Views.Shared.IProgressView backupProgressView = Sngpc.App.Utils.WaitThread.CurrentProgressView;               

            // FileMode.Create overwrites an existing archive at the same path.
            using (FileStream zipToOpen = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite)) {
                using (ZipOutputStream zos = new ZipOutputStream(zipToOpen)) {
                    try {
                        foreach (String fileNameToAdd in fileNames) {
                            
                            String shortName = GetFileNameFromFilePath(fileNameToAdd);
                            using (Stream sr = new FileStream(fileNameToAdd, FileMode.Open, FileAccess.Read)) {

                                // Entries use only the file name, so inputs from different folders
                                // are stored flat at the archive root.
                                ZipEntry entry = new ZipEntry(shortName);

                                zos.PutNextEntry(entry);

                                // Copies in 32 KB blocks; progressValue runs across all files, so
                                // progress climbs from 0 to fileNamesSize over the whole set
                                // rather than per file.
                                byte[] buffer = new byte[_BUFFER_SIZE];
                                int nBytesRead = 0;
                                while ((nBytesRead = sr.Read(buffer, 0, _BUFFER_SIZE)) > 0) {
                                    zos.Write(buffer, 0, nBytesRead);
                                    progressValue += nBytesRead;
                                    if(backupProgressView != null)
                                        backupProgressView.UpdateProgress(decimal.Zero, fileNamesSize, progressValue);
                                }

                            }
                        }
                    } catch (Exception err) {
                        throw err;
                    } finally {
                        // Finish writes the zip's central directory; because it sits in finally,
                        // the archive is closed even when a copy fails, and the partly written
                        // file stays on disk.
                        zos.Finish();
                        zos.Close();
                    }
                }
            }
        }

        private string GetFileNameFromFilePath(string filePath) {
            //seleciona o nome do arquivo a partir do endereço...
            int selStart = filePath.LastIndexOfAny(new[] { '\\', '/' });
            // LastIndexOfAny gives -1 when there is no separator, so +1 starts at 0 and keeps the
            // whole string; "C:\data\db.dat" gives "db.dat".
            return filePath.Substring(selStart + 1);
        }

    }
}
