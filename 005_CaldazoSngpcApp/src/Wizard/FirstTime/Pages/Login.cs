using Caldazo.Sngpc.App.Wizard.Common;

namespace Caldazo.Sngpc.App.Wizard.FirstTime.Pages
{
    /// <summary>
    /// Login na ANVISA: o e-mail e a senha de acesso ao SNGPC vão para o modelo e o controlador os
    /// confere e busca as empresas desse login.
    /// </summary>
    public partial class Login : FirstTimePageBase
    {
        public Login()
        {
            InitializeComponent();

            SetOnForward(page =>
            {
                Controller.Model.Email = txtEmail.Text.Trim();
                Controller.Model.Password = txtPassword.Text;
                Controller.SyncEnterprises();
                return null;
            });
            SetOnBack(page =>
            {
                Controller.ShowWelcomePage(Directions.Prior);
                return null;
            });
        }
    }
}
