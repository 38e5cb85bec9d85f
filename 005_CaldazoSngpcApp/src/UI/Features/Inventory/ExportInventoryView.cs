/*
 * Drives the inventory export dialogs for callers that only see IExportInventoryView. Every call
 * goes to the UI thread through the injected IUiThreadService. Progress text and errors go to one
 * long-lived export dialog. The confirmation, finalization-code and ANVISA-login questions run
 * through _ui.Func and hand back a yes/no answer. Show opens the export dialog that
 * WriteMessageLine, ShowError, ShowValidationError and Close then act on.
 */
using System;
using System.Windows.Forms;
using IoC;
using IoC.Attributes;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Inventory;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Anvisa;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Inventory;
using Caldazo.Sngpc.App.Anvisa;
using Caldazo.Sngpc.App.UI.Features.Shared;

namespace Caldazo.Sngpc.App.UI.Features.Inventory
{
    /// <summary>
    /// Registered as the IExportInventoryView implementation under the "caldazo.sngpc.release"
    /// setup key.
    /// </summary>
    [DependencyForSetup(typeof(IExportInventoryView), "caldazo.sngpc.release")]
    public class ExportInventoryView : IExportInventoryView
    {
        [Inject]
        private IUiThreadService _ui;

        /// <summary>
        /// Both dialogs are created once with the view and reused by every call, so Show,
        /// WriteMessageLine, ShowError and Close all work on the same export dialog instance.
        /// </summary>
        private readonly DlgExportInventory _dlgExportInventory = new DlgExportInventory();
        private readonly DlgFinalizeInventory _dlgFinalizeInventory = new DlgFinalizeInventory();

        public ExportInventoryView()
        {
            I.Solve(this);
        }

        public void Show()
        {
            // The export dialog opens modally with the main form as owner, dispatched through
            // ActionAsync; later messages are written into this same dialog.
            _ui.ActionAsync(() => _dlgExportInventory.ShowDialog(FrmMain.MainForm));
        }

        public void Close()
        {
            _ui.ActionAsync(_dlgExportInventory.Close);
        }

        public void WriteMessageLine(string message)
        {
            _ui.ActionAsync(() =>
            {
                _dlgExportInventory.WriteConsole(message);
            });
        }

        public void ShowError(string errorMessage)
        {
            // Unlike ShowValidationError, this leaves the dialog open: it sets the error icon and
            // appends a header, an empty line and the message to the dialog's console.
            _ui.ActionAsync(() =>
            {
                _dlgExportInventory.ShowErrorIcon();
                _dlgExportInventory.WriteConsole("Erro ao tentar enviar o inventário:");
                _dlgExportInventory.WriteConsole("");
                _dlgExportInventory.WriteConsole(errorMessage);
            });
        }

        public void ShowInnerProcessError(string errorMessage)
        {
            // This is the only member here that goes through Action rather than ActionAsync or
            // Func; it shows a standalone warning box with no owner form.
            _ui.Action(() =>
            {
                MessageBox.Show(errorMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });
        }

        public void ShowValidationError(string errorMessage)
        {
            _ui.ActionAsync(() =>
            {
                _dlgExportInventory.ShowErrorIcon();
                // The dialog is marked with the error icon and closed before the warning box
                // appears, and that box is shown without an owner.
                _dlgExportInventory.Close();
                MessageBox.Show(errorMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });
        }

        public bool AskForInventoryConfirmation(long inventoryId)
        {
            var internalId = inventoryId;

            return _ui.Func(() =>
            {
                // Each call builds a fresh adjust dialog in Export mode, and the using block
                // disposes it; only DialogResult.OK counts as confirmation, and any other result
                // gives false.
                using (var dlgAdjusts = new DlgInventoryAdjust())
                {
                    dlgAdjusts.Mode = InventoryInputControl.Modes.Export;

                    if (dlgAdjusts.ShowDialog(internalId) == DialogResult.OK)
                    {
                        return true;
                    }

                    return false;
                }
            });
        }

        public bool AskForFinishInventoryAgreement(FinishInventoryInfo finishInventoryInfo)
        {
            return _ui.Func(() =>
            {
                var acceptance = MessageBox.Show(
                    "Teste", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (acceptance == DialogResult.Yes)
                    return true;

                return false;
            });
        }

        public void ShowSuccess()
        {
        }

        public bool AskForFinalizationCode(InventoryFinalizationInfo inventoryFinalizationInfo)
        {
            return _ui.Func(() =>
            {
                // The finalize dialog is the shared field, so repeated calls reuse one instance;
                // OK yields true and anything else yields false.
                if (_dlgFinalizeInventory.ShowDialog(inventoryFinalizationInfo) == DialogResult.OK)
                    return true;

                return false;
            });
        }

        public bool AskForAnvisaLogin()
        {
            // LoginOnSend is passed as a method group, so its bool result becomes this method's
            // answer.
            return _ui.Func(FeatureUtils.LoginOnSend);
        }
    }
}
