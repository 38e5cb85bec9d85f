using System.Drawing;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.UI.Features.Inventory
{
    /// <summary>
    /// Acompanha o envio do inventário para a ANVISA (e, em DlgImportInventory, a importação): cada passo numa linha; em caso de erro, o ícone de erro.
    /// </summary>
    public partial class DlgExportInventory : Form
    {
        public DlgExportInventory()
        {
            InitializeComponent();
        }

        public void WriteConsole(string line)
        {
            txtConsole.AppendText((line ?? string.Empty) + "\r\n");
        }

        public void ShowErrorIcon()
        {
            picIcon.Image = SystemIcons.Error.ToBitmap();
            picIcon.Visible = true;
        }
    }
}
