using System.Configuration;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Caldazo.Sngpc.App.Update
{
	/// <summary>
	/// Cliente do serviço web de atualizações do fabricante (só as operações usadas). O endereço
	/// vem da chave "Caldazo.Sngpc.App.Update.Updater" das appSettings do programa.
	/// </summary>
	[WebServiceBinding(Name = "UpdaterSoap", Namespace = "http://tempuri.org/")]
	public class Updater : SoapHttpClientProtocol
	{
		public Updater()
		{
			Url = ConfigurationManager.AppSettings["Caldazo.Sngpc.App.Update.Updater"];
		}

		[SoapDocumentMethod("http://tempuri.org/HaveApplicationNews", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public bool HaveApplicationNews(string appNamespace, string infoKey)
		{
			object[] results = Invoke("HaveApplicationNews", new object[] { appNamespace, infoKey });
			return (bool)results[0];
		}
	}
}
