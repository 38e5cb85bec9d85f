/*
 * Shows validation progress and results in Windows Forms dialogs and runs every dialog call
 * through the injected UI thread service. StartValidation opens a status dialog over the main
 * form, WriteLine and ClearTexts update its console, and EndValidation closes it. ShowResults
 * returns a ViewResult and opens the error dialog only when the results contain errors.
 */
namespace Caldazo.Sngpc.App.UI.Features.Validation
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using IoC.Attributes;
    using Psicotropicos.Lib.Domain.Interfaces.Services;
    using Psicotropicos.Lib.Domain.Interfaces.Views.Shared;
    using Psicotropicos.Lib.Domain.Models.Features.Validation;
    using Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;
    using Psicotropicos.Lib.Domain.Interfaces.Views.Features.Validation;

    [DependencyForSetup(typeof(IValidationView<MovimentationErrorTypes>), "caldazo.sngpc.release")]
    public class ValidationView : IValidationView<MovimentationErrorTypes>, IWriteableView
    {
        [Inject]
        private IUiThreadService _ui;

        /// <summary>
        /// Both dialogs are created once per view and reused for every validation run, so the
        /// errors dialog is reloaded before each showing.
        /// </summary>
        private readonly DlgDiagnosticErrors _dlgDiagnosticErrors = new DlgDiagnosticErrors();
        private readonly DlgValidationStatus _dlgValidationStatus = new DlgValidationStatus();

        ViewResult IValidationView<MovimentationErrorTypes>.ShowResults(ValidationResults<MovimentationErrorTypes> results)
        {
            return this.InternalShowResults(results);
        }

        public ValidationView()
        {
            IoC.I.Solve(this);
        }

        public void StartValidation()
        {
            // ShowDialog is modal and only returns once the dialog is closed, and EndValidation
            // closes this same instance.
            this._ui.ActionAsync(() => this._dlgValidationStatus.ShowDialog(FrmMain.MainForm));
        }

        public void EndValidation()
        {
            this._ui.ActionAsync(() => this._dlgValidationStatus.Close());
        }

        private ViewResult InternalShowResults<TEnum>(ValidationResults<TEnum> results)
            where TEnum : struct
        {
            // The value returned by the lambda comes back through Func as this method's
            // ViewResult.
            return this._ui.Func(() =>
            {
                if (results.Errors.Any())
                {
                    this._dlgDiagnosticErrors.LoadValidationErrors(results.Errors);

                    // Cancel maps to Cancel and Ignore maps to Ignore; every other dialog result,
                    // OK or None included, counts as OK.
                    switch (this._dlgDiagnosticErrors.ShowDialog(FrmMain.MainForm))
                    {
                        case DialogResult.Cancel:
                            return ViewResult.Cancel;
                        case DialogResult.Ignore:
                            return ViewResult.Ignore;
                        default:
                            return ViewResult.OK;
                    }
                }
                else
                {
                    // With no errors, no dialog appears and validation counts as successful.
                    return ViewResult.OK;
                }
            });
        }

        public void WriteLine(string message, params object[] args)
        {
            // The format string and arguments go unchanged to the status dialog's console.
            this._ui.ActionAsync(() => this._dlgValidationStatus.WriteLine(message, args));
        }

        public void ClearTexts()
        {
            this._ui.ActionAsync(() => this._dlgValidationStatus.ClearConsole());
        }
    }
}
