/*
 * Event data carrying a HasError flag for a save-changes event.
 */
using System;


namespace Sngpc.Backup.Config.Domain.Mvc.Shared
{
  public class SaveChangesArgs : EventArgs
  {
    public bool HasError { get; set; }
  }
}
