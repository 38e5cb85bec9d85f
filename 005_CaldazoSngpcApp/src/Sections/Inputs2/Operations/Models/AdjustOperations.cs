/*
 * Adjustment kinds with explicit values starting at one and Portuguese Description labels.
 */
using System.ComponentModel;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    public enum AdjustOperations
    {
        [Description("Estorno")]
        Cancelation = 1,
        [Description("Inventário")]
        Inventory = 2,
    }
}
