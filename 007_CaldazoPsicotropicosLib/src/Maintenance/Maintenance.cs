namespace Caldazo.Psicotropicos.Lib.Maintenance
{
	using System.Configuration;
	using System.Web.Services;
	using System.Web.Services.Protocols;

	/// <summary>
	/// Client of the maker's maintenance web service (only the operations in use). Its address is
	/// the "Caldazo.Psicotropicos.Lib.Maintenance.Maintenance" key of the program's appSettings.
	/// </summary>
	[WebServiceBinding(Name = "MaintenanceSoap", Namespace = "http://tempuri.org/")]
	public class Maintenance : SoapHttpClientProtocol
	{
		public Maintenance()
		{
			Url = ConfigurationManager.AppSettings["Caldazo.Psicotropicos.Lib.Maintenance.Maintenance"];
		}

		/// <summary>
		/// Sends an e-mail to the maker's support.
		/// </summary>
		[SoapDocumentMethod("http://tempuri.org/SendMail", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public void SendMail(string subject, string body)
		{
			Invoke("SendMail", new object[] { subject, body });
		}
	}
}
