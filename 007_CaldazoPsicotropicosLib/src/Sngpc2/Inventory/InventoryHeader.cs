using System;
using System.Xml.Serialization;

namespace Caldazo.Psicotropicos.Lib.Sngpc2.Inventory
{
    /// <summary>
    /// Header of the inventory message: the drugstore's CNPJ, the sender's CPF and the inventory date.
    /// </summary>
    public class InventoryHeader
    {
        [XmlElement("cnpjEmissor")]
        public string Cnpj { get; set; }

        [XmlElement("cpfTransmissor")]
        public string Cpf { get; set; }

        [XmlElement("data", DataType = "date")]
        public DateTime? Date { get; set; }
    }
}
