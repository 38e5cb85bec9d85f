/*
 * Defines the shared XML pieces of the message packs: buyer, therapeutic operation, prescriber,
 * patient, invoice and the returned validation result. Constructors leave nullable enum and number
 * properties null, and XmlSerializer omits null elements, so those fields appear only once set.
 * Where a constructor sets strings to empty, their elements are always written.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Caldazo.Psicotropicos.Lib.res.Reports;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Chemistry;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Medicine;
using IoC;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory;

namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common
{
    public class Buyer
    {
        public Buyer()
        {
            Name = DocNumber = "";
            // The document type starts filled, while the issuing body and state stay null until
            // set.
            DocTypes = DocumentTypes.CarteiraDeRegistroProfissional;
        }

        [XmlElement("nomeComprador")]
        public string Name { get; set; }

        [XmlElement("tipoDocumento")]
        public DocumentTypes? DocTypes { get; set; }
        
        [XmlElement("numeroDocumento")]
        public string DocNumber { get; set; }

        [XmlElement("orgaoExpedidor")]
        public DocumentDispatchers? DocDispatchers { get; set; }

        [XmlElement("UFEmissaoDocumento")]
        public UF? DocUF { get; set; }
    }

    /// <summary>
    /// Has no constructor, so Therapeutic starts as the enum's zero value.
    /// </summary>
    public class Operation
    {
        [XmlElement("classeTerapeutica")]
        public TherapeuticUse Therapeutic { get; set; }
    }

    public class RecipeDoctor
    {
        public RecipeDoctor()
        {
            Name = RegisterNumber = "";
        }

        [XmlElement("nomePrescritor")]
        public string Name { get; set; }
        [XmlElement("numeroRegistroProfissional")]
        public string RegisterNumber { get; set; }
        [XmlElement("conselhoProfissional")]
        public Concil? Concil { get; set; }
        [XmlElement("UFConselho")]
        public UF? UF { get; set; }
    }

    public class Patient
    {
        public Patient()
        {
            Name = Cid = "";
        }

        [XmlElement("nome")]
        public string Name { get; set; }
        
        /// <summary>
        /// Age is nullable, so a patient without an age writes no idade element; AgeUnit behaves
        /// the same way.
        /// </summary>
        [XmlElement("idade")]
        public int? Age { get; set; }
        
        [XmlElement("unidadeIdade")]
        public AgeUnit? AgeUnit { get; set; }
        
        [XmlElement("sexo")]
        public Gender? Gender { get; set; }
        
        [XmlElement("cid")]
        public string Cid { get; set; }
    }

    public class TicketSale
    {
        public TicketSale()
        {
            CnpjOrigin = CnpjDestiny = Number = "";
            Op = TicketSaleOp.Purchase;
        }

        [XmlElement("numeroNotaFiscal")]
        public string Number { get; set; }
        
        [XmlElement("tipoOperacaoNotaFiscal")]
        public TicketSaleOp Op { get; set; }
        
        /// <summary>
        /// DataType "date" writes only the calendar date and drops the time part of Date.
        /// </summary>
        [XmlElement("dataNotaFiscal", DataType = "date")]
        public DateTime Date { get; set; }
        
        [XmlElement("cnpjOrigem")]
        public string CnpjOrigin { get; set; }
        
        [XmlElement("cnpjDestino")]
        public string CnpjDestiny { get; set; }
    }

    /// <summary>
    /// Has no constructor, so Hash and Descriptions are null on a new object.
    /// </summary>
    public class ReturnInfo
    {
        [XmlElement("hash")]
        public string Hash { get; set; }

        [XmlElement("dataInicioRetorno", DataType = "date")]
        public DateTime StartDate { get; set; }

        [XmlElement("dataFimRetorno", DataType = "date")]
        public DateTime EndDate { get; set; }

        [XmlElement("dataTransmissao", DataType = "date")]
        public DateTime TransmissionDate { get; set; }

        [XmlElement("dataValidacao", DataType = "date")]
        public DateTime ValidationDate { get; set; }

        /// <summary>
        /// An array under XmlElement becomes one descricaoValidacao element per string, with no
        /// wrapping element.
        /// </summary>
        [XmlElement("descricaoValidacao")]
        public string[] Descriptions { get; set; }
        
        /// <summary>
        /// Uses AnvisaBool rather than the AnvisaBoolNull type used for the extended-use flag.
        /// </summary>
        [XmlElement("validado")]
        public AnvisaBool Validated { get; set; }
    }
}
