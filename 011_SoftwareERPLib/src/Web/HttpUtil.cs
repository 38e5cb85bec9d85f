using System.Web;

namespace SoftwareERP.Lib.Web
{
    public class HttpUtil
    {
        /// <summary>
        /// Endereço da aplicação web em execução, terminado em "/" (ex.: http://servidor/Ore/Control/).
        /// Fora de uma requisição web (tarefas agendadas) é o endereço da aplicação de controle.
        /// </summary>
        public static string GetApplicationUrl()
        {
            HttpContext objContext = HttpContext.Current;

            if (objContext == null)
            {
                return Constants.CallServiceUrl.ControlURL;
            }

            HttpRequest objRequest = objContext.Request;
            return objRequest.Url.GetLeftPart(System.UriPartial.Authority) + objRequest.ApplicationPath.TrimEnd('/') + "/";
        }
    }
}
