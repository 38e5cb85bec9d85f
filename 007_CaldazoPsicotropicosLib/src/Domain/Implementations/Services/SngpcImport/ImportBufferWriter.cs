using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport
{
    /// <summary>
    /// Representa escritor de arquivos de importação(para o buffer de importação)
    /// </summary>
    public partial class ImportBufferWriter : IImportBufferWriter
    {
    }
}
