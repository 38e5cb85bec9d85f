/*
 * Turns movimentation and inventory packs into XML and back, hashes that XML, and sends either
 * kind of pack, with a generic Serialize for any pack type.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Movimentations;
    using System.Text;
    using System.Xml;

    public interface IAnvisaService
    {
        void SendMovimentations(MovimentationPack pack);
        /// <summary>
        /// Unlike the pack overload above, this one takes the XML and its hash ready-made and
        /// returns a string.
        /// </summary>
        string SendMovimentations(string email, string password, string xml, string hash);
        TopMessage SendInventory(InventoryPack pack, string email, string password);
        InventoryPack DeserializeInventory(string xml);
        MovimentationPack DeserializeMovimentations(string xml);
        MovimentationPack CreateMovimentationPack(TopMessage topMessage);
        void WriteToXml(MovimentationPack pack, XmlTextWriter writer);
        /// <summary>
        /// The encoding is passed in beside the XML text, so callers comparing hashes should pass
        /// the same encoding each time.
        /// </summary>
        string GenerateHash(string xml, Encoding encoding);
        string Serialize<TPack>(TPack pack);
    }
}
