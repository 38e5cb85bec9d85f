// Part of the stand-in for the outside servers (stubs/Servers): reads a SOAP 1.1 call (the
// operation and its parameters) and writes its answer, for the maker's services' handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Xml;

namespace Stubs.Servers
{
    public class SoapCall
    {
        public string Operation;
        public string Namespace;
        public readonly Dictionary<string, string> Parameters = new Dictionary<string, string>();

        public static SoapCall Read(HttpListenerContext context)
        {
            var request = new XmlDocument();
            request.Load(context.Request.InputStream);
            var operation = request.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")
                                   .Cast<XmlElement>().SelectMany(x => x.ChildNodes.OfType<XmlElement>()).First();

            var call = new SoapCall { Operation = operation.LocalName, Namespace = operation.NamespaceURI };
            foreach (var parameter in operation.ChildNodes.OfType<XmlElement>())
                call.Parameters[parameter.LocalName] = parameter.InnerText;
            return call;
        }

        public string this[string name]
        {
            get { string value; return Parameters.TryGetValue(name, out value) ? value : ""; }
        }

        /// <summary>
        /// The answer; a null result answers an operation that returns nothing.
        /// </summary>
        public void Answer(HttpListenerContext context, string result)
        {
            var response = string.Format(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                "<{0}Response xmlns=\"{1}\">{2}</{0}Response></soap:Body></soap:Envelope>",
                Operation, Namespace, result == null ? "" : string.Format("<{0}Result>{1}</{0}Result>", Operation, SecurityElement.Escape(result)));
            StandInServer.Write(context.Response, 200, "text/xml", response);
        }

        public void Unknown(HttpListenerContext context)
        {
            // A plain-text 500, where a SOAP 1.1 service reports a failed call as a 500 carrying a
            // soap:Fault envelope.
            StandInServer.Write(context.Response, 500, "text/plain", "Operação desconhecida: " + Operation);
        }
    }
}
