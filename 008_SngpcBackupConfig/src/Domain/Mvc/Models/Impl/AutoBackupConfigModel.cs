/*
 * Keeps the automatic-backup time, day count and folder list in memory and moves them to and from
 * LocalSettings. Load copies the stored values in. Save writes them back and then asks the running
 * service to reload its configuration. Inserting or removing a folder, Load, and a completed Save
 * each raise OnRefresh so a listener can redraw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.RegistryData;
using Sngpc.Backup.Config.Domain.Mvc.Models.Interfaces;
using Sngpc.Backup.Config.Domain.Services.Interfaces;

namespace Sngpc.Backup.Config.Domain.Mvc.Models.Impl
{
  public class AutoBackupConfigModel : IAutoBackupConfigModel
  {
    private static readonly int DefaultBackupDays = 7;
    private static readonly TimeSpan DefaultBackupTime = TimeSpan.FromHours(10);

    [Inject]
    private ISngpcService _sngpcService;
    
    private List<string> _pathList = new List<string>();

    public AutoBackupConfigModel()
    {
      I.Solve(this);
    }

    public event EventHandler OnRefresh;

    public IEnumerable<string> Paths
    {
      get { return _pathList; }
    }

    public TimeSpan BackupTime { get; set; }

    public int BackupDays { get; set; }

    public void InsertPath(string path)
    {
      _pathList.Add(path);

      OnRefresh?.Invoke(this, EventArgs.Empty);
    }

    public void Load()
    {
      var localSettings = LocalSettings.Load();

      // The stored time is in ticks, so the ten-hour default is 360,000,000,000 ticks.
      BackupTime = TimeSpan.FromTicks(localSettings.Backup.Time);

      BackupDays = localSettings.Backup.Days;

      // A missing stored list becomes an empty one, so Paths does not yield null after Load.
      _pathList = new List<string>((IEnumerable<string>) localSettings.Backup.Paths ?? new string[0]);

      localSettings.Save();

      OnRefresh?.Invoke(this, EventArgs.Empty);
    }

    public void RemovePath(string path)
    {
      _pathList.Remove(path);

      OnRefresh?.Invoke(this, EventArgs.Empty);
    }

    public void Save()
    {
      var localSettings = LocalSettings.Load();

      localSettings.Backup.Time = BackupTime.Ticks;
      localSettings.Backup.Days = BackupDays;
      localSettings.Backup.Paths = new List<string>(_pathList);

      // This is checked after the settings object is filled but before it is written, so an empty
      // folder list throws and nothing is saved.
      if (!localSettings.Backup.Paths.Any())
      {
        throw new InvalidOperationException("É necessário pelo menos uma pasta de backup.");
      }

      localSettings.Save();

      // A failing refresh is only traced; the settings are already saved and OnRefresh still
      // fires.
      try
      {
        _sngpcService.RefreshConfig();
      }
      catch (Exception e)
      {
        Trace.WriteLine(e);
      }

      OnRefresh?.Invoke(this, EventArgs.Empty);
    }
  }
}
