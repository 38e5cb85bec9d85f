/*
 * Runs the COVISA check for a period. CreateContext builds and initializes a CovisaContext over
 * the stored dates. The only context validator, EmptyJustifyValidator, then turns its unjustified
 * items into errors keyed by the item id. An item yields at most one error.
 */
using System;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;
using Caldazo.Psicotropicos.Lib.Utils;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Covisa
{
    /// <summary>
    /// Validação da versão São Paulo: a COVISA exige justificativa em todos os ajustes e nas
    /// correções feitas por inventário.
    /// </summary>
    public class CovisaValidator : Validator<CovisaErrorTypes, CovisaContext>
    {
        private readonly DateTime _startDate;
        private readonly DateTime _endDate;

        public CovisaValidator(DateTime startDate, DateTime endDate, IWriteableView writeableView)
            : base(writeableView)
        {
            _startDate = startDate;
            _endDate = endDate;
        }

        protected override CovisaContext CreateContext()
        {
            var context = new CovisaContext(_startDate, _endDate, WriteableView);
            // Initialize is called here because the context's list stays null until it runs.
            context.Initialize();

            return context;
        }

        protected override void LoadContextValidators()
        {
            AddContextValidator(new EmptyJustifyValidator());
        }

        /// <summary>
        /// An adjustment (inventory of type Adjustment) without justification is reported, and so
        /// is an inventory item whose count corrected the stock.
        /// </summary>
        private class EmptyJustifyValidator : ContextValidatorBase<CovisaErrorTypes, CovisaContext>
        {
            public override void Validate(CovisaContext context)
            {
                foreach (var item in context.ItemsWithoutJustify)
                {
                    var inventoryType = Convert.ToInt16(item["inventory_type"]);
                    // The text reads as the product name, then "(lote" with the lot number, then
                    // "em" with the inventory date as day/month/year.
                    var description = string.Format("{0} (lote {1}) em {2:dd/MM/yyyy}", item["product_name"],
                                                    item["manufacture_group_number"], item["inventory_date"]);

                    // An adjustment is reported whatever its lengths. Other inventory types reach
                    // the else branch and are reported only when the lengths differ. Example:
                    // PROD_LENGTH 10 and STOCK_LENGTH 8 gives an inventory-correction error, while
                    // 5 and 5 gives none.
                    if (inventoryType == Constants.InventoryTypes.Adjustment)
                    {
                        AddError(CovisaErrorTypes.EmptyJustifyForAdjust, item["id"],
                                 "Ajuste sem justificativa: " + description);
                    }
                    else if (Convert.ToDecimal(item["prod_length"]) != Convert.ToDecimal(item["stock_length"]))
                    {
                        AddError(CovisaErrorTypes.EmptyJustifyForInventoryCorrection, item["id"],
                                 "Correção de inventário sem justificativa: " + description);
                    }
                }
            }
        }
    }
}
