using System.Configuration;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Caldazo.Sngpc.App.CallService
{
	/// <summary>
	/// Cliente do serviço web de chamados de suporte do fabricante (só as operações usadas). O
	/// endereço vem da chave "Caldazo.Sngpc.App.CallService.CallService" das appSettings do programa.
	/// </summary>
	[WebServiceBinding(Name = "CallServiceSoap", Namespace = "http://tempuri.org/")]
	public class CallService : SoapHttpClientProtocol
	{
		public CallService()
		{
			Url = ConfigurationManager.AppSettings["Caldazo.Sngpc.App.CallService.CallService"];
		}

		[SoapDocumentMethod("http://tempuri.org/GetCustomerCalls", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public DataSet GetCustomerCalls(string email, long licenseId)
		{
			object[] results = Invoke("GetCustomerCalls", new object[] { email, licenseId });
			return (DataSet)results[0];
		}
	}
}
