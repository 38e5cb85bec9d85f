/*
 * Presents the inventory import dialog and the prompts an import needs when product data is
 * missing. Calls go to the UI thread through the injected IUiThreadService. Progress lines, errors
 * and the success notice go out through ActionAsync. The questions about an unknown or untyped reg
 * MS, and the ANVISA login, run through Func and return true only when the user accepts. The
 * unknown-reg-MS prompt lets the user register the product, while the untyped one reopens the
 * existing product for editing with its type cleared.
 */
using System;
using System.Windows.Forms;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Sngpc.App.Anvisa;
using Caldazo.Sngpc.App.Sections.Inputs;
using Caldazo.Sngpc.App.Sections.SubSections;
using Caldazo.Sngpc.App.UI.Features.Shared;

namespace Caldazo.Sngpc.App.UI.Features.Inventory
{
    /// <summary>
    /// Registered as the IImportInventoryView implementation under the "caldazo.sngpc.release"
    /// setup key.
    /// </summary>
    [DependencyForSetup(typeof(IImportInventoryView), "caldazo.sngpc.release")]
    public class ImportInventoryView : IImportInventoryView
    {
        [Inject]
        private IUiThreadService _ui;

        /// <summary>
        /// Created once per view and reused: Show opens it, and WriteLine, ShowError,
        /// ShowValidationError and Close all target this same instance.
        /// </summary>
        private readonly DlgImportInventory _dlgImportInventory = new DlgImportInventory();

        public ImportInventoryView()
        {
            I.Solve(this);
        }

        public void Show()
        {
            _ui.ActionAsync(() => _dlgImportInventory.ShowDialog(FrmMain.MainForm));
        }

        public void Close()
        {
            _ui.ActionAsync(_dlgImportInventory.Close);
        }

        public void WriteLine(string line = null)
        {
            // The line is copied into a local that the lambda captures; the default null is passed
            // straight through to the dialog's WriteLine.
            var internalLine = line;

            _ui.ActionAsync(() =>
            {
                _dlgImportInventory.WriteLine(internalLine);
            });
        }

        public void ShowSuccess()
        {
            _ui.ActionAsync(() =>
            {
                // This notice is owned by the main form, unlike the validation warning below,
                // which is shown without an owner.
                MessageBox.Show(FrmMain.MainForm, "Inventário importado com sucesso.",
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });
        }

        public void ShowValidationError(string errorMessage)
        {
            _ui.ActionAsync(() =>
            {
                // The dialog is marked with the error icon and closed before the warning box shows
                // the message.
                _dlgImportInventory.ShowErrorIcon();
                _dlgImportInventory.Close();

                MessageBox.Show(errorMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });
        }

        public void ShowError(string errorMessage)
        {
            _ui.ActionAsync(() =>
            {
                // Here the dialog stays open; the header, a blank line and the error text are
                // appended as three separate lines.
                _dlgImportInventory.ShowErrorIcon();
                _dlgImportInventory.WriteLine("Erro ao tentar importar o inventário:");
                _dlgImportInventory.WriteLine("");
                _dlgImportInventory.WriteLine(errorMessage);
            });
        }

        public bool AskForRegMsNotFound(string regMs)
        {
            var internalRegMs = regMs;

            return _ui.Func(() =>
            {
                // Each call creates a new input container, and the using block disposes it before
                // true is returned. The product form opens in Insert mode with the reg MS pinned,
                // so the user registers exactly the product that was not found.
                using (var dlgInput = new DlgInputControlContainer())
                {
                    var inputControl = new ProductInputControl {InputRole = InputControl.InputRoles.Insert};
                    inputControl.SetFixedRegMs(internalRegMs);
                    dlgInput.InnerControl = inputControl;
                    dlgInput.Description =
                        $"O Registro MS '{internalRegMs}' não foi encontrado no sistema.\r\n" +
                        $"Cadastre o medicamento para continuar.";

                    // Any result other than OK, such as cancelling the dialog, ends the prompt
                    // with false.
                    if (dlgInput.ShowDialog(FrmMain.MainForm) != DialogResult.OK)
                    {
                        return false;
                    }
                }

                return true;
            });
        }

        public bool AskForRegMsWithoutType(string regMs)
        {
            var internalRegMs = regMs;

            return _ui.Func(() =>
            {
                using (var dlgInput = new DlgInputControlContainer())
                {
                    // Edit mode loads the existing row, found by the reg MS converted with
                    // ToRegMsFormat. The raw reg MS is then pinned and the product type is
                    // cleared, so the user has to pick one before continuing.
                    var inputControl = new ProductInputControl { InputRole = InputControl.InputRoles.Edit };
                    inputControl.InputDataRow = Product.SelectRowByRegMs(regMs.ToRegMsFormat());
                    inputControl.SetFixedRegMs(internalRegMs);
                    inputControl.EmptyProductType();
                    dlgInput.InnerControl = inputControl;
                    dlgInput.Description =
                        $"Não veio o tipo do produto de registro MS '{internalRegMs}' na importação.\r\n" +
                        $"Coloque o tipo deste produto para continuar.";

                    // As with the not-found prompt, only OK lets the import continue; every other
                    // dialog result returns false.
                    if (dlgInput.ShowDialog(FrmMain.MainForm) != DialogResult.OK)
                    {
                        return false;
                    }
                }

                return true;
            });
        }

        public bool AskForAnvisaLogin()
        {
            // Returns the result of FeatureUtils.LoginOnSend, run on the UI thread through Func.
            return _ui.Func(FeatureUtils.LoginOnSend);
        }
    }
}
