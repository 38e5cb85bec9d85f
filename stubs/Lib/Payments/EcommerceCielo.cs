// Stand-in for the card gateway's message types (SoftwareERP.Lib.EcommerceCielo: the XML that the
// Cielo e-commerce web service takes and gives back). Only the messages and fields that 011's
// Util/PurchaseUtil.cs uses: the capture request, the transaction and the error answer. The
// gateway itself is not rebuilt.
using System.Xml.Serialization;

namespace SoftwareERP.Lib.EcommerceCielo
{
    [XmlRoot("requisicao-captura", Namespace = "http://ecommerce.cbmp.com.br")]
    public class RequisicaoCaptura
    {
        [XmlAttribute("id")]
        public string id;

        [XmlAttribute("versao")]
        public string versao;

        [XmlElement("tid")]
        public string tid;

        [XmlElement("dados-ec")]
        public DadosEc DadosEc = new DadosEc();
    }

    public class DadosEc
    {
        [XmlElement("numero")]
        public string numero;

        [XmlElement("chave")]
        public string chave;
    }

    [XmlRoot("transacao", Namespace = "http://ecommerce.cbmp.com.br")]
    public class Transacao
    {
        [XmlElement("tid")]
        public string tid;

        /// <summary>Situação da transação; 6 é capturada.</summary>
        [XmlElement("status")]
        public int status;

        [XmlElement("autorizacao")]
        public Autorizacao Autorizacao = new Autorizacao();
    }

    public class Autorizacao
    {
        [XmlElement("codigo")]
        public int codigo;

        [XmlElement("mensagem")]
        public string mensagem;
    }

    [XmlRoot("erro", Namespace = "http://ecommerce.cbmp.com.br")]
    public class Erro
    {
        [XmlElement("codigo")]
        public string codigo;

        [XmlElement("mensagem")]
        public string mensagem;
    }
}
