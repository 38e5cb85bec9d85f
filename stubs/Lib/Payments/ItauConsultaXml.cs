// Stand-in for the bank's payment-query answer (SoftwareERP.Lib.Itau.ItauConsultaXml: the XML that
// the Itaú Shopline query page gives back): a list of PARAM entries with ID and VALUE, e.g. sitPag
// (payment situation, "00" is paid) and tipPag (payment kind). Written from 011's
// Util/PurchaseUtil.cs.
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SoftwareERP.Lib.Itau.ItauConsultaXml
{
    [XmlRoot("consulta")]
    public class consulta
    {
        [XmlArray("PARAMETER")]
        [XmlArrayItem("PARAM")]
        public List<consultaPARAM> PARAMETER = new List<consultaPARAM>();
    }

    public class consultaPARAM
    {
        [XmlAttribute]
        public string ID;

        [XmlAttribute]
        public string VALUE;
    }
}
