using Caldazo.Psicotropicos.Lib.Imports;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;
using TalnoZa;
using TalnoZa.Attributes;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common
{
    /// <summary>
    /// Enum que específica a unidade de cálculo na preparação dos medicamentos que devem ser preenchidos no elemento PosologiaUnidadeMedida do arquivo SNGPC .
    /// </summary>
    public enum PharmacotechniqueMeasureUnit
    {
        /// <summary>
        /// Gramas
        /// </summary>
        [XmlEnum("1")]
        [Description("Gramas")]
        Gram = 1,

        /// <summary>
        /// Capsulas
        /// </summary>
        [XmlEnum("2")]
        [Description("Capsulas")]
        Capsule = 2,

        /// <summary>
        /// Pilulas
        /// </summary>
        [XmlEnum("3")]
        [Description("Pilulas")]
        Pill = 3,

        /// <summary>
        /// Mililitros
        /// </summary>
        [XmlEnum("4")]
        [Description("Mililitros")]
        Milliliter = 4,
    }

    /// <summary>
    /// The numeric value, the XML code and the import-line code are kept equal for every member. A
    /// new member should keep all three in step so casts and both serializers agree.
    /// </summary>
    public enum RecipeType
    {
        /// <summary>
        /// The Description text, not the member name, is what a user sees for this kind.
        /// </summary>
        [XmlEnum("1")]
        [ImportLineValue("1")]
        [Description("Receita Branca")]
        SpecialControl = 1,

        [XmlEnum("2")]
        [ImportLineValue("2")]
        [Description("Notificação Azul")]
        B = 2,

        [XmlEnum("3")]
        [ImportLineValue("3")]
        [Description("Notificação Branca")]
        Special = 3,

        [XmlEnum("4")]
        [ImportLineValue("4")]
        [Description("Notificação Amarela")]
        A = 4,

        /// <summary>
        /// This is the highest code, 5. An XML or import value outside 1 to 5 matches no member.
        /// </summary>
        [XmlEnum("5")]
        [ImportLineValue("5")]
        [Description("Receita Antimicrobiano em 2 vias")]
        Antibiotics = 5
    }

    /// <summary>
    /// The XML codes run in reverse of the member order and neither member has an explicit value,
    /// so Psychotropics is 0 in code but written as "2", and Antibiotics is 1 but written as "1".
    /// Never cast the enum to int to get the XML code, and inserting or reordering members changes
    /// the stored integers but not the XML.
    /// </summary>
    public enum TherapeuticUse
    {
        /// <summary>
        /// Serialized as "2" while its numeric value is 0.
        /// </summary>
        [XmlEnum("2")]
        [Description("Psicotrópico(s)")]
        Psychotropics,

        /// <summary>
        /// Serialized as "1" while its numeric value is 1.
        /// </summary>
        [XmlEnum("1")]
        [Description("Antibiótico(s)")]
        Antibiotics
    }

    /// <summary>
    /// Uses ImportLineEnumDescription rather than Description, so lookups that read Description
    /// find no text here. XML and import codes both equal the numeric value.
    /// </summary>
    public enum TicketSaleOp
    {
        /// <summary>
        /// Purchase is written as "1" in both XML and import lines.
        /// </summary>
        [XmlEnum("1")]
        [ImportLineValue("1")]
        [ImportLineEnumDescription("Op. de Nota Fiscal de Compra")]
        Purchase = 1,

        [XmlEnum("2")]
        [ImportLineValue("2")]
        [ImportLineEnumDescription("Op. de Nota Fiscal de Transferência")]
        Transfer = 2,

        /// <summary>
        /// Sell is the highest code, 3. Any other input value matches no member.
        /// </summary>
        [XmlEnum("3")]
        [ImportLineValue("3")]
        [ImportLineEnumDescription("Op. de Nota Fiscal de Venda")]
        Sell = 3
    }

    /// <summary>
    /// Enum com os códigos dos estados
    /// http://www.ibge.gov.br/home/geociencias/areaterritorial/area.shtm?sigla=&info=1
    /// </summary>
    public enum UF
    {
        /// <summary>
        /// Acre
        /// </summary>
        [Description("Acre")]
        [Abbreviation("AC")]
        AC = 0,

        /// <summary>
        /// Alagoas
        /// </summary>
        [Description("Alagoas")]
        [Abbreviation("AL")]
        AL = 1,

        /// <summary>
        /// Amazonas
        /// </summary>
        [Description("Amazonas")]
        [Abbreviation("AM")]
        AM = 2,

        /// <summary>
        /// Amapá
        /// </summary>
        [Abbreviation("AP")]
        [Description("Amapá")]
        AP = 3,

        /// <summary>
        /// Bahia
        /// </summary>
        [Description("Bahia")]
        [Abbreviation("BA")]
        BA = 4,

        /// <summary>
        /// Ceará
        /// </summary>
        [Description("Ceará")]
        [Abbreviation("CE")]
        CE = 5,

        /// <summary>
        /// Distrito Federal
        /// </summary>
        [Description("Distrito Federal")]
        [Abbreviation("DF")]
        DF = 6,

        /// <summary>
        /// Espírito Santo
        /// </summary>
        [Description("Espírito Santo")]
        [Abbreviation("ES")]
        ES = 7,

        /// <summary>
        /// Goiás
        /// </summary>
        [Description("Goiás")]
        [Abbreviation("GO")]
        GO = 8,

        /// <summary>
        /// Maranhão
        /// </summary>
        [Description("Maranhão")]
        [Abbreviation("MA")]
        MA = 9,

        /// <summary>
        /// Minas Gerais
        /// </summary>
        [Description("Minas Gerais")]
        [Abbreviation("MG")]
        MG = 10,

        /// <summary>
        /// Mato Grosso do Sul
        /// </summary>
        [Description("Mato Grosso do Sul")]
        [Abbreviation("MS")]
        MS = 11,

        /// <summary>
        /// Mato Grosso
        /// </summary>
        [Description("Mato Grosso")]
        [Abbreviation("MT")]
        MT = 12,

        /// <summary>
        /// Pará
        /// </summary>
        [Description("Pará")]
        [Abbreviation("PA")]
        PA = 13,

        /// <summary>
        /// Paraíba
        /// </summary>
        [Description("Paraíba")]
        [Abbreviation("PB")]
        PB = 14,

        /// <summary>
        /// Pernambuco
        /// </summary>
        [Description("Pernambuco")]
        [Abbreviation("PE")]
        PE = 15,

        /// <summary>
        /// Piauí
        /// </summary>
        [Description("Piauí")]
        [Abbreviation("PI")]
        PI = 16,

        /// <summary>
        /// Paraná
        /// </summary>
        [Description("Paraná")]
        [Abbreviation("PR")]
        PR = 17,

        /// <summary>
        /// Rio de Janeiro
        /// </summary>
        [Description("Rio de Janeiro")]
        [Abbreviation("RJ")]
        RJ = 18,

        /// <summary>
        /// Rio Grande do Norte
        /// </summary>
        [Description("Rio Grande do Norte")]
        [Abbreviation("RN")]
        RN = 19,

        /// <summary>
        /// Rondônia
        /// </summary>
        [Description("Rondônia")]
        [Abbreviation("RO")]
        RO = 20,

        /// <summary>
        /// Roraima
        /// </summary>
        [Description("Roraima")]
        [Abbreviation("RR")]
        RR = 21,

        /// <summary>
        /// Rio Grande do Sul
        /// </summary>
        [Description("Rio Grande do Sul")]
        [Abbreviation("RS")]
        RS = 22,

        /// <summary>
        /// Santa Catarina
        /// </summary>
        [Description("Santa Catarina")]
        [Abbreviation("SC")]
        SC = 23,

        /// <summary>
        /// Sergipe
        /// </summary>
        [Description("Sergipe")]
        [Abbreviation("SE")]
        SE = 24,

        /// <summary>
        /// São Paulo
        /// </summary>
        [Description("São Paulo")]
        [Abbreviation("SP")]
        SP = 25,

        /// <summary>
        /// Tocantins
        /// </summary>
        [Description("Tocantins")]
        [Abbreviation("TO")]
        TO = 26
    }

    /// <summary>
    /// Each member uses two code systems: XML uses "1"/"2" and import lines use "0"/"1". Human is
    /// XML "1" but import "0", so a value read from an import line must not be reused as an XML
    /// code, or the reverse.
    /// </summary>
    public enum UseType
    {
        /// <summary>
        /// Import lines carry "0" for this member, one less than its XML code and numeric value.
        /// </summary>
        [XmlEnum("1")]
        [ImportLineValue("0")]
        [Description("Humano")]
        Human = 1,

        /// <summary>
        /// Import lines carry "1" for this member while XML carries "2".
        /// </summary>
        [XmlEnum("2")]
        [ImportLineValue("1")]
        [Description("Veterinario")]
        Vet = 2
    }
}
