using System;
using Microsoft.Win32;
using Caldazo.Sngpc.App.IdleProcesses;

namespace Caldazo.Sngpc.App.Backup {
    /// <summary>
    /// Expõe as propriedades de backup online.
    /// Esta implementação grava e lê os sistema operacional.
    /// </summary>
    public class SimpleBackupCopyProperties {
        /// <summary>
        /// Obtém o objeto de registro de backup.
        /// </summary>
        private RegistryKey SimpleBackupKey {
            get{
                // CreateSubKey creates the key if absent and returns a new handle on each property
                // access; handles are not disposed here.
                return BackupIdleProcess.BackupKey.CreateSubKey("SimpleBackupCopy");
            }
        }

        /// <summary>
        /// Obtém ou define a hora de agendamento de execução do processo.
        /// </summary>
        public TimeSpan ScheduleTime {
            // Stored as a tick count in a string; the default is 17:00. A non-numeric value makes
            // Convert.ToInt64 throw.
            get { return new TimeSpan(Convert.ToInt64(SimpleBackupKey.GetValue(SCHEDULE_TIME_KEY, TimeSpan.FromHours(17).Ticks.ToString()))); }
            set { SimpleBackupKey.SetValue(SCHEDULE_TIME_KEY, value.Ticks.ToString()); }
        }

        /// <summary>
        /// Determina o diretorio aonde será armazenado uma copia dos arquivos.
        /// </summary>
        public string BackupDir {
            get { return (SimpleBackupKey.GetValue(BACKUP_DIR_KEY) as string); }
            set { SimpleBackupKey.SetValue(BACKUP_DIR_KEY, value); }
        }

        /// <summary>
        /// Obtém ou define flag que retorna se o processo de gravação da copia online esta habilitado.
        /// </summary>
        public bool Online {
            // Booleans are stored as "True"/"False" strings and default to false when the value is
            // absent.
            get { return Convert.ToBoolean(SimpleBackupKey.GetValue(ONLINE_KEY, false.ToString())); }
            set { SimpleBackupKey.SetValue(ONLINE_KEY, value.ToString()); }
        }

        public string FileToRestore {
            // Returns null when the value is absent or not stored as a string.
            get { return (SimpleBackupKey.GetValue(FILE_TO_RESTORE_KEY) as string); }
            set { SimpleBackupKey.SetValue(FILE_TO_RESTORE_KEY, value); }
        }

        public bool RestoreOnNextExecution {
            get { return Convert.ToBoolean(SimpleBackupKey.GetValue(RESTORE_ON_NEXT_EXECUTION_KEY, false.ToString())); }
            set { SimpleBackupKey.SetValue(RESTORE_ON_NEXT_EXECUTION_KEY, value.ToString()); }
        }

        private const string BACKUP_DIR_KEY = "BackupDirectory";
        private const string ONLINE_KEY = "Online";
        private const string SCHEDULE_TIME_KEY = "ScheduleTime";
        private const string FILE_TO_RESTORE_KEY = "FileToRestore";
        private const string RESTORE_ON_NEXT_EXECUTION_KEY = "RestoreOnNextExecution";
    }
}
