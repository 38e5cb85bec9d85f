/*
 * Walks the period's medicine movements and keeps only sales. For each sale it loads the
 * RelSellManufactureGroup by the movement id, then the Prescription that row points to, so every
 * sale costs two loads. The three checks are independent: one sale can add up to three errors, all
 * keyed by the movement id.
 */
using System.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators.Base;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Psicotropicos.Lib.Utils;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators
{
    /// <summary>
    /// Checks the prescription of every medicine sale: its number, the patient (written with the
    /// prescription for a gray prescription of human use, as SellCommit does) and the prescriber
    /// must be filled (its date is checked by MedicineMovimentationsValidator).
    /// </summary>
    public class PrescriptionValidator : MovimentationsValidatorBase
    {
        public override void Validate(MovimentationsContext context)
        {
            var sells = context.Medicines
                .Where(x => x.OperationType == (int)DataMovimentationUtils.EnumMovimentationType.Sell);

            foreach (var medicine in sells)
            {
                var relSell = new RelSellManufactureGroup(medicine.Id);
                var prescription = new Prescription(relSell.PrescriptionId);

                // A null number and one made only of whitespace both count as missing.
                if (string.IsNullOrEmpty((prescription.Number ?? string.Empty).Trim()))
                    AddError(MovimentationErrorTypes.InvalidPrescriptionNumber, medicine.Id,
                             string.Format("A venda de '{0}' não possui o número da receita.", medicine.ProductName));

                // The patient is required only for an antibiotics prescription that is not for
                // veterinary use. Any patient id that is not greater than zero counts as absent.
                if (prescription.PrescriptionType == (int)RecipeType.Antibiotics && prescription.UseType != (int)UseType.Vet && !(prescription.PatientId > 0))
                    AddError(MovimentationErrorTypes.InvalidPrescriptionPatient, medicine.Id,
                             string.Format("A venda de '{0}' não possui o paciente.", medicine.ProductName));

                // A prescriber id of zero or below counts as absent.
                if (prescription.DoctorId <= 0)
                    AddError(MovimentationErrorTypes.InvalidPrescriptionPrescriptor, medicine.Id,
                             string.Format("A venda de '{0}' não possui o prescritor.", medicine.ProductName));
            }
        }
    }
}
