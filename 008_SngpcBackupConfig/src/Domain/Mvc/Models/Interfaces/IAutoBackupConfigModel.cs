/*
 * Contract for the automatic-backup settings model: the folder list, time and day count, loading
 * and saving, and an OnRefresh event raised when its state changes.
 */
using System;
using System.Collections.Generic;

namespace Sngpc.Backup.Config.Domain.Mvc.Models.Interfaces
{
  public interface IAutoBackupConfigModel
  {
    IEnumerable<string> Paths { get; }
    TimeSpan BackupTime { get; set; }
    int BackupDays { get; set; }
    
    void Save();
    void Load();
    void InsertPath(string path);
    void RemovePath(string path);

    event EventHandler OnRefresh;
  }
}
