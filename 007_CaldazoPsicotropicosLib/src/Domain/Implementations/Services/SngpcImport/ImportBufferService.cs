using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport;
using IoC.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport
{
    /// <summary>
    /// Representa serviço que se integra com o buffer de importação
    /// </summary>
    [DependencyForSetup(typeof (IImportBufferService), "caldazo.sngpc.release")]
    public partial class ImportBufferService : IImportBufferService
    {
        /// <summary>
        /// Cria um novo escritor de arquivos de importação para o escritor
        /// </summary>
        /// <returns>O escritor criado</returns>
        public IImportBufferWriter CreateWriter()
        {
            // Each call returns a new writer; the caller disposes it and must call Commit or
            // Rollback.
            return new ImportBufferWriter();
        }

        /// <summary>
        /// Se existem movimentações pendentes
        /// </summary>
        /// <returns>Se tem pendentes</returns>
        public bool HavePending()
        {
            // Pending state is read from ImportMovimentationTicket, not from any writer created
            // here.
            return ImportMovimentationTicket.HavePending();
        }
    }
}
