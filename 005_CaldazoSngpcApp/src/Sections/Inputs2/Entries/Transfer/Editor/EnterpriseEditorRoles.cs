/*
 * Marks an enterprise editor as origin or destination, with explicit values and Portuguese
 * Description labels.
 */
using System.ComponentModel;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Transfer.Editor
{
    public enum EnterpriseEditorRoles
    {
        [Description("Empresa de Origem")]
        Origin = 0,
        [Description("Empresa de Destino")]
        Destiny = 1
    }
}
