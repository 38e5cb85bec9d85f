using System.Windows.Forms;

namespace Caldazo.Sngpc.App
{
    /// <summary>
    /// Aviso de que esta versão não atende a drogaria (cidade de São Paulo); OK continua e Cancel
    /// encerra o programa.
    /// </summary>
    public partial class DlgProblemVersion : Form
    {
        public DlgProblemVersion()
        {
            InitializeComponent();
        }
    }
}
