/*
 * Builds the distinct MS registration digit strings of the products behind the context's medicine
 * movements and loops over them without acting on any. Validate has an empty body and does not
 * call that method, so running this validator writes nothing and adds no errors.
 */
using System;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;

using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators.Base;
using System.Linq;
namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators
{
    public class InconsistenciesValidator : MovimentationsValidatorBase
    {
        private void ValidateInconsistencies(MovimentationsContext context)
        {
        // Each ProductId loads a Product. Distinct runs on the strings after NumbersOnly, so
        // products that share a registration give one entry.
        var registerMsListMedicines = context.Medicines
                .Select(x => x.ProductId)
                .Select(x => new Product(x))
                .Select(x => x.RegisterMS.NumbersOnly())
                .Distinct()
                .ToArray();

            foreach (var registerMs in registerMsListMedicines)
            {
            }
        }

        public override void Validate(MovimentationsContext context)
        {
        }
    }
}
