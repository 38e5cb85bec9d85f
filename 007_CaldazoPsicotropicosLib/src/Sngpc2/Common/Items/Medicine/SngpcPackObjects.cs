/*
 * Defines the XML-serialized item records for medicines and chemical inputs in purchase, sale,
 * transfer, loss and inventory messages. Each class maps its properties to fixed element names
 * through XmlElement. Constructors fill string fields with empty strings and pick default enum
 * values, so a fresh object serializes with those defaults. Transfer and loss medicine items reuse
 * MedicineItem, while purchase and sale items declare the same fields plus their own extras. The
 * inventory medicine item instead carries nullable enums behind string transport properties, so an
 * absent or empty element becomes null rather than an enum value.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Chemistry;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Chemistry.Base;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Medicine;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Medicine.Base;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory;
using TalnoZa.Utils;

namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Medicine
{
    /// <summary>
    /// Purchase entries add the therapeutic class to the four shared medicine fields. Length is the
    /// whole-number quantity.
    /// </summary>
    public class MedicinePurchaseItem
    {
        public MedicinePurchaseItem()
        {
            Therapeutic = TherapeuticUse.Psychotropics;
            // This chained assignment starts both RegMs and ManufactureGroupNumber as empty
            // strings.
            RegMs = ManufactureGroupNumber = "";
            MedicineMeasureUnit = MedicineMeasureUnit.Boxes;
        }

        [XmlElement("classeTerapeutica")]
        public TherapeuticUse Therapeutic { get; set; }
        [XmlElement("registroMSMedicamento")]
        public string RegMs { get; set; }
        [XmlElement("numeroLoteMedicamento")]
        public string ManufactureGroupNumber{ get; set; }
        [XmlElement("quantidadeMedicamento")]
        public int Length{ get; set; }
        [XmlElement("unidadeMedidaMedicamento")]
        public MedicineMeasureUnit MedicineMeasureUnit{ get; set; }
    }

    /// <summary>
    /// Sale entries replace the therapeutic class with the extended-use flag, which starts as
    /// AnvisaBoolNull.Null.
    /// </summary>
    public class MedicineSellItem
    {
        public MedicineSellItem()
        {
            IsExtendedUse = AnvisaBoolNull.Null;
            RegMs = ManufactureGroupNumber = "";
            MedicineMeasureUnit = MedicineMeasureUnit.Boxes;
        }

        [XmlElement("usoProlongado")]
        public AnvisaBoolNull IsExtendedUse { get; set; }
        
        [XmlElement("registroMSMedicamento")]
        public string RegMs { get; set; }
        [XmlElement("numeroLoteMedicamento")]
        public string ManufactureGroupNumber{ get; set; }
        [XmlElement("quantidadeMedicamento")]
        public int Length{ get; set; }
        [XmlElement("unidadeMedidaMedicamento")]
        public MedicineMeasureUnit MedicineMeasureUnit{ get; set; }
    }

    /// <summary>
    /// Transfer and loss entries add nothing to MedicineItem, so they serialize exactly its four
    /// elements.
    /// </summary>
    public class MedicineTransferItem : MedicineItem
    {
    }

    public class MedicineLostItem : MedicineItem
    {
    }

    /// <summary>
    /// Unlike the other medicine items, this one allows its therapeutic class and unit to be null.
    /// </summary>
    public class MedicineInventoryItem
    {
        public MedicineInventoryItem()
        {
            Therapeutic = TherapeuticUse.Psychotropics;
            RegMs = ManufactureGroupNumber = "";
            // Fully qualified because, inside this class, MedicineMeasureUnit names the nullable
            // property, whose type is not named MedicineMeasureUnit. The short form would
            // therefore resolve to the property rather than the enum.
            MedicineMeasureUnit = Caldazo.Psicotropicos.Lib.Sngpc2.Common.MedicineMeasureUnit.Boxes;
        }

        /// <summary>
        /// XmlSerializer reads and writes this string in place of Therapeutic, which is marked
        /// XmlIgnore.
        /// </summary>
        [XmlElement("classeTerapeutica", IsNullable = true)]
        public string TherapeuticTransport
        {
            // Passes the nullable value through IfNotNull and writes the GetXmlEnum text when a
            // value is present.
            get { return Therapeutic.IfNotNull(x=> x.Value.GetXmlEnum());}
            set 
            {
                if(value.IsEmpty())
                {
                    Therapeutic = null;
                    return;
                }
                // Scans every TherapeuticUse value for the one whose GetXmlEnum text equals the
                // input. If none matches, FirstOrDefault over the nullable sequence yields null
                // rather than the enum's zero value.
                Therapeutic = Enum.GetValues(typeof (TherapeuticUse)).Cast<TherapeuticUse?>().FirstOrDefault(x => x.GetXmlEnum() == value);
            }
        }

        [XmlIgnore]
        public TherapeuticUse? Therapeutic { get; set; }
        [XmlElement("registroMSMedicamento")]
        public string RegMs { get; set; }
        [XmlElement("numeroLoteMedicamento")]
        public string ManufactureGroupNumber{ get; set; }
        /// <summary>
        /// The quantity is named Count here, whereas the other medicine items call it Length.
        /// </summary>
        [XmlElement("quantidadeMedicamento")]
        public int Count{ get; set; }
        [XmlElement("unidadeMedidaMedicamento", IsNullable = true)]
        public string MedicineMeasureUnitTransport
        {
            get { return MedicineMeasureUnit.IfNotNull(x=> x.Value.GetXmlEnum());}
            set 
            {
                if(value.IsEmpty())
                {
                    MedicineMeasureUnit = null;
                    return;
                }
                // This is the same lookup as in TherapeuticTransport: an empty input and an
                // unknown text both leave the unit null.
                MedicineMeasureUnit = Enum.GetValues(typeof (MedicineMeasureUnit)).Cast<MedicineMeasureUnit?>().FirstOrDefault(x => x.GetXmlEnum() == value);
            }
        }

        [XmlIgnore]
        public MedicineMeasureUnit? MedicineMeasureUnit { get; set; }
    }
}

namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Medicine.Base
{
    /// <summary>
    /// Base shape for transfer and loss entries: registration, lot, integer quantity and unit, with
    /// the unit defaulting to Boxes.
    /// </summary>
    public class MedicineItem
    {
        public MedicineItem()
        {
            RegMs = ManufactureGroupNumber = "";
            MedicineMeasureUnit = MedicineMeasureUnit.Boxes;
        }

        [XmlElement("registroMSMedicamento")]
        public string RegMs { get; set; }
        [XmlElement("numeroLoteMedicamento")]
        public string ManufactureGroupNumber { get; set; }
        [XmlElement("quantidadeMedicamento")]
        public int Length { get; set; }
        [XmlElement("unidadeMedidaMedicamento")]
        public MedicineMeasureUnit MedicineMeasureUnit { get; set; }
    }
}

namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Chemistry
{
    /// <summary>
    /// Chemical purchase entries use a decimal Count, so fractional amounts can be sent in the
    /// chosen unit.
    /// </summary>
    public class ChemistryPurchaseItem
    {
        public ChemistryPurchaseItem()
        {
            ManGroupNumber = SupplierCnpj = Dcb = "";
            Therapeutic = TherapeuticUse.Psychotropics;
            Type = ChemistryMeasureUnit.Gram;
        }

        [XmlElement("classeTerapeutica")]
        public TherapeuticUse Therapeutic { get; set; }
        
        [XmlElement("codigoInsumo")]
        public string Dcb { get; set; }

        [XmlElement("numeroLoteInsumo")]
        public string ManGroupNumber { get; set; }

        [XmlElement("insumoCNPJFornecedor")]
        public string SupplierCnpj { get; set; }
        
        [XmlElement("quantidadeInsumo")]
        public decimal Count { get; set; }
        
        [XmlElement("tipoUnidade")]
        public ChemistryMeasureUnit Type { get; set; }
    }
    
    /// <summary>
    /// Records the sale of a chemical input. ChemistrySellInfo identifies the input and lot, Length
    /// is the amount per pharmacotechnical unit in MeasureUnit, and SubLength is how many such
    /// units were sold, measured in MeasureSubUnit.
    /// </summary>
    public class ChemistrySellItem
    {
        public ChemistrySellItem()
        {
            MeasureUnit = ChemistryMeasureUnit.Gram;
            MeasureSubUnit = PharmacotechniqueMeasureUnit.Gram;
            IsExtendedUse = AnvisaBoolNull.Null;
            // Created here so the nested insumoVendaAoConsumidor element exists even when the
            // caller sets none of its fields.
            ChemistrySellInfo = new ChemistrySellInfo();
        }

        [XmlElement("usoProlongado")]
        public AnvisaBoolNull IsExtendedUse { get; set; }
        
        [XmlElement("insumoVendaAoConsumidor")]
        public ChemistrySellInfo ChemistrySellInfo { get; set; }
        
        [XmlElement("quantidadeDeInsumoPorUnidadeFarmacotecnica")]
        public decimal Length { get; set; }
        
        [XmlElement("unidadeDeMedidaDoInsumo")]
        public ChemistryMeasureUnit MeasureUnit { get; set; }
        
        [XmlElement("unidadeFarmacotecnica")]
        public PharmacotechniqueMeasureUnit MeasureSubUnit { get; set; }
        
        [XmlElement("quantidadeDeUnidadesFarmacotecnicas")]
        public decimal SubLength { get; set; }
    }

    public class ChemistrySellInfo
    {
        public ChemistrySellInfo()
        {
            ManGroupNumber = SupplierCnpj = Dcb = "";
        }

        [XmlElement("codigoInsumo")]
        public string Dcb { get; set; }

        [XmlElement("numeroLoteInsumo")]
        public string ManGroupNumber { get; set; }

        [XmlElement("insumoCNPJFornecedor")]
        public string SupplierCnpj { get; set; }
    }

    /// <summary>
    /// ChemistryItem is not created in the constructor, so it stays null until set, and until then
    /// no insumoPerda element is written.
    /// </summary>
    public class ChemistryLostItem
    {
        public ChemistryLostItem()
        {
            Type = ChemistryMeasureUnit.Gram;
        }
        
        [XmlElement("insumoPerda")]
        public ChemistryItem ChemistryItem { get; set; }
        
        [XmlElement("quantidadeInsumoPerda")]
        public decimal Count { get; set; }
        
        [XmlElement("tipoUnidadePerda")]
        public ChemistryMeasureUnit Type { get; set; }
    }

    /// <summary>
    /// Unlike MedicineInventoryItem, this item uses plain enums for the therapeutic class and unit,
    /// so both are always written.
    /// </summary>
    public class ChemistryInventoryItem
    {
        public ChemistryInventoryItem()
        {
            Therapeutic = TherapeuticUse.Psychotropics;
            ManGroupNumber = SupplierCnpj = Dcb = "";
            ChemistryMeasureUnit = ChemistryMeasureUnit.Gram;
        }
        
        [XmlElement("classeTerapeutica")]
        public TherapeuticUse Therapeutic { get; set; }

        [XmlElement("codigoInsumo")]
        public string Dcb { get; set; }

        [XmlElement("numeroLoteInsumo")]
        public string ManGroupNumber { get; set; }

        [XmlElement("insumoCNPJFornecedor")]
        public string SupplierCnpj { get; set; }
        
        [XmlElement("quantidadeInsumo")]
        public decimal Count { get; set; }

        [XmlElement("tipoUnidade")]
        public ChemistryMeasureUnit ChemistryMeasureUnit { get; set; }
    }
}

namespace Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Chemistry.Base
{
    /// <summary>
    /// Identifies a chemical input by code, lot and supplier CNPJ; ChemistryLostItem reuses it.
    /// </summary>
    public class ChemistryItem
    {
        public ChemistryItem()
        {
            ManGroupNumber = SupplierCnpj = Dcb = "";
        }

        [XmlElement("codigoInsumo")]
        public string Dcb { get; set; }

        [XmlElement("numeroLoteInsumo")]
        public string ManGroupNumber { get; set; }

        [XmlElement("insumoCNPJFornecedor")]
        public string SupplierCnpj { get; set; }
    }
}
