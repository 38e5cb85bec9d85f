/*
 * Loss reasons numbered 1 to 9, where the integer value of each member matches its XML and import
 * line codes, each with a Portuguese description.
 */
namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Imports.Serializers.Attributes;

    public enum LostMotive
    {
        /// <summary>
        /// Numbering starts at 1, so default(LostMotive) is 0, which names no member and has no
        /// code in either format.
        /// </summary>
        [XmlEnum("1")]
        [ImportLineValue("1")]
        [Description("Furto / Roubo")]
        FurtoRoubo = 1,

        [XmlEnum("2")]
        [ImportLineValue("2")]
        [Description("Avaria")]
        Avaria = 2,

        [XmlEnum("3")]
        [ImportLineValue("3")]
        [Description("Vencimento")]
        Vencimento = 3,

        /// <summary>
        /// Example: import code "4" and XML code "4" both map to value 4,
        /// ApreensaoRecolhimentoPelaVisa.
        /// </summary>
        [XmlEnum("4")]
        [ImportLineValue("4")]
        [Description("Apreensão, Recolhimento pela ANVISA")]
        ApreensaoRecolhimentoPelaVisa = 4,

        [XmlEnum("5")]
        [ImportLineValue("5")]
        [Description("Perda no Processo")]
        PerdaNoProcesso = 5,

        [XmlEnum("6")]
        [ImportLineValue("6")]
        [Description("Coleta para Controle de Qualidade")]
        ColetaParaControleDeQualidade = 6,

        [XmlEnum("7")]
        [ImportLineValue("7")]
        [Description("Perda de Exclusão da Portaria 344")]
        PerdaDeExclusaoDaPortaria344 = 7,

        [XmlEnum("8")]
        [ImportLineValue("8")]
        [Description("Por Desvio de Qualidade")]
        PorDesvioDeQualidade = 8,

        [XmlEnum("9")]
        [ImportLineValue("9")]
        [Description("Recolhimento do Fabricante")]
        RecolhimentoDoFabricante = 9
    }
}
