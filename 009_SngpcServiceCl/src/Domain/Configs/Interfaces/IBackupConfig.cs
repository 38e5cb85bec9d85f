/*
 * Backup settings contract; OnChange signals that the values may have changed and should be
 * reread.
 */
using System;

namespace Sngpc.Service.Cl.Domain.Configs.Interfaces
{
    interface IBackupConfig
    {
        int BackupDays { get; }
        TimeSpan BackupTime { get; }
        string[] BackupPaths { get; }

        event EventHandler OnChange;
    }
}
