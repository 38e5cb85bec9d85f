using Caldazo.Psicotropicos.Wizard;

namespace Caldazo.Sngpc.App.Wizard.FirstTime.Pages
{
    /// <summary>
    /// Primeira página: explica o cadastro e segue para o login na ANVISA.
    /// </summary>
    public partial class Welcome : FirstTimePageBase
    {
        public Welcome()
        {
            InitializeComponent();

            SetOnForward(page =>
            {
                Controller.ShowLoginPage();
                return null;
            });
        }

        public override ControlButtons Buttons
        {
            get { return ControlButtons.Next | ControlButtons.Cancel; }
        }
    }
}
