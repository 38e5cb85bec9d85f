/*
 * Medicine package units with XML codes and descriptions but no ImportLineValue; numbering starts
 * at 1, so the default value 0 names no member.
 */
namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common
{
    using System.ComponentModel;
    using System.Xml.Serialization;

    public enum MedicineMeasureUnit
    {
        [XmlEnum("1")]
        [Description("Caixa(s)")]
        Boxes = 1,

        [XmlEnum("2")]
        [Description("Frasco(s)")]
        Bottles = 2
    }
}
