/*
 * Runs the movimentation pre-validation and the São Paulo (Covisa) validation through one shared
 * helper. The helper runs a validator on a thread-pool thread, shows its progress in a view, and
 * blocks the caller until the user ends the loop. Movimentations use the injected view and first
 * synchronize with ANVISA through the injected sync service. Covisa uses the view passed by the
 * caller and does not synchronize. The constructor hands this instance to IoC.I.Solve, and both
 * [Inject] fields are read later by these methods.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Covisa;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Features.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;
using Caldazo.Psicotropicos.Lib.Threads;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Features
{
    [DependencyForSetup(typeof(IValidationFeature), "caldazo.sngpc.release")]
    public partial class ValidationFeature : IValidationFeature
    {
        [Inject]
        private IValidationView<MovimentationErrorTypes> _movValidationView;
        [Inject]
        private ISngpcSyncService _sngpcSyncService;
        
        public ValidationFeature()
        {
            IoC.I.Solve(this);
        }

        public ValidationResults<MovimentationErrorTypes> ValidateMovimentations(DateTime startDate, DateTime endDate)
        {
            return ValidationHelper(new MovimentationsValidator(startDate, endDate, _movValidationView), _movValidationView, true, "Iniciando processo de pré-validação...");
        }

        public ValidationResults<CovisaErrorTypes> ValidateCovisa(IValidationView<CovisaErrorTypes> view, DateTime startDate, DateTime endDate)
        {
            return ValidationHelper(new CovisaValidator(startDate, endDate, view), view, false, "Iniciando validação da versão São Paulo...");
        }

        /// <summary>
        /// Work runs on a pool thread while the caller waits on a UiSafeEvent. Because results is
        /// captured by the lambda, the value assigned there is what is returned after WaitOne.
        /// </summary>
        private ValidationResults<TErrorTypes> ValidationHelper<TErrorTypes, TValidationContext>(Validator<TErrorTypes, TValidationContext> validator, IValidationView<TErrorTypes> view, bool needsSynchronize, string startProcessMessage)
            where TErrorTypes : struct
            where TValidationContext : IContext
        {
            var results = ValidationResults<TErrorTypes>.Empty;
            var waitEvent = new UiSafeEvent();

            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    view.StartValidation();
                    try
                    {
                        ViewResult viewResult;
                        // Each pass clears the view, calls Initialize on the validator again and
                        // revalidates. For a ShowResults answer other than Ignore or Cancel, while
                        // errors remain, the pass repeats so the user can fix the data and retry.
                        do
                        {
                            view.ClearTexts();
                            view.WriteLine("Iniciando validador...");
                            validator.Initialize();
                            if (needsSynchronize)
                            {
                                view.WriteLine("Recuperando informações da ANVISA...");
                                _sngpcSyncService.Synchronize();
                            }
                            view.WriteLine(startProcessMessage);
                            results = validator.Validate();
                            viewResult = view.ShowResults(results);

                            // Having no errors means Success whatever the user answered, though
                            // ShowResults is still called so the user sees the outcome.
                            if (!results.Errors.Any())
                            {
                                results.Status = ValidationStatus.Success;
                                // Returning out of the lambda still runs both finally blocks, so
                                // EndValidation is called and the waiting caller is released.
                                return;
                            }
                            if (viewResult == ViewResult.Ignore)
                            {
                                results.Status = ValidationStatus.IgnoredByUser;
                                return;
                            }
                        } while (viewResult != ViewResult.Cancel);
                        // Reached only when the user answers Cancel while errors remain.
                        results.Status = ValidationStatus.CanceledByUser;
                    }
                    finally
                    {
                        view.EndValidation();
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including one from StartValidation, Initialize or Synchronize,
                    // ends in a message box. The caller then gets whatever results held last,
                    // which is Empty if Validate never returned.
                    MessageBox.Show("Erro: " + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Setting the event in finally keeps the caller from blocking forever when the
                    // worker throws.
                    waitEvent.Set();
                }
            });

            waitEvent.WaitOne();

            return results;
        }
    }
}
