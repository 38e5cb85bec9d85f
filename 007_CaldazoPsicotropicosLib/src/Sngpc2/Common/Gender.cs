/*
 * Genders with a separate code for XML, for import lines and for display.
 */
namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Imports.Serializers.Attributes;

    public enum Gender
    {
        /// <summary>
        /// Male is 0 in code, "1" in XML and "M" in import lines; default(Gender) is therefore
        /// Male.
        /// </summary>
        [XmlEnum("1")]
        [ImportLineValue("M")]
        [Description("Masculino")]
        Male = 0,
        
        [XmlEnum("2")]
        [ImportLineValue("F")]
        [Description("Feminino")]
        Female = 1
    }
}
