/*
 * Document types whose integer value equals both the XML code and the import line code of every
 * member, each with a Portuguese description for display.
 */
namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Imports.Serializers.Attributes;

    public enum DocumentTypes
    {
        /// <summary>
        /// Members are listed out of numeric order: 38, 39 and 40 sit among the low codes, while 3,
        /// 9 and 12 are absent, so never assume the codes are contiguous.
        /// </summary>
        [XmlEnum("1")]
        [ImportLineValue("1")]
        [Description("Carteira de Registro Profissional")]
        CarteiraDeRegistroProfissional = 1,

        [XmlEnum("2")]
        [ImportLineValue("2")]
        [Description("Carteira de Identidade")]
        CarteiraDeIdentidade = 2,

        /// <summary>
        /// Example: the code "39" from either format maps to value 39, so casting the parsed
        /// integer 39 to DocumentTypes gives this member.
        /// </summary>
        [XmlEnum("39")]
        [ImportLineValue("39")]
        [Description("Autorização Especial de Funcionamento")]
        AutorizacaoEspecialDeFuncionamento = 39,

        [XmlEnum("4")]
        [ImportLineValue("4")]
        [Description("Pedido de Autorização de Trabalho")]
        PedidoDeAutorizacaoDeTrabalho = 4,

        [XmlEnum("5")]
        [ImportLineValue("5")]
        [Description("Certidão de Nascimento")]
        CertidaoDeNascimento = 5,

        [XmlEnum("6")]
        [ImportLineValue("6")]
        [Description("Certidão de Casamento")]
        CertidaoDeCasamento = 6,

        [XmlEnum("7")]
        [ImportLineValue("7")]
        [Description("Certificado de Reservista")]
        CertificadoDeReservista = 7,

        [XmlEnum("8")]
        [ImportLineValue("8")]
        [Description("Carta Patente")]
        CartaPatente = 8,

        [XmlEnum("38")]
        [ImportLineValue("38")]
        [Description("Autorização de Funcionamento de Empresa")]
        AutorizacaoDeFuncionamentoDeEmpresa = 38,

        [XmlEnum("10")]
        [ImportLineValue("10")]
        [Description("Certificado de Dispensa de Incorporação")]
        CertificadoDeDispensaDeIncorporacao = 10,

        [XmlEnum("11")]
        [ImportLineValue("11")]
        [Description("Carteira de Identidade do Estrangeiro")]
        CarteiraDeIdentidadeDoEstrangeiro = 11,

        [XmlEnum("40")]
        [ImportLineValue("40")]
        [Description("Autorização Especial Simplificada")]
        AutorizacaoEspecialSimplificada = 40,

        [XmlEnum("13")]
        [ImportLineValue("13")]
        [Description("Passaporte")]
        Passaporte = 13,

        [XmlEnum("14")]
        [ImportLineValue("14")]
        [Description("Protocolo da Polícia Federal")]
        ProtocoloDaPoliciaFederal = 14,

        [XmlEnum("19")]
        [ImportLineValue("19")]
        [Description("Inscrição Estadual")]
        InscricaoEstadual = 19,

        [XmlEnum("20")]
        [ImportLineValue("20")]
        [Description("Inscrição Municipal")]
        InscricaoMunicipal = 20,

        [XmlEnum("21")]
        [ImportLineValue("21")]
        [Description("Alvará Licença Sanitária Municipal")]
        AlvaraLicencaSanitariaMunicipal = 21,

        [XmlEnum("22")]
        [ImportLineValue("22")]
        [Description("Alvará Licença Sanitária Estadual")]
        AlvaraLicencaSanitariaEstadual = 22,

        /// <summary>
        /// Codes jump from 22 to 50 and 62; any new member must keep its value, XmlEnum and
        /// ImportLineValue identical so that both formats and casts stay in step.
        /// </summary>
        [XmlEnum("50")]
        [ImportLineValue("50")]
        [Description("Carteira de Trabalho e Previdência Social")]
        CarteiraDeTrabalhoEPrevidenciaSocial = 50,

        [XmlEnum("62")]
        [ImportLineValue("62")]
        [Description("Cadastro Nacional de Pessoa Jurídica")]
        CadastroNacionalDePessoaJuridica = 62
    }
}
