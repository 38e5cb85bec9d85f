/*
 * Age units with a separate code for XML, for import lines and for display.
 */
namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Imports.Serializers.Attributes;

    public enum AgeUnit
    {
        /// <summary>
        /// Worked example: Years is 0 in code, writes "1" in XML and reads "0" from an import line,
        /// so the two codes must not be swapped.
        /// </summary>
        [XmlEnum("1")] 
        [ImportLineValue("0")]
        [Description("Ano(s)")] Years = 0,
        [XmlEnum("2")] 
        [ImportLineValue("1")]
        [Description("Mes(es)")] Months = 1
    }
}
