/*
 * Chemistry measure units carrying an XML code, a description and an abbreviation, with no import
 * line code.
 */
namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Attributes;

    public enum ChemistryMeasureUnit
    {
        /// <summary>
        /// Numbering starts at 1, so default(ChemistryMeasureUnit) is 0, which names no member and
        /// has no XmlEnum code.
        /// </summary>
        [XmlEnum("1")]
        [Description("Gramas")]
        [Abbrev("G")]
        Gram = 1,

        [XmlEnum("2")]
        [Description("Mililitros")]
        [Abbrev("ML")]
        Milliliter = 2,

        [XmlEnum("3")]
        [Description("Unidades")]
        [Abbrev("UND")]
        Unit = 3
    }
}
