/*
 * Six timeline operation kinds with Portuguese Description labels; values are implicit, so
 * Purchase is zero and reordering members renumbers them.
 */
using System.ComponentModel;

namespace Caldazo.Sngpc.App.Sections.Timeline.Operations
{
    public enum TimelineOperations
    {
        [Description("Entrada")]
        Purchase,
        [Description("Saída")]
        Sell,
        [Description("Transferência")]
        Transfer,
        [Description("Perda")]
        Lost,
        [Description("Ajuste")]
        Adjust,
        [Description("Inventário")]
        Inventory,
    }
}
