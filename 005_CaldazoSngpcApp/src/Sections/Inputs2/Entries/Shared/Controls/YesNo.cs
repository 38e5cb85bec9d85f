/*
 * Yes/no choice whose Description attributes hold the Portuguese display labels.
 */
using System.ComponentModel;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared.Controls
{
    public enum YesNo
    {
        [Description("Não")]
        No,
        [Description("Sim")]
        Yes
    }
}
