using System.Windows.Forms;

namespace Caldazo.Sngpc.App.ApplicationNews
{
    /// <summary>
    /// Avisa que há novidades do programa indicado em AppNamespace.
    /// </summary>
    public partial class DlgAppNews : Form
    {
        public DlgAppNews()
        {
            InitializeComponent();
        }

        public string AppNamespace { get; set; }
    }
}
