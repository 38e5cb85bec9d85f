/*
 * Shows the results of a pending import in a modal confirmation dialog owned by the main window,
 * with the window work routed through _ui; the dialog's result is not returned to the caller.
 */
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services.SngpcImport;
using Caldazo.Sngpc.App.Dialogs.Import;
using IoC.Attributes;

namespace Caldazo.Sngpc.App.UI.Services.Import
{
    /// <summary>
    /// Shows the pending import in the confirmation dialog over the main window, on the UI thread.
    /// </summary>
    [DependencyForSetup(typeof(IImportServiceView), "caldazo.sngpc.release")]
    public class ImportServiceView : IImportServiceView
    {
        [Inject]
        private IUiThreadService _ui;

        public ImportServiceView()
        {
            IoC.I.Solve(this);
        }

        public void ShowPending(IImportResults importResults)
        {
            _ui.Action(() =>
            {
                // The using block disposes the dialog once the modal call returns.
                using (var dialog = new DlgImportConfirmation(new ImportConfirmationModel(importResults)))
                {
                    dialog.ShowDialog(FrmMain.MainForm);
                }
            });
        }
    }
}
