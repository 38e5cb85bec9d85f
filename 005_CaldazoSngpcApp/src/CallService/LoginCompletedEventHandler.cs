using System.CodeDom.Compiler;

namespace Caldazo.Sngpc.App.CallService
{
	[GeneratedCode("System.Web.Services", "4.0.30319.17929")]
	public delegate void LoginCompletedEventHandler(object sender, LoginCompletedEventArgs e);
}
