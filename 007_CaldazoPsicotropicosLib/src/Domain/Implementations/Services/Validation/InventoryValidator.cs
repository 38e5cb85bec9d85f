/*
 * Checks a single inventory date. CreateContext builds an InventoryContext with that date, and
 * InventoryDateValidator, the only context validator, reports it when it is not before today.
 */
using System;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation
{
    /// <summary>
    /// Validador de inventário: um inventário não pode ter a data de hoje (isso acarreta bloqueio
    /// no sistema) nem uma data futura.
    /// </summary>
    public class InventoryValidator : Validator<InventoryErrorTypes, InventoryContext>
    {
        private readonly DateTime _inventoryDate;

        public InventoryValidator(DateTime inventoryDate, IWriteableView writeableView)
            : base(writeableView)
        {
            _inventoryDate = inventoryDate;
        }

        protected override InventoryContext CreateContext()
        {
            return new InventoryContext(_inventoryDate, WriteableView);
        }

        protected override void LoadContextValidators()
        {
            AddContextValidator(new InventoryDateValidator());
        }

        private class InventoryDateValidator : ContextValidatorBase<InventoryErrorTypes, InventoryContext>
        {
            public override void Validate(InventoryContext context)
            {
                // DateTime.Now.Date is midnight of today, so any time today fails as well. A time
                // late yesterday passes, while midnight today and every later moment fail. The
                // error is keyed by the date itself.
                if (context.StartDate >= DateTime.Now.Date)
                {
                    AddError(InventoryErrorTypes.InvalidInventoryDate, context.StartDate,
                             string.Format("A data do inventário ({0:dd/MM/yyyy}) deve ser anterior à data de hoje.", context.StartDate));
                }
            }
        }
    }
}
