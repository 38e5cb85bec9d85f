using System.IO;
using System.Text;

namespace SoftwareERP.Lib.Web.Util
{
    /// <summary>
    /// Lê uma página HTML recebida: a codificação vem da marca de ordem de bytes, ou Latin-1
    /// (a das páginas dos serviços de pagamento) quando não há marca.
    /// </summary>
    public class HTMLReader : StreamReader
    {
        public HTMLReader(Stream stream)
            : base(stream, Encoding.GetEncoding("ISO-8859-1"), true)
        {
        }
    }
}
