using System.CodeDom.Compiler;

namespace Caldazo.Sngpc.App.PsicoWebService
{
	[GeneratedCode("System.Web.Services", "4.7.2556.0")]
	public delegate void FindDoctorByCRMCompletedEventHandler(object sender, FindDoctorByCRMCompletedEventArgs e);
}
