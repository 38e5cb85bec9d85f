using Caldazo.Psicotropicos.Wizard;

namespace Caldazo.Sngpc.App.Wizard.Exporter
{
	/// <summary>
	/// Primeira página do envio do estoque: explica o envio; o que vem depois é definido por quem a mostra.
	/// </summary>
	public partial class PageWelcome : WizardPageControl
	{
		public PageWelcome()
		{
			InitializeComponent();
		}

		public override ControlButtons Buttons
		{
			get { return ControlButtons.Next | ControlButtons.Cancel; }
		}
	}
}
