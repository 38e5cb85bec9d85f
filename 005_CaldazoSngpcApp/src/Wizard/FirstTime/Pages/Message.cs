using System.Windows.Forms;
using Caldazo.Psicotropicos.Wizard;

namespace Caldazo.Sngpc.App.Wizard.FirstTime.Pages
{
    /// <summary>
    /// Última página: o cadastro foi gravado; Concluir fecha o assistente.
    /// </summary>
    public partial class Message : FirstTimePageBase
    {
        public Message()
        {
            InitializeComponent();
        }

        public override ControlButtons Buttons
        {
            get { return ControlButtons.Finish; }
        }

        private void lnkContacts_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Controller.OpenContactsOnBrowser();
        }
    }
}
