/*
 * Describes the inventory message tree. InventoryPack is the root element in the urn:sngpc-schema
 * namespace and holds a header and a body. The body holds a medicines group and a chemical-inputs
 * group. Each group's array is written as repeated entry elements with no extra wrapper, and each
 * entry wraps one item.
 */
using System.Xml.Serialization;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Chemistry;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Chemistry.Base;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common.Items.Medicine;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory.Chemistry;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory.Medicine;

namespace Caldazo.Psicotropicos.Lib.Sngpc2.Inventory.Medicine
{
    public class InventoryMedicine
    {
        public InventoryMedicine()
        {
            Item = new MedicineInventoryItem();
        }
        [ XmlElement("medicamentoEntrada")]
        public MedicineInventoryItem Item { get; set; }
    }

    public class InventoryMedicineGroup
    {
        /// <summary>
        /// Items starts null, so a new group writes no entries until an array is assigned.
        /// </summary>
        [XmlElement("entradaMedicamentos")]
        public InventoryMedicine[] Items { get; set; }
    }
}

namespace Caldazo.Psicotropicos.Lib.Sngpc2.Inventory.Chemistry
{
    public class InventoryChemistry
    {
        public InventoryChemistry()
        {
            Item = new ChemistryInventoryItem();
        }
        [XmlElement("insumoEntrada")]
        public ChemistryInventoryItem Item { get; set; }
    }

    public class InventoryChemistryGroup
    {
        [XmlElement("entradaInsumos")]
        public InventoryChemistry[] Items { get; set; }
    }
}

namespace Caldazo.Psicotropicos.Lib.Sngpc2.Inventory
{
    public class InventoryBody
    {
        public InventoryBody()
        {
            // Both groups are created up front, so the medicamentos and insumos elements appear
            // even when they have no entries.
            Medicines = new InventoryMedicineGroup();        
            Chemistries = new InventoryChemistryGroup();        
        }
        [XmlElement("medicamentos")]
        public InventoryMedicineGroup Medicines { get; set; }
        [XmlElement("insumos")]
        public InventoryChemistryGroup Chemistries { get; set; }
    }

    [XmlRoot(ElementName = "mensagemSNGPCInventario", Namespace = "urn:sngpc-schema", IsNullable = true)]
    public class InventoryPack
    {
        /// <summary>
        /// The header and body are always created, so a new pack serializes with both sections.
        /// </summary>
        public InventoryPack()
        {
            Header = new InventoryHeader();
            Body = new InventoryBody();
        }

        [XmlElement("cabecalho")]
        public InventoryHeader Header { get; set; }
        [XmlElement("corpo")]
        public InventoryBody Body { get; set; }
    }
}
