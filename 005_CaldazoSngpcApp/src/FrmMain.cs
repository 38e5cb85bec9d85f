using System.Windows.Forms;
using Caldazo.Sngpc.App.Domain.Implementation.Services;

namespace Caldazo.Sngpc.App
{
    /// <summary>
    /// Janela principal. Ao ser criada passa a ser a janela de referência das caixas de diálogo
    /// (MainForm) e a sua thread a thread da interface; ao carregar, fecha a tela de abertura.
    /// </summary>
    public partial class FrmMain : Form
    {
        public static FrmMain MainForm { get; private set; }

        public FrmMain()
        {
            InitializeComponent();

            MainForm = this;
            UiThreadService.PrepareThisThread();

            Load += Program.objMainForm_Load;
            FormClosed += (sender, e) => MainForm = null;
        }

        /// <summary>
        /// Mostra na barra de status a tarefa em andamento.
        /// </summary>
        public void ShowTaskMessage(string message)
        {
            lblTask.Text = message;
        }
    }
}
