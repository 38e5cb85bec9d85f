/*
 * Runs a modal wizard that opens on a welcome page and moves forward to a questions page, with
 * this object as the state both pages share. It holds the email and password required by the
 * login-model interface and builds a confirmation text from them.
 */
using System.Text;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Wizard;
using Caldazo.Sngpc.App.Singleton;
using Caldazo.Sngpc.App.Wizard.Common;

namespace Caldazo.Sngpc.App.Wizard.Exporter
{
	public class ExporterData : IAnvisaLoginModel
	{
		public DialogResult ShowWizard()
		{
			using (var w = new DlgSimpleWizard())
			{
				w.Text = "Assistente de Cadastro Inicial";
				var welcome = new PageWelcome();
				welcome.State = this;
				// The questions page is created only when the user goes forward. It takes its
				// model from the welcome page's State, which was set to this object just above.
				welcome.SetOnForward((page) =>
				{
					var questions = new PageQuestions();
					questions.Model = (ExporterData)page.State;

					return questions;
				});
				w.ShowPage(welcome, false);
				// Blocks until the wizard closes; the using block disposes it after the result is
				// returned.
				return w.ShowDialog();
			}
		}
		#region IAnvisaLoginModel Members

		public string Email { get; set; }
		public string Password { get; set; }

		#endregion

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendLine("Seu estoque foi enviado com sucesso.");
			sb.AppendLine("");
			// The CNPJ comes from the shared drugstore singleton, not from this object; a null
			// Email prints as empty.
			sb.AppendLine(string.Format("CNPJ: {0}", CurrentDrugstore.Instance.CompanyCNPJ));
			sb.AppendLine(string.Format("Email: {0}", Email));
			sb.AppendLine("");
			sb.AppendLine("");
			sb.AppendLine("Em caso de problemas, dúvidas ou sugestões entre em contato através de:");
			sb.AppendLine("http://www.suporte-farmacia.example/contatos.aspx");

			return sb.ToString();
		}
	}
}
