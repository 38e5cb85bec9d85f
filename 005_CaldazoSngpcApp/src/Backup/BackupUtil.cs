/*
 * Builds timestamped ".ibk" backup file names and prunes the startup backup folder.
 * CreateStartupBackupFilename places a generated name under the user directory "UltimosBackups"
 * through the injected file-system service. CleanStartupBackups later trims that same folder so
 * each weekday keeps at most three files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Linq;
using IoC;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using static TalnoZa.Utils.String;

namespace Caldazo.Sngpc.App.Backup
{
    public class BackupUtil
    {
        private const int MaxFilesPerDay = 3;
        private static readonly string[] DayOfWeekTexts = new string[] { "Domingo", "Segunda", "Terca", "Quarta", "Quinta", "Sexta", "Sabado" };
        private const string StartupBackupDir = "UltimosBackups";

        public static void CleanStartupBackups()
        {
            DirectoryInfo pathInfo = new D<IFileSystemService>(false).Ref.GetUserDir(StartupBackupDir, true);
            if (pathInfo.Exists)
            {
                // Files are grouped by the weekday of their last write, so backups from different
                // weeks that fall on the same weekday share one bucket.
                var filesPerDay = pathInfo.GetFiles("*.ibk")
                    .ToLookup(x => x.LastWriteTime.DayOfWeek);

                foreach (var dayFiles in filesPerDay)
                {
                    // The oldest access time comes first in the queue, so dequeuing removes the
                    // oldest files until three remain; with five Monday files, two are deleted.
                    var orderedFiles = new Queue<FileInfo>(dayFiles.OrderBy(x => x.LastAccessTime));
                    while (orderedFiles.Count > MaxFilesPerDay)
                    {
                        FileInfo removeFile = orderedFiles.Dequeue();
                        Trace.WriteLine("Removendo Backup Antigo '" + removeFile.FullName + "'...");
                        removeFile.Delete();
                    }
                }
            }
        }

        public static string CreateStartupBackupFilename()
        {
            var fileystemService = new D<IFileSystemService>(false).Ref;
            string fileRelative = Path.Combine(StartupBackupDir, MountBackupNameHelper(null));

            return fileystemService.GetUserFile(fileRelative, true).FullName;
        }
        public static string MountBackupName()
        {
            return MountBackupNameHelper("");
        }

        public static string MountBackupNameForUpdate()
        {
            return MountBackupNameHelper(string.Empty);
        }

        private static string MountBackupNameHelper(string customText, bool withTime = true)
        {
            DateTime dt = DateTime.Now;
            // DayOfWeek numbers Sunday as 0, matching the array order, so Tuesday (2) maps to
            // "Terca".
            string dayOfWeek = DayOfWeekTexts[(int)dt.DayOfWeek];

            var strList = new List<string>();
            strList.Add("Backup");
            strList.Add(dt.ToString("yyyy_MM_dd"));
            if(withTime)
                strList.Add(dt.ToString("HH_mm_ss"));
            strList.Add(dayOfWeek);
            if (!customText.IsEmpty())
                strList.Add(customText);

            // Result pattern: Backup_yyyy_MM_dd_HH_mm_ss_<weekday>[_<customText>].ibk, with the
            // time part left out when withTime is false.
            return string.Join("_", strList) + ".ibk";
        }
    }
}
