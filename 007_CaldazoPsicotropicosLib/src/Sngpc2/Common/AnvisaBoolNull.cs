/*
 * Three-state flag where Null is 0, so an unset field defaults to Null rather than No.
 */
namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common
{
    using System.Xml.Serialization;

    public enum AnvisaBoolNull
    {
        [XmlEnum("")] Null = 0,
        [XmlEnum("N")] No = 1,
        [XmlEnum("S")] Yes = 2
    }
}
