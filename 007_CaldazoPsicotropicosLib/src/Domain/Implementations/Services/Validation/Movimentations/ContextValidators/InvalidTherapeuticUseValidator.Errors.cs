/*
 * Builds the InvalidTherapeuticUse error for a medicine view or a chemistry view. The error is
 * keyed by the view's Id and its message names the product and its lot. The two helpers differ
 * only in the view type and in the word used for the item.
 */
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators
{
    public partial class InvalidTherapeuticUseValidator
    {
        private void CreateErrorOfMedicine(ViewMedicine viewMedicine)
        {
            var details = string.Format("O uso terapêutico do medicamento '{0}' (lote {1}) difere do informado no inventário da ANVISA.",
                viewMedicine.ProductName, viewMedicine.ManufactureGroupNumber);
            this.AddError(MovimentationErrorTypes.InvalidTherapeuticUse, viewMedicine.Id, details);
        }

        private void CreateErrorOfChemistry(ViewChemistry viewChemistry)
        {
            var details = string.Format("O uso terapêutico do insumo '{0}' (lote {1}) difere do informado no inventário da ANVISA.",
                viewChemistry.ProductName, viewChemistry.ManufactureGroupNumber);
            this.AddError(MovimentationErrorTypes.InvalidTherapeuticUse, viewChemistry.Id, details);
        }
    }
}
