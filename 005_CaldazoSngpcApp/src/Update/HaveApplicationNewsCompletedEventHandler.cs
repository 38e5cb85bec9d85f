using System.CodeDom.Compiler;

namespace Caldazo.Sngpc.App.Update
{
	[GeneratedCode("System.Web.Services", "4.0.30319.17929")]
	public delegate void HaveApplicationNewsCompletedEventHandler(object sender, HaveApplicationNewsCompletedEventArgs e);
}
