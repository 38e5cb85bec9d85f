/*
 * Checks the MS registration of each product behind the context's medicine movements against a
 * pattern of 13 digits that starts with 1. Each mismatch is reported as an InvalidRegisterMs error
 * against the product Id. Validate writes a progress line and then runs the check.
 */
using System;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;

using System.Linq;
using System.Text.RegularExpressions;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators.Base;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators
{
    public class InvalidRegisterMsValidator : MovimentationsValidatorBase
    {
        /// <summary>
        /// Anchored pattern: a 1 followed by exactly twelve digits. For example, 1234567890123
        /// matches, while 2234567890123 (wrong first digit) and 123456789012 (only 12 digits) do
        /// not. IgnoreCase has no effect on digits.
        /// </summary>
        private static readonly Regex REG_MS_VALIDATION_REGEX = new Regex("^[1]{1}[0-9]{12}$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        private void ValidateRegMs(MovimentationsContext context)
        {
            // Distinct compares Product instances, so two loads of the same product collapse only
            // if Product defines value equality. Otherwise a product used in several movements can
            // be reported more than once.
            var registerMsListMedicines = context.Medicines
                .Select(x => x.ProductId)
                .Select(x => new Product(x))
                .Distinct()
                .ToArray();

            

            foreach (var product in registerMsListMedicines)
            {
                var registerMs = product.RegisterMS.NumbersOnly();

                // The regex tests the NumbersOnly result, not the raw RegisterMS value.
                if (!REG_MS_VALIDATION_REGEX.IsMatch(registerMs))
                {
                    // The message shows the value run through ToRegMsFormat. The error is keyed by
                    // product Id, not by a movement.
                    var details = string.Format("O registro MS '{0}' é inválido. O Registro MS deve possuir 13 digitos, sendo que o primeiro deve obrigatóriamente começar em 1", registerMs.NumbersOnly().ToRegMsFormat());
                    this.AddError(MovimentationErrorTypes.InvalidRegisterMs, product.Id, details);
                }
           }
        }        

        public override void Validate(MovimentationsContext context)
        {
            context.Writer.WriteLine("Verificando Registros MS...");
            this.ValidateRegMs(context);
        }
    }
}
