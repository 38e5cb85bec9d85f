using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;

namespace Caldazo.Sngpc.App.Security.Passwords
{
    /// <summary>
    /// Confirma uma alteração de dados pedindo de novo a senha do funcionário logado.
    /// </summary>
    public partial class DlgMasterPassword : Form
    {
        public DlgMasterPassword()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (txtPassword.Text.ToLower() == (SingletonPattern<LoggedEmployee>.Instance.EmployeePwd ?? string.Empty).ToLower())
            {
                DialogResult = DialogResult.OK;
                return;
            }

            MessageBox.Show("Senha inválida.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtPassword.Clear();
            txtPassword.Focus();
        }
    }
}
