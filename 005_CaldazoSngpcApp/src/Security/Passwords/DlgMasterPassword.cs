/*
 * Confirms a data change by checking the typed password against CurrentDrugstore's
 * EmployeePassword. OK closes the dialog only on a match.
 */
using System;
using System.Windows.Forms;
using Caldazo.Sngpc.App.Singleton;

namespace Caldazo.Sngpc.App.Security.Passwords
{
    /// <summary>
    /// Confirma uma alteração de dados pedindo a senha do estabelecimento.
    /// </summary>
    public partial class DlgMasterPassword : Form
    {
        public DlgMasterPassword()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Both sides go through ToLower, so "Abc" and "aBC" match. A mismatch leaves
            // DialogResult unset and the dialog open.
            if (txtPassword.Text.ToLower() != CurrentDrugstore.Instance.EmployeePassword.ToLower())
            {
                MessageBox.Show("Senha inválida.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DialogResult = DialogResult.OK;
        }
    }
}
