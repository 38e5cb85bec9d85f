using System;
using System.Linq;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Anvisa;

namespace Caldazo.Sngpc.App.UI.Features.Inventory
{
    /// <summary>
    /// A finalização do inventário como o site do SNGPC a pede: o motivo e o código da imagem de
    /// confirmação; OK os deixa nos dados da finalização.
    /// </summary>
    public partial class DlgFinalizeInventory : Form
    {
        private InventoryFinalizationInfo _info;

        public DlgFinalizeInventory()
        {
            InitializeComponent();
        }

        public DialogResult ShowDialog(InventoryFinalizationInfo info)
        {
            _info = info;
            picCaptcha.Image = info.CapthaImage;
            txtCode.Text = string.Empty;
            cboReason.Items.Clear();
            cboReason.Items.AddRange(info.Options.Select(x => (object)x.Text).ToArray());
            return ShowDialog(FrmMain.MainForm);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (cboReason.SelectedIndex < 0 || txtCode.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, "Escolha o motivo da finalização e digite o código da imagem.",
                    Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            _info.SelectedOption = _info.Options[cboReason.SelectedIndex].Option;
            _info.UserConfirmationCode = txtCode.Text.Trim();
            DialogResult = DialogResult.OK;
        }
    }
}
