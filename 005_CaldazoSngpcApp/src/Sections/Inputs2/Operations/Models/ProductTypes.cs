/*
 * Two product kinds, medicine and chemistry, with Portuguese Description labels for display.
 */
using System.ComponentModel;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    public enum ProductTypes
    {
        [Description("Medicamento")]
        Medicine,
        [Description("Insumo")]
        Chemistry
    }
}
