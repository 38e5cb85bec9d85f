/*
 * Yes or no flag written to XML as N or S; default(AnvisaBool) is No.
 */
namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common
{
    using System.Xml.Serialization;

    public enum AnvisaBool
    {
        [XmlEnum("N")] No = 0,
        [XmlEnum("S")] Yes = 1
    }
}
