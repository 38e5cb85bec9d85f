/*
 * Runs a COVISA validation across all dates as a background idle task and reports problems without
 * a visible validation screen. DoProcess checks the MainConfig switch and then a five-minute
 * TimeoutChecker. When both pass, it hands a new InvisibleCovisaView to the injected validation
 * feature. That view ignores text output and shows a task message in the info bar while validation
 * runs. When there are errors it posts a notification whose link opens the diagnostic dialog
 * through the UI thread service. Fields marked Inject start out null, so each constructor calls
 * I.Solve before anything uses them.
 */
using System;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Features.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Psicotropicos.Lib.Utils;
using ControlsLib.Timers;
using Caldazo.Sngpc.App.UI.Features.Validation;
using IoC;
using IoC.Attributes;
using System.Linq;

namespace Caldazo.Sngpc.App.IdleProcesses
{
    public class CovisaValidationIdleProcess : Psicotropicos.Lib.Notification.IIdleProcess
    {
        private readonly TimeoutChecker _timeoutChecker;
        /// <summary>
        /// Five-minute span handed to the TimeoutChecker that gates each validation run in
        /// DoProcess.
        /// </summary>
        private static readonly TimeSpan _IDLE_PROCESS_TIMEOUT = TimeSpan.FromMinutes(5);

        [Inject]
        private IValidationFeature _validationFeature = null;

        public CovisaValidationIdleProcess()
        {
            I.Solve(this);
            this._timeoutChecker = new TimeoutChecker(_IDLE_PROCESS_TIMEOUT, true);
        }

        #region IIdleProcess Members

        /// <summary>
        /// Each run that passes both checks validates the full range from DateTime.MinValue to
        /// DateTime.MaxValue through a fresh InvisibleCovisaView, so a dialog from an earlier run
        /// is never reused.
        /// </summary>
        public void DoProcess()
        {
            // The config flag is tested first and && short-circuits, so while COVISA idle
            // processing is off the checker is not consulted at all.
            if (SingletonPattern<MainConfig>.Instance.ExecuteCovisaIdleProcesses &&
                this._timeoutChecker.CheckAndReset())
                this._validationFeature.ValidateCovisa(new InvisibleCovisaView(), DateTime.MinValue, DateTime.MaxValue);
        }

        public bool CanAbort
        {
            get { return true; }
        }

        #endregion IIdleProcess Members

        /// <summary>
        /// Validation view with no window of its own: it discards written lines and clears, uses
        /// the info bar for progress, and turns errors into a clickable notification.
        /// </summary>
        public class InvisibleCovisaView : IValidationView<CovisaErrorTypes>, IWriteableView
        {

            [Inject]
            private IInfoBarService _infoBarService = null;
            [Inject]
            private Psicotropicos.Lib.Domain.Interfaces.Services.INotificationService _notificationService = null;
            [Inject]
            private Psicotropicos.Lib.Domain.Interfaces.Services.IUiThreadService _ui = null;

            /// <summary>
            /// One dialog per view instance, created by the field initializer before the
            /// constructor runs I.Solve; every click on this view's notification link reuses this
            /// same dialog.
            /// </summary>
            private readonly DlgDiagnosticErrors _dlgDiagnosticErrors = new DlgDiagnosticErrors();

            public InvisibleCovisaView()
            {
                I.Solve(this);
            }

            #region IWriteableView Members

            /// <summary>
            /// Discards every line written, so validation messages produce no output here.
            /// </summary>
            public void WriteLine(string message, params object[] args) { }

            #endregion IWriteableView Members

            #region IValidationView<CovisaErrorTypes> Members

            public void ClearTexts() { }

            public void StartValidation()
            {
                // StartValidation and EndValidation bracket the run: the task message shown here
                // is replaced by the empty string in EndValidation.
                this._infoBarService.ShowTaskMessage("Validando Movimentações...");
            }

            public void EndValidation()
            {
                this._infoBarService.ShowTaskMessage(string.Empty);
            }

            public ViewResult ShowResults(Psicotropicos.Lib.Domain.Models.Features.Validation.ValidationResults<CovisaErrorTypes> results)
            {
                // The results reference is captured by the link callback, which can run long after
                // ShowResults has returned.
                var inResults = results;
                // With no errors nothing is shown at all; with one or more, a single notification
                // covers every error.
                if (results.Errors.Any())
                {
                    _notificationService.ShowGeneric("Existem ajustes sem justificativa.", new Psicotropicos.Lib.Domain.Interfaces.Services.Notification.GenericNotificationOptions()
                        {
                            LinkText = "Corrigir os ajustes...",
                            LinkAction = (o) =>
                            {
                                // Dialog setup and ShowDialog go through ActionAsync on the UI
                                // thread service rather than running in the link callback
                                // directly; the dialog is modal to FrmMain.MainForm.
                                _ui.ActionAsync(() =>
                                {
                                    this._dlgDiagnosticErrors.Text = "Ajustes Inconsistentes";
                                    this._dlgDiagnosticErrors.Title = "Ajustes sem Justificativa";
                                    this._dlgDiagnosticErrors.Description = "Na versão SNGPC São Paulo, por exigência da COVISA, é necessário colocar justificativas em todos os ajustes feitos pelo sistema.";
                                    this._dlgDiagnosticErrors.Buttons = DiagnosticButtons.Close;
                                    // Loads the errors captured from this ShowResults call, so
                                    // clicking an older notification shows that run's errors.
                                    this._dlgDiagnosticErrors.LoadValidationErrors(inResults.Errors);
                                    this._dlgDiagnosticErrors.ShowDialog(FrmMain.MainForm);
                                });
                            }
                        });
                }

                // Always returns OK, so the caller treats the validation as finished whether or
                // not errors were found.
                return ViewResult.OK;
            }

            #endregion
        }
    }
}
