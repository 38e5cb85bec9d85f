using System.CodeDom.Compiler;
using System.ComponentModel;

namespace Caldazo.Sngpc.App.PsicoWebService
{
	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public delegate void MSyncCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}
