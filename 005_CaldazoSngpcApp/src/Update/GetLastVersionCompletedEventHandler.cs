using System.CodeDom.Compiler;

namespace Caldazo.Sngpc.App.Update
{
	[GeneratedCode("System.Web.Services", "4.0.30319.17929")]
	public delegate void GetLastVersionCompletedEventHandler(object sender, GetLastVersionCompletedEventArgs e);
}
