namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Exceptions;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Movimentations;
    using IoC;
    using IoC.Attributes;

    /// <summary>
    /// The SNGPC messages: built from the movements of a period, written as the agency's XML,
    /// hashed over the bytes that are sent and sent through the SNGPC web service.
    /// </summary>
    [DependencyForSetup(typeof(IAnvisaService), "caldazo.sngpc.release")]
    public partial class AnvisaService : IAnvisaService
    {
        private const string SNGPC_NAMESPACE = "urn:sngpc-schema";

        [Inject]
        private ISngpcService _sngpcService;

        [Inject]
        private ICurrentConfig _currentConfig;

        public AnvisaService()
        {
            I.Solve(this);
        }

        /// <summary>
        /// Sends a pack with the current drugstore's login; a refusal by the service is thrown
        /// with the service's answer.
        /// </summary>
        public void SendMovimentations(MovimentationPack pack)
        {
            var xml = Serialize(pack);
            var response = SendMovimentations(_currentConfig.AnvisaEmail, _currentConfig.AnvisaPassword, xml,
                GenerateHash(xml, TopMessage.DEFAULT_ENCODING));

            if (!TopMessage.IsSuccessResponse(response))
                throw new AnvisaServiceException(response);
        }

        /// <summary>
        /// The XML goes as ISO-8859-1 bytes, the encoding its header declares and the one its hash
        /// is taken over.
        /// </summary>
        public string SendMovimentations(string email, string password, string xml, string hash)
        {
            return _sngpcService.SendFileToSngpc(email, password, hash, TopMessage.DEFAULT_ENCODING.GetBytes(xml));
        }

        /// <summary>
        /// Sends the inventory and gives back its message (not yet stored) with the receipt; a
        /// refusal is thrown with the service's answer.
        /// </summary>
        public TopMessage SendInventory(InventoryPack pack, string email, string password)
        {
            var xml = Serialize(pack);
            var hash = GenerateHash(xml, TopMessage.DEFAULT_ENCODING);
            var response = SendMovimentations(email, password, xml, hash);

            if (!TopMessage.IsSuccessResponse(response))
                throw new InventoryServiceException("A ANVISA recusou o inventário:\r\n" + response);

            var date = pack.Header.Date ?? DateTime.Now.Date;
            var topMessage = new TopMessage
            {
                DrugstoreCNPJ = pack.Header.Cnpj,
                EmployeeCPF = pack.Header.Cpf,
                StartDate = date,
                EndDate = date,
                SendDate = DateTime.Now.Date,
                Hash = TopMessage.ExtractHashFromResponse(response) ?? hash,
                HasSuccess = true,
                IsPending = false,
                MessageType = MessageTypes.Inventory,
                State = TopMessageStates.Sended,
                SendResult = Encoding.UTF8.GetBytes(response)
            };
            topMessage.SetXml(Encoding.UTF8.GetBytes(xml));
            return topMessage;
        }

        public InventoryPack DeserializeInventory(string xml)
        {
            return Deserialize<InventoryPack>(xml);
        }

        public MovimentationPack DeserializeMovimentations(string xml)
        {
            return Deserialize<MovimentationPack>(xml);
        }

        public void WriteToXml(MovimentationPack pack, XmlTextWriter writer)
        {
            CreateSerializer<MovimentationPack>().Serialize(writer, pack, Namespaces());
        }

        /// <summary>
        /// MD5 of the text's bytes in the given encoding, as 32 upper-case hex digits (the form
        /// the service's receipt repeats and TopMessage looks hashes up in).
        /// </summary>
        public string GenerateHash(string xml, Encoding encoding)
        {
            return TalnoZa.CaldazoUtils.GenerateHash(xml, encoding);
        }

        /// <summary>
        /// The text declares ISO-8859-1, the encoding the message is sent in.
        /// </summary>
        public string Serialize<TPack>(TPack pack)
        {
            var builder = new StringBuilder();
            using (var writer = new XmlTextWriter(new IsoStringWriter(builder)) { Formatting = Formatting.Indented })
            {
                CreateSerializer<TPack>().Serialize(writer, pack, Namespaces());
            }

            return builder.ToString();
        }

        private static TPack Deserialize<TPack>(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (TPack)CreateSerializer<TPack>().Deserialize(reader);
            }
        }

        private static XmlSerializer CreateSerializer<TPack>()
        {
            return new XmlSerializer(typeof(TPack), SNGPC_NAMESPACE);
        }

        private static XmlSerializerNamespaces Namespaces()
        {
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", SNGPC_NAMESPACE);
            return namespaces;
        }

        private class IsoStringWriter : StringWriter
        {
            public IsoStringWriter(StringBuilder builder) : base(builder)
            {
            }

            public override Encoding Encoding
            {
                get { return TopMessage.DEFAULT_ENCODING; }
            }
        }
    }
}
