/*
 * Runs one backup pass. For each configured target folder it checks whether today's backup file
 * and its MD5 file are already there and match; if not, it copies them in and then trims old
 * backups. The source pair is built on demand in a temporary directory the first time a target
 * needs it, and later targets reuse it. File names carry the local date of the pass, so a target
 * counts as up to date only when it already holds today's backup with a matching hash.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using IoC;
using IoC.Attributes;
using Caldazo.Sngpc.App.Backup;
using Caldazo.Sngpc.App.IdleProcesses;
using Caldazo.Psicotropicos.Lib;
using System.Diagnostics;
using System.Globalization;
using Sngpc.Service.Cl.Domain.Services.Interfaces;
using Sngpc.Service.Cl.Domain.Configs.Interfaces;

namespace Sngpc.Service.Cl.Domain.Services.Impl
{
    [IoC.Attributes.DependencyForSetup(typeof(IBackupService))]
    class BackupService : IBackupService
    {
        public void ExecBackup()
        {
            // A new helper for each call, so the date stamp and the temporary directory belong to
            // this run alone.
            var helper = new BackupHelper();
            helper.Backup();
        }

        private class BackupHelper
        {
            [Inject]
            private IBackupConfig _backupConfig;
            private BackupIdleProcess.BackupTemporaryDir _temporaryDir;

            private readonly string _baseFilename = string.Empty;

            public BackupHelper()
            {
                IoC.I.Solve(this);

                var now = DateTime.Now;
                // The name is fixed once per run, so a run that crosses midnight still uses one
                // stamp. The letters b, k and p are not date specifiers and stay literal; ddd is
                // the current culture's day-name abbreviation.
                _baseFilename = string.Format("{0:_bkp_ddd_dd_MM_yyyy}", now);
            }

            private string SourceBackupFilename
            {
                get
                {
                    // The source pair is built only if this file is not yet in the temporary
                    // directory. This and SourceMd5File rely on _temporaryDir, so they work only
                    // inside Backup's using block.
                    var result = this.MountPath(_temporaryDir.TempDir, BackupFilename);
                    if(!File.Exists(result))
                    {
                        BuildBackupSource();
                    }
                    return result;
                }
            }

            private string SourceMd5File
            {
                get
                {
                    var result = this.MountPath(_temporaryDir.TempDir, Md5Filename);
                    if (!File.Exists(result))
                    {
                        BuildBackupSource();
                    }
                    return result;
                }
            }

            private string[] BackupTargets
            {
                get { return _backupConfig.BackupPaths; }
            }

            private string Md5Filename
            {
                get
                {
                    return _baseFilename + ".md5";
                }
            }

            private string BackupFilename
            {
                get
                {
                    return _baseFilename + ".ibk";
                }
            }

            public void Backup()
            {
                Trace.WriteLine("Iniciando Processo de Backup...");
                Trace.WriteLine("Verificando Backup...");

                // Each target is checked and filled on its own, but an exception from any target
                // ends the pass for all the targets after it.
                using (_temporaryDir = new BackupIdleProcess.BackupTemporaryDir(AppDomain.CurrentDomain.BaseDirectory))
                {
                    foreach (var backupTargetPath in BackupTargets)
                    {
                        if(!TargetHasNewBackup(backupTargetPath))
                        {
                            CopyBackupToTarget(backupTargetPath);
                        }
                    }
                }
            }

            private static string NormalizeMd5(string md5)
            {
                // Strips all whitespace and lowercases, so a stored hash with a trailing newline
                // still compares equal.
                return Regex.Replace(md5, @"\s", "").ToLower();
            }

            private void BuildBackupSource()
            {
                var backupFilename = MountPath(_temporaryDir.TempDir, BackupFilename);
                // The provider writes the backup to the given filename, and the MD5 is computed
                // from that file afterwards, so this order is required.
                BackupIdleProcess.Instance
                    .DoBackupNow(SimpleBackupCopyProvider.PROVIDER_NAME, "filename='" + backupFilename + "'");

                var md5Filename  = MountPath(_temporaryDir.TempDir, Md5Filename);
                var md5Value = CalcMd5FromFile(backupFilename);
                File.WriteAllText(md5Filename, md5Value);
            }

            private string CalcMd5FromFile(string filename)
            {
                using (var md5 = MD5.Create())
                {
                    using (var stream = File.OpenRead(filename))
                    {
                        return Convert.ToBase64String(md5.ComputeHash(stream));
                    }
                }
            }

            private void CopyBackupToTarget(string targetPath)
            {
                // The MD5 is copied before the backup. Reading SourceMd5File first builds both
                // source files if they are missing, and both copies overwrite existing files.
                Directory.CreateDirectory(targetPath);
                Trace.WriteLine("Criando Backup '" + targetPath +"\\"+ BackupFilename +"'...");

                //copia md5
                File.Copy(SourceMd5File, MountPath(targetPath, Md5Filename), true);
                //copia arquivo de backup
                File.Copy(SourceBackupFilename, MountPath(targetPath, BackupFilename), true);

                // Trimming runs after the copy, so today's file counts among the kept backups.
                RemoveOldBackups(targetPath);
            }

            private bool HasBackupFile(string targetPath)
            {
                return File.Exists(MountPath(targetPath, BackupFilename));
            }

            private bool HasMd5File(string targetPath)
            {
                return File.Exists(MountPath(targetPath, Md5Filename));
            }

            private bool IsMd5Valid(string targetPath)
            {
                var md5Value = CalcMd5FromFile(MountPath(targetPath, BackupFilename));
                var storedMd5Value = File.ReadAllText(MountPath(targetPath, Md5Filename));

                md5Value = NormalizeMd5(md5Value);
                storedMd5Value = NormalizeMd5(storedMd5Value);
                return md5Value == storedMd5Value;
            }

            /// <summary>
            /// Joins with a backslash on every platform, e.g. ("C:\bk", "x.ibk") gives
            /// "C:\bk\x.ibk".
            /// </summary>
            private string MountPath(params string[] parts)
            {
                return string.Join("\\", parts);
            }

            private DateTime ParseDate(string fileInfoName)
            {
                // Turns _bkp_ddd_dd_MM_yyyy.ibk into dd_MM_yyyy. The Replace calls strip the
                // prefix and the extension, then Remove(0, 4) drops the first four characters,
                // which are the day name and its underscore when the day name has three letters. A
                // name that does not fit this pattern makes ParseExact throw.
                fileInfoName = fileInfoName
                    .Replace("_bkp_", "")
                    .Replace(".ibk", "")
                    .Remove(0, 4);

                return
                    DateTime.ParseExact(fileInfoName, "dd_MM_yyyy", CultureInfo.InvariantCulture);
            }

            private void RemoveOldBackups(string targetPath)
            {
                var targetDir = new DirectoryInfo(targetPath);
                // Sorted oldest first by the date in the name; if any .ibk file fails ParseDate,
                // this throws and no backups are removed.
                var filesInfos = targetDir.GetFiles("*.ibk")
                    .Select(fileInfo => new {Info = fileInfo, Data = ParseDate(fileInfo.Name)})
                    .OrderBy(item => item.Data)
                    .ToList();

                // Keeps the newest BackupDays files: with 7 allowed and 9 present, the two oldest
                // go. With 0 or less, every backup goes, today's included.
                while(filesInfos.Count > _backupConfig.BackupDays)
                {
                    var fileInfo = filesInfos.First().Info;
                    fileInfo.Delete();
                    Trace.WriteLine("Removendo Backup Antigo '" + fileInfo.FullName + "'...");
                    // The matching .md5 is found by swapping the extension; File.Delete does not
                    // fail when that file is absent.
                    File.Delete(Path.ChangeExtension(fileInfo.FullName, ".md5"));
                    filesInfos.RemoveAt(0);
                }
            }

            private bool TargetHasNewBackup(string targetPath)
            {
                // A missing file or a hash mismatch means today's pair must be copied again.
                if (!HasBackupFile(targetPath))
                {
                    return false;
                }
                
                if (!HasMd5File(targetPath))
                {
                    return false;
                }
                
                if (!IsMd5Valid(targetPath))
                {
                    return false;
                }
                
                return true;
            }
        }
    }
}
