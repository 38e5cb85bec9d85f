// Stand-in for the maker's wizard library Caldazo.Psicotropicos.Wizard (not served by any registry):
// the base of every wizard page. Written from its callers in 005 (Wizard/).
using System.Windows.Forms;

namespace Caldazo.Psicotropicos.Wizard
{
    /// <summary>
    /// Página de assistente: um UserControl com o estado que o assistente compartilha entre as páginas.
    /// </summary>
    public class PageCommon : UserControl
    {
        public object State { get; set; }
    }
}
