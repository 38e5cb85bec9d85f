/*
 * Runs the inventory validator for one date and hands back its results without showing them.
 */
using System;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Features
{
    public partial class ValidationFeature
    {
        /// <summary>
        /// Validates an inventory date; it shows nothing, the caller reads the results.
        /// </summary>
        public ValidationResults<InventoryErrorTypes> ValidateInventory(DateTime inventoryDate)
        {
            var validator = new InventoryValidator(inventoryDate, null);
            validator.Initialize();

            var results = validator.Validate();
            // Success is set only when the list of errors is empty; otherwise the status stays as
            // Validate left it.
            if (!results.Errors.Any())
                results.Status = ValidationStatus.Success;

            return results;
        }
    }
}
