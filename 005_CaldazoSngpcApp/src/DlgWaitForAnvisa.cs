using System.Windows.Forms;

namespace Caldazo.Sngpc.App
{
    /// <summary>
    /// Janela de espera mostrada enquanto um trabalho roda em segundo plano; quem a abre é quem a
    /// fecha quando o trabalho termina.
    /// </summary>
    public partial class DlgWaitForAnvisa : Form
    {
        public DlgWaitForAnvisa()
        {
            InitializeComponent();
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }
    }
}
