// Stand-in for the maker's wizard library Caldazo.Psicotropicos.Wizard (not served by any registry):
// the buttons a wizard dialog shows. Written from its callers in 005 (Wizard/).
using System;

namespace Caldazo.Psicotropicos.Wizard
{
    /// <summary>
    /// Botões mostrados pelo assistente; os valores se combinam.
    /// </summary>
    [Flags]
    public enum ControlButtons
    {
        None = 0,
        /// <summary>Volta à página anterior.</summary>
        Back = 1,
        /// <summary>Avança (o que a página definiu em SetOnForward).</summary>
        Next = 2,
        /// <summary>Fecha o assistente sem concluir.</summary>
        Cancel = 4,
        /// <summary>Conclui o assistente (DialogResult.OK).</summary>
        Finish = 8,
        /// <summary>Fecha a página e volta à anterior; sem anterior, fecha o assistente.</summary>
        Close = 16,
        Default = Back | Next | Cancel
    }
}
