// Part of the stand-in for the outside servers (stubs/Servers): the SOAP 1.1 calls of the maker's
// services whose parameters and results are DataSets (as .NET web services write them: the
// schema followed by the diffgram).
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Xml;

namespace Stubs.Servers
{
    /// <summary>
    /// Reads the SOAP request once and treats the first element inside its Body as the operation,
    /// whose child elements are the parameters; DataSet parameters are rebuilt from schema and
    /// diffgram, and Answer returns a DataSet or an escaped value inside
    /// &lt;operation&gt;Response/&lt;operation&gt;Result.
    /// </summary>
    public class DataSetSoap
    {
        private readonly XmlElement _operation;

        public DataSetSoap(HttpListenerContext context)
        {
            var request = new XmlDocument();
            request.Load(context.Request.InputStream);
            _operation = request.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")
                                .Cast<XmlElement>().SelectMany(x => x.ChildNodes.OfType<XmlElement>()).First();
        }

        public string Operation
        {
            get { return _operation.LocalName; }
        }

        public XmlElement Parameter(string name)
        {
            return _operation.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == name);
        }

        public string Text(string name)
        {
            var parameter = Parameter(name);
            return parameter == null ? "" : parameter.InnerText;
        }

        public long Number(string name)
        {
            return long.Parse(Text(name));
        }

        /// <summary>
        /// The DataSet sent in that parameter; its table is empty when nothing was sent.
        /// </summary>
        public DataSet DataSet(string name)
        {
            var dataSet = new DataSet();
            var parameter = Parameter(name);
            var schema = parameter == null ? null : parameter.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "schema");
            var diffgram = parameter == null ? null : parameter.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "diffgram");
            if (schema != null)
                dataSet.ReadXmlSchema(new XmlNodeReader(schema));
            if (diffgram != null)
                dataSet.ReadXml(new XmlNodeReader(diffgram), XmlReadMode.DiffGram);
            return dataSet;
        }

        public void Answer(HttpListenerContext context, object result)
        {
            string xml;
            var dataSet = result as DataSet;
            if (dataSet != null)
            {
                // In the answer's namespace, so that its rows are read as the schema's.
                dataSet.Namespace = _operation.NamespaceURI;
                var schema = new StringWriter();
                using (var writer = XmlWriter.Create(schema, new XmlWriterSettings { OmitXmlDeclaration = true }))
                    dataSet.WriteXmlSchema(writer);
                var diffgram = new StringWriter();
                using (var writer = XmlWriter.Create(diffgram, new XmlWriterSettings { OmitXmlDeclaration = true }))
                    dataSet.WriteXml(writer, XmlWriteMode.DiffGram);
                xml = schema.ToString() + diffgram.ToString();
            }
            else
            {
                xml = SecurityElement.Escape(Convert.ToString(result, System.Globalization.CultureInfo.InvariantCulture));
            }

            var response = string.Format(
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                "<{0}Response xmlns=\"{1}\"><{0}Result>{2}</{0}Result></{0}Response></soap:Body></soap:Envelope>",
                Operation, _operation.NamespaceURI, xml);
            StandInServer.Write(context.Response, 200, "text/xml", response);
        }

        public void Unknown(HttpListenerContext context)
        {
            // An unknown operation gets a plain-text 500 here, whereas an ASP.NET web service
            // answers with a SOAP fault.
            StandInServer.Write(context.Response, 500, "text/plain", "Operação desconhecida: " + Operation);
        }
    }
}
