using System.Windows.Forms;

namespace Caldazo.Sngpc.App.UI.Features.Validation
{
    /// <summary>
    /// Andamento da validação: as linhas que o validador escreve, enquanto ele trabalha.
    /// </summary>
    public partial class DlgValidationStatus : Form
    {
        public DlgValidationStatus()
        {
            InitializeComponent();
        }

        public void WriteLine(string message, params object[] args)
        {
            txtConsole.AppendText((args == null || args.Length == 0 ? message : string.Format(message, args)) + "\r\n");
        }

        public void ClearConsole()
        {
            txtConsole.Clear();
        }
    }
}
