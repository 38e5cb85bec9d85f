/*
 * Each call builds a fresh MovimentationsValidator for the given dates, so no state carries over
 * between validations.
 */
using System;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;
using IoC.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    /// <summary>
    /// Validates the movements of a period with MovimentationsValidator, with no view.
    /// </summary>
    [DependencyForSetup(typeof(IValidationService), "caldazo.sngpc.release")]
    public class ValidationService : IValidationService
    {
        public ValidationResults<MovimentationErrorTypes> ValidateMovimentations(DateTime startDate, DateTime endDate)
        {
            var validator = new MovimentationsValidator(startDate, endDate, null);
            // Initialize must run before Validate; the results are returned as Validate produces
            // them.
            validator.Initialize();

            return validator.Validate();
        }
    }
}
