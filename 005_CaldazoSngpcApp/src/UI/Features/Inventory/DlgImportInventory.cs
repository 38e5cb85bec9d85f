using System.Drawing;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.UI.Features.Inventory
{
    /// <summary>
    /// Acompanha a importação do inventário da ANVISA: cada passo numa linha; em caso de erro, o ícone de erro.
    /// </summary>
    public partial class DlgImportInventory : Form
    {
        public DlgImportInventory()
        {
            InitializeComponent();
        }

        public void WriteLine(string line)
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
