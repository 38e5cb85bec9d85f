/*
 * Shows a login form that closes with OK only when LoginProvider accepts the trimmed e-mail and
 * the untrimmed password; otherwise it warns, clears the password and keeps the form open for
 * another try.
 */
using System;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Security
{
    /// <summary>
    /// Pede e-mail e senha e só fecha com OK quando o provedor de login os aceita.
    /// </summary>
    public partial class DlgLogin : Form
    {
        public DlgLogin()
        {
            InitializeComponent();
        }

        internal ILoginProvider LoginProvider { get; set; }

        public string Info
        {
            get { return lblInfo.Text; }
            set { lblInfo.Text = value; }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // With no LoginProvider set, every attempt is refused and the form can only be closed
            // without OK.
            if (LoginProvider != null && LoginProvider.IsValidLogin(txtUser.Text.Trim(), txtPassword.Text))
            {
                DialogResult = DialogResult.OK;
                return;
            }

            MessageBox.Show("E-mail ou senha inválidos.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            txtPassword.Clear();
            txtPassword.Focus();
        }
    }
}
