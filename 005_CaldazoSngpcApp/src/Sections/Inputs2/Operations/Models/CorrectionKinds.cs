/*
 * Four correction kinds numbered one to four, each carrying a Portuguese Description label for
 * display.
 */
using System.ComponentModel;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models
{
    public enum CorrectionKinds
    {
        [Description("Compra")]
        Purchase = 1,
        [Description("Venda")]
        Sell = 2,
        [Description("Transferência")]
        Transfer = 3,
        [Description("Perda")]
        Lost = 4
    }
}
