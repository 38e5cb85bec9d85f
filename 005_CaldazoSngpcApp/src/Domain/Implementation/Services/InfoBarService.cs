/*
 * Shows task messages on the main form by queuing the update asynchronously on the UI thread
 * through an injected IUiThreadService.
 */
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;

namespace Caldazo.Sngpc.App.Domain.Implementation.Services
{
    [DependencyForSetup(typeof(IInfoBarService),"caldazo.sngpc.release")]
    public class InfoBarService : IInfoBarService
    {
        [Inject]
        // ReSharper disable once UnassignedField.Local
        private IUiThreadService _ui;

        public InfoBarService()
        {
            // Must run before any ShowTaskMessage call, since _ui is set only by injection.
            I.Solve(this);
        }

        #region Implementation of IInfoBarService

        public void ShowTaskMessage(string message)
        {
            var msg = message;
            _ui.ActionAsync(() =>
            {
                // Checked inside the queued action because the main form may not exist when it
                // runs; the message is then dropped.
                if (FrmMain.MainForm != null)
                {
                    FrmMain.MainForm.ShowTaskMessage(msg);
                }
            });
        }

        #endregion
    }
}
