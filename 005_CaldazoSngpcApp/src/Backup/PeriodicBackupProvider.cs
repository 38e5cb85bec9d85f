/*
 * Keeps a rolling set of zipped backups in a per-user folder, taking one every three hours and one
 * at startup. Before each new backup, once the folder holds 35 or more .ibk files, it reads a
 * timestamp from each name in sorted order. It then picks one file by age and per-day rules and
 * deletes it. After that it zips the given files through the inherited DoBackupProcess. It
 * replaces the base provider's daily, settings-driven behaviour and turns startup restore into a
 * step that only reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Exceptionless;
using System.Text.RegularExpressions;

namespace Caldazo.Sngpc.App.Backup {
    /// <summary>
    /// Reuses the base zip routine but ignores the base Online and BackupDir settings, always
    /// writing into the user folder.
    /// </summary>
    public class PeriodicBackupProvider : SimpleBackupCopyProvider {

        /// <summary>
        /// Pruning starts at this many .ibk files; each call deletes at most one file before adding
        /// one.
        /// </summary>
        public const int MAX_BACKUP_FILES = 35;

        /// <summary>
        /// Indexed by DayOfWeek cast to int, where Sunday is 0, so the order must stay Sunday to
        /// Saturday.
        /// </summary>
        private static readonly string[] DAY_OF_WEEK_TEXTS = { "Domingo", "Segunda", "Terca", "Quarta", "Quinta", "Sexta", "Sabado" };

        public static readonly string PROVIDER_NAME = "PeriodicBackupProvider";
       
        [IoC.Attributes.Inject]
        private IFileSystemService _fileSystemService;

        public PeriodicBackupProvider() {
            IoC.I.Solve(this);
        }

        public override TimeSpan Interval {
            // Three hours here, against one day in the base class.
            get { return TimeSpan.FromHours(3); }
        }

        public override bool DoBackupAtStartup {
            get { return true; }
        }

        /// <summary>
        /// No restorer is launched and any stored restore values are left untouched; startup always
        /// continues.
        /// </summary>
        public override bool InitialRestore() {
            return true;
        }

        public override bool Backup(string[] fileNames) {
            DateTime dt = DateTime.Now;
            string dayOfWeek = DAY_OF_WEEK_TEXTS[(int)dt.DayOfWeek];

            string destPath = _fileSystemService.GetUserDir("UltimosBackups", true).FullName;
            try {
                if (!Directory.Exists(destPath))
                    Directory.CreateDirectory(destPath);

                // Only .ibk files count toward the limit; other files in the folder are ignored.
                string[] backups = Directory.GetFiles(destPath, "*.ibk");
                if (backups.Length >= MAX_BACKUP_FILES) {
                    // Sorting by path puts names carrying a yyyy_MM_dd_HH_mm_ss stamp in
                    // chronological order, so index 0 is the oldest; the dictionary keys below
                    // index into this sorted array.
                    Array.Sort(backups);
                    Dictionary<int, DateTime> res = new Dictionary<int, DateTime>();
                    int inc = 0;
                    foreach (string file in backups) {
                        // Takes six digit groups joined by underscores from anywhere in the path;
                        // a path without such a stamp keeps the default DateTime of year 1.
                        Regex dateRegEx = new Regex(@"(?<ano>[0-9][0-9][0-9][0-9])_(?<mes>[0-9][0-9])_(?<dia>[0-9][0-9])_(?<hora>[0-9][0-9])_(?<minuto>[0-9][0-9])_(?<segundos>[0-9][0-9])");
                        Match m = dateRegEx.Match(file);
                        DateTime date = new DateTime();
                        if (m.Success) {
                            date = new DateTime(
                                Convert.ToInt32(m.Groups["ano"].ToString()),
                                Convert.ToInt32(m.Groups["mes"].ToString()),
                                Convert.ToInt32(m.Groups["dia"].ToString()),
                                Convert.ToInt32(m.Groups["hora"].ToString()),
                                Convert.ToInt32(m.Groups["minuto"].ToString()),
                                Convert.ToInt32(m.Groups["segundos"].ToString())
                                );
                        }
                        res.Add(inc, date);
                        inc++;
                    }

                    // Stays 0 when no rule below fires, so the first sorted file is deleted.
                    int posSelected = 0;
                    DateTime lastDate = DateTime.MinValue;
                    int backupsPerDate = 0;
                    // Walks oldest first and stops at the first file that matches a rule;
                    // backupsPerDate counts consecutive files sharing a date.
                    foreach (KeyValuePair<int, DateTime> item in res) {
                        backupsPerDate++;

                        //backups de pelo menos um mes atrás, serão apagados...
                        if ((DateTime.Now - item.Value).Days > 31) {
                            posSelected = item.Key;
                            break;
                        }

                        // lastDate starts at MinValue, so the first file always resets the counter
                        // to 1.
                        if (lastDate.Date != item.Value.Date) {
                            lastDate = item.Value;
                            backupsPerDate = 1;
                        }

                        //backups antigos, serão apagados...
                        if (item.Value.Date != DateTime.Now.Date &&
                            backupsPerDate > 1) {
                            posSelected = item.Key;
                            break;
                        }

                        //backups do dia, serão apagados excenso os primeiros 2...
                        if (item.Value.Date == DateTime.Now.Date &&
                            backupsPerDate == 5) {
                            posSelected = item.Key - (backupsPerDate - 2);
                            break;
                        }

                    }

                    File.Delete(backups[posSelected]);
                }

                StringBuilder destFileName = new StringBuilder();
                destFileName.Append(destPath);
                destFileName.Append(@"\");
                destFileName.Append(BackupUtil.MountBackupName());

                DoBackupProcess(fileNames, destFileName.ToString());
                return true;
            } catch (Exception ex) {
                String message = "Erro ao tentar efetuar o backup periódico em '" + destPath + "'. A mensagem de sistema é '" + ex.Message + "'";
                // The failure is reported through Exceptionless with the folder and system
                // message, and Backup returns false instead of throwing.
                ex.ToExceptionless().SetMessage(message).Submit();
            }
            return false;
        }

        /// <summary>
        /// Orders paths by file creation time, oldest first, reading both times from disk on every
        /// comparison; Backup sorts by name, not with this comparer.
        /// </summary>
        public class FileDateComparer : IComparer<string> {

            #region IComparer<string> Members

            public int Compare(string x, string y) {
                DateTime xCreationTime = File.GetCreationTime(x);
                DateTime yCreationTime = File.GetCreationTime(y);

                if (xCreationTime > yCreationTime)
                    return 1;
                else
                    if (xCreationTime < yCreationTime)
                        return -1;
                    else
                        return 0;
            }

            #endregion
        }



    }
}
