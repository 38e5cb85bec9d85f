using System.Xml.Serialization;

namespace Caldazo.Psicotropicos.Lib.Sngpc2.Movimentations
{
    /// <summary>
    /// The SNGPC movements message (mensagemSNGPC). Only the type is declared here, so that
    /// IAnvisaService and TopMessage compile; its header and body groups come with the issue on
    /// the agency's web service.
    /// </summary>
    [XmlRoot(ElementName = "mensagemSNGPC", Namespace = "urn:sngpc-schema", IsNullable = true)]
    public class MovimentationPack
    {
    }
}
