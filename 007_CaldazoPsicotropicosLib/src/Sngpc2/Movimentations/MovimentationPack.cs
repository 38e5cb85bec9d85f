/*
 * Describes the SNGPC movements message for XmlSerializer. MovimentationPack is the root element
 * in the urn:sngpc-schema namespace. It holds a header with the sender's identifiers and the
 * period, and a body split into medicine and chemistry movements. Each movement kind is an array
 * of entries, one per invoice, sale, transfer or loss, each with its items and date. The
 * attributes fix every element name, so renaming a property leaves the XML unchanged, while
 * changing an XmlElement name changes it.
 */
using System;
using System.Xml.Serialization;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Chemistry;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Chemistry.Base;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Medicine;
using Caldazo.Psicotropicos.Lib.Sngpc2.Movimentations.Chemistry;
using Caldazo.Psicotropicos.Lib.Sngpc2.Movimentations.Medicine;

namespace Caldazo.Psicotropicos.Lib.Sngpc2.Movimentations
{
    /// <summary>
    /// The SNGPC movements message (mensagemSNGPC): the header with the sender and the period,
    /// and the body with the medicines' and the chemistries' movements.
    /// </summary>
    [XmlRoot(ElementName = "mensagemSNGPC", Namespace = "urn:sngpc-schema", IsNullable = true)]
    public class MovimentationPack
    {
        public MovimentationPack()
        {
            // Header and Body are created up front, so a new pack always writes both elements and
            // callers can fill them without null checks.
            Header = new MovimentationHeader();
            Body = new MovimentationBody();
        }

        [XmlElement("cabecalho")]
        public MovimentationHeader Header { get; set; }
        [XmlElement("corpo")]
        public MovimentationBody Body { get; set; }
    }

    public class MovimentationHeader
    {
        /// <summary>
        /// The CNPJ and the CPF are plain strings, written exactly as set.
        /// </summary>
        [XmlElement("cnpjEmissor")]
        public string Cnpj { get; set; }

        [XmlElement("cpfTransmissor")]
        public string Cpf { get; set; }

        /// <summary>
        /// DataType "date" writes only the date part, so any time of day on StartDate or EndDate is
        /// dropped from the XML.
        /// </summary>
        [XmlElement("dataInicio", DataType = "date")]
        public DateTime StartDate { get; set; }

        [XmlElement("dataFim", DataType = "date")]
        public DateTime EndDate { get; set; }
    }

    public class MovimentationBody
    {
        public MovimentationBody()
        {
            // Both groups exist from the start, so medicamentos and insumos are always written,
            // even when all their arrays are null.
            Medicines = new MedicineMovimentations();
            Chemistries = new ChemistryMovimentations();
        }

        [XmlElement("medicamentos")]
        public MedicineMovimentations Medicines { get; set; }
        [XmlElement("insumos")]
        public ChemistryMovimentations Chemistries { get; set; }
    }

    /// <summary>
    /// Each array carries XmlElement, so its entries appear as repeated sibling elements with no
    /// wrapper, and a null array writes nothing. The element names are what tell purchases, sales,
    /// transfers and losses apart.
    /// </summary>
    public class MedicineMovimentations
    {
        [XmlElement("entradaMedicamentos")]
        public MedicinePurchase[] Purchases { get; set; }
        [XmlElement("saidaMedicamentoVendaAoConsumidor")]
        public MedicineSell[] Sells { get; set; }
        [XmlElement("saidaMedicamentoTransferencia")]
        public MedicineTransfer[] Transfers { get; set; }
        [XmlElement("saidaMedicamentoPerda")]
        public MedicineLost[] Losts { get; set; }
    }

    /// <summary>
    /// Same layout as MedicineMovimentations, using the insumo element names.
    /// </summary>
    public class ChemistryMovimentations
    {
        [XmlElement("entradaInsumos")]
        public ChemistryPurchase[] Purchases { get; set; }
        [XmlElement("saidaInsumoVendaAoConsumidor")]
        public ChemistrySell[] Sells { get; set; }
        [XmlElement("saidaInsumoTransferencia")]
        public ChemistryTransfer[] Transfers { get; set; }
        [XmlElement("saidaInsumoPerda")]
        public ChemistryLost[] Losts { get; set; }
    }
}

namespace Caldazo.Psicotropicos.Lib.Sngpc2.Movimentations.Medicine
{
    /// <summary>
    /// One purchase invoice: its medicines and the day they were received.
    /// </summary>
    public class MedicinePurchase
    {
        [XmlElement("notaFiscalEntradaMedicamento")]
        public TicketSale TicketSale { get; set; }
        [XmlElement("medicamentoEntrada")]
        public MedicinePurchaseItem[] Items { get; set; }
        [XmlElement("dataRecebimentoMedicamento", DataType = "date")]
        public DateTime Date { get; set; }
    }

    /// <summary>
    /// One sale to a consumer: the prescription, its prescriber, the buyer, the patient and the
    /// medicines sold on that prescription.
    /// </summary>
    public class MedicineSell
    {
        [XmlElement("tipoReceituarioMedicamento")]
        public RecipeType RecipeType { get; set; }
        [XmlElement("numeroNotificacaoMedicamento")]
        public string RecipeNumber { get; set; }
        [XmlElement("dataPrescricaoMedicamento", DataType = "date")]
        public DateTime RecipeDate { get; set; }
        [XmlElement("prescritorMedicamento")]
        public RecipeDoctor Doctor { get; set; }
        [XmlElement("usoMedicamento")]
        public UseType UseType { get; set; }
        [XmlElement("compradorMedicamento")]
        public Buyer Buyer { get; set; }
        /// <summary>
        /// Buyer and Patient are separate elements; a null one is left out of the XML.
        /// </summary>
        [XmlElement("pacienteMedicamento")]
        public Patient Patient { get; set; }
        [XmlElement("medicamentoVenda")]
        public MedicineSellItem[] Items { get; set; }
        /// <summary>
        /// The sale date is kept apart from RecipeDate, the date of the prescription; both are
        /// written as dates only.
        /// </summary>
        [XmlElement("dataVendaMedicamento", DataType = "date")]
        public DateTime Date { get; set; }
    }

    public class MedicineTransfer
    {
        [XmlElement("notaFiscalTransferenciaMedicamento")]
        public TicketSale TicketSale { get; set; }
        [XmlElement("medicamentoTransferencia")]
        public MedicineTransferItem[] Items { get; set; }
        [XmlElement("dataTransferenciaMedicamento", DataType = "date")]
        public DateTime Date { get; set; }
    }

    public class MedicineLost
    {
        [XmlElement("motivoPerdaMedicamento")]
        public LostMotive Motive { get; set; }
        [XmlElement("medicamentoPerda")]
        public MedicineLostItem[] Items { get; set; }
        [XmlElement("dataPerdaMedicamento", DataType = "date")]
        public DateTime Date { get; set; }
    }
}

namespace Caldazo.Psicotropicos.Lib.Sngpc2.Movimentations.Chemistry
{
    /// <summary>
    /// One purchase invoice of chemistries, with the items received and the day of receipt.
    /// </summary>
    public class ChemistryPurchase
    {
        [XmlElement("notaFiscalEntradaInsumo")]
        public TicketSale TicketSale { get; set; }
        [XmlElement("insumoEntrada")]
        public ChemistryPurchaseItem[] Items { get; set; }
        [XmlElement("dataRecebimentoInsumo", DataType = "date")]
        public DateTime Date { get; set; }
    }

    /// <summary>
    /// Mirrors MedicineSell with the insumo element names; its items are the substances sold on the
    /// prescription.
    /// </summary>
    public class ChemistrySell
    {
        [XmlElement("tipoReceituarioInsumo")]
        public RecipeType RecipeType { get; set; }
        [XmlElement("numeroNotificacaoInsumo")]
        public string RecipeNumber { get; set; }
        [XmlElement("dataPrescricaoInsumo", DataType = "date")]
        public DateTime RecipeDate { get; set; }
        [XmlElement("prescritorInsumo")]
        public RecipeDoctor Doctor { get; set; }
        [XmlElement("usoInsumo")]
        public UseType UseType { get; set; }
        [XmlElement("compradorInsumo")]
        public Buyer Buyer { get; set; }
        [XmlElement("pacienteInsumo")]
        public Patient Patient { get; set; }
        [XmlElement("substanciaInsumoVendaAoConsumidor")]
        public ChemistrySellItem[] Items { get; set; }
        [XmlElement("dataVendaInsumo", DataType = "date")]
        public DateTime Date { get; set; }
    }

    public class ChemistryTransferItem
    {
        public ChemistryTransferItem()
        {
            // A new item starts with an empty ChemistryItem and Gram as its unit, so a caller that
            // sets only Count still writes a complete element measured in grams.
            ChemistryItem = new ChemistryItem();
            Type = ChemistryMeasureUnit.Gram;
        }

        [XmlElement("insumoTransferencia")]
        public ChemistryItem ChemistryItem { get; set; }
        /// <summary>
        /// Count is a decimal so fractional quantities are kept; Type states the unit the count is
        /// measured in.
        /// </summary>
        [XmlElement("quantidadeInsumoTransferencia")]
        public decimal Count { get; set; }
        [XmlElement("tipoUnidadeTransferencia")]
        public ChemistryMeasureUnit Type { get; set; }
    }

    /// <summary>
    /// One transfer invoice of chemistries; each of its items carries its own unit.
    /// </summary>
    public class ChemistryTransfer
    {
        [XmlElement("notaFiscalTransferenciaInsumo")]
        public TicketSale TicketSale { get; set; }
        [XmlElement("substanciaInsumoTransferencia")]
        public ChemistryTransferItem[] Items { get; set; }
        [XmlElement("dataTransferenciaInsumo", DataType = "date")]
        public DateTime Date { get; set; }
    }

    /// <summary>
    /// One chemistry loss, with its reason, the items lost and the date.
    /// </summary>
    public class ChemistryLost
    {
        [XmlElement("motivoPerdaInsumo")]
        public LostMotive Motive { get; set; }
        [XmlElement("substanciaInsumoPerda")]
        public ChemistryLostItem[] Items { get; set; }
        [XmlElement("dataPerdaInsumo", DataType = "date")]
        public DateTime Date { get; set; }
    }
}
