/*
 * Lets the logged-in employee set a new password. The OK handler first checks that both boxes
 * match and are not empty. It then writes the password and a new expiry date through an Employee
 * built from the LoggedEmployee singleton's ID, and copies the password back into that singleton.
 */
using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;

namespace Caldazo.Sngpc.App.Security.Passwords
{
    /// <summary>
    /// Troca a senha expirada do funcionário logado; a nova senha vale pelo prazo de expiração da
    /// configuração (MainConfig.PasswordExpirationTime).
    /// </summary>
    public partial class DlgChangePassword : Form
    {
        public DlgChangePassword()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The comparison is exact and case-sensitive. Returning without setting DialogResult
            // keeps the dialog open for another try.
            if (txtPassword.Text.Length == 0 || txtPassword.Text != txtConfirm.Text)
            {
                MessageBox.Show("A senha e a confirmação devem ser iguais e não podem ficar em branco.",
                                Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var employee = new Employee(SingletonPattern<LoggedEmployee>.Instance.EmployeeID);
            employee.Pwd = txtPassword.Text;
            // Expiry counts from midnight today, so with a 90-day PasswordExpirationTime the new
            // expiry is today's date plus 90 days, whatever the hour.
            employee.PwdExpiration = DateTime.Today.Add(SingletonPattern<MainConfig>.Instance.PasswordExpirationTime);
            employee.Update();
            SingletonPattern<LoggedEmployee>.Instance.EmployeePwd = employee.Pwd;

            DialogResult = DialogResult.OK;
        }
    }
}
