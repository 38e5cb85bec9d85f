/*
 * Validation entry points for a movement period, an inventory date and a Covisa period, each
 * returning results typed by its own error enum. Only the Covisa check receives a view, which the
 * other two do not take.
 */
using System;

using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Features.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;

namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features {
    public interface IValidationFeature {
        ValidationResults<MovimentationErrorTypes> ValidateMovimentations(DateTime startDate, DateTime endDate);

        ValidationResults<InventoryErrorTypes> ValidateInventory(DateTime inventoryDate);

        ValidationResults<CovisaErrorTypes> ValidateCovisa(IValidationView<CovisaErrorTypes> view, DateTime startDate,
                                                           DateTime endDate);
    }
}
