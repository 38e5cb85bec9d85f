using System;
using Caldazo.Psicotropicos.Wizard;

namespace Caldazo.Sngpc.App.Wizard.Exporter
{
	/// <summary>
	/// Pede o e-mail e a senha de acesso ao SNGPC, que ficam no modelo do envio; Concluir fecha o
	/// assistente.
	/// </summary>
	public partial class PageQuestions : WizardPageControl
	{
		public PageQuestions()
		{
			InitializeComponent();
		}

		public ExporterData Model { get; set; }

		public override ControlButtons Buttons
		{
			get { return ControlButtons.Back | ControlButtons.Finish | ControlButtons.Cancel; }
		}

		private void txtEmail_TextChanged(object sender, EventArgs e)
		{
			Model.Email = txtEmail.Text.Trim();
		}

		private void txtPassword_TextChanged(object sender, EventArgs e)
		{
			Model.Password = txtPassword.Text;
		}
	}
}
