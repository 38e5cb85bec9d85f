/*
 * Event data carrying the default backup's filename in and a Close flag back to the raiser.
 */
using System;


namespace Sngpc.Backup.Config.Ui.Dialogs
{
  public class RestoreEventArgs : EventArgs
  {
    public bool Close { get; set; }
    public string DefaultFilename { get; }

    public RestoreEventArgs(string defaultFilename)
    {
      DefaultFilename = defaultFilename;
    }
  }
}
