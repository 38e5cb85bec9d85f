using System.Configuration;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace Caldazo.Sngpc.App.PsicoWebService
{
	/// <summary>
	/// Cliente do serviço web de produtos do fabricante (base participativa de substâncias e
	/// medicamentos; só as operações usadas). O endereço vem da chave
	/// "Caldazo.Sngpc.App.PsicoWebService.Psicotropicos" das appSettings do programa.
	/// </summary>
	[WebServiceBinding(Name = "PsicotropicosSoap", Namespace = "http://tempuri.org/")]
	public class Psicotropicos : SoapHttpClientProtocol
	{
		public Psicotropicos()
		{
			Url = ConfigurationManager.AppSettings["Caldazo.Sngpc.App.PsicoWebService.Psicotropicos"];
		}

		[SoapDocumentMethod("http://tempuri.org/GetChemistryCount", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public long GetChemistryCount()
		{
			object[] results = Invoke("GetChemistryCount", new object[0]);
			return (long)results[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetChemistryList", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public DataSet GetChemistryList(long offset, int limit, int status)
		{
			object[] results = Invoke("GetChemistryList", new object[] { offset, limit, status });
			return (DataSet)results[0];
		}

		[SoapDocumentMethod("http://tempuri.org/UpdateChemistryList", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public long UpdateChemistryList(DataSet chemistries, long collaboratorId)
		{
			object[] results = Invoke("UpdateChemistryList", new object[] { chemistries, collaboratorId });
			return (long)results[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetMedicineCount", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public long GetMedicineCount()
		{
			object[] results = Invoke("GetMedicineCount", new object[0]);
			return (long)results[0];
		}

		[SoapDocumentMethod("http://tempuri.org/GetMedicineList", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public DataSet GetMedicineList(long offset, int limit, int status)
		{
			object[] results = Invoke("GetMedicineList", new object[] { offset, limit, status });
			return (DataSet)results[0];
		}
	}
}
