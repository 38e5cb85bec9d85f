using System.CodeDom.Compiler;

namespace Caldazo.Sngpc.App.CustomerService
{
	[GeneratedCode("System.Web.Services", "4.0.30319.17929")]
	public delegate void UpdateSendSngpcInfoCompletedEventHandler(object sender, UpdateSendSngpcInfoCompletedEventArgs e);
}
