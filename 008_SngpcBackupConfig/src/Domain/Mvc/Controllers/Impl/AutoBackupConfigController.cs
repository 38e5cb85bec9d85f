/*
 * Pairs the automatic-backup settings view with its model. The constructor rejects a null view or
 * model with ArgumentNullException before storing either, and calls InitializeEvents only after
 * both fields are set.
 */
using System;
using Sngpc.Backup.Config.Domain.Mvc.Controllers.Interfaces;
using Sngpc.Backup.Config.Domain.Mvc.Models.Interfaces;
using Sngpc.Backup.Config.Domain.Mvc.Views.Interfaces;

namespace Sngpc.Backup.Config.Domain.Mvc.Controllers.Impl
{
  public class AutoBackupConfigController : IAutoBackupConfigController
  {
    private readonly IAutoBackupConfigModel _model;
    private readonly IAutoBackupConfigView _view;

    public AutoBackupConfigController(IAutoBackupConfigView view, IAutoBackupConfigModel model)
    {
      if (view == null)
      {
        throw new ArgumentNullException("view");
      }

      if (model == null)
      {
        throw new ArgumentNullException("model");
      }

      _view = view;
      _model = model;

      // This runs after both fields are assigned, so any handler wired here can rely on them.
      InitializeEvents();
    }

    private void InitializeEvents()
    {
    }
  }
}
