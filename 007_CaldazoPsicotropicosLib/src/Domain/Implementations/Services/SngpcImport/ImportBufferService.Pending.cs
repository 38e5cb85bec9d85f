/*
 * Reads back the lines still waiting in the import buffer. The texts of the pending tickets are
 * joined into one UTF-8 stream and parsed again by the import collector, so each call does a fresh
 * select and a full parse. Contains builds on that list to test whether a given line is already
 * waiting, and returns false when nothing is pending.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport;
using Caldazo.Psicotropicos.Lib.Extensions;
using Caldazo.Psicotropicos.Lib.Utils.IoC;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport
{
    public partial class ImportBufferService
    {
        /// <summary>
        /// Recupera as linhas pendentes do buffer, lidas pelo coletor de importação
        /// </summary>
        /// <returns>As linhas pendentes</returns>
        public IEnumerable<ImportLine> GetPendingLines()
        {
            var tickets = ImportMovimentationTicket.SelectPending();
            if (tickets.Length == 0)
                return new ImportLine[0];

            var text = string.Join(Environment.NewLine, tickets.Select(x => x.Text));
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(text)))
            {
                var collector = new DependencyHolder<IImportCollectorService>();
                // ToList reads the whole result while the stream is still open. A lazily
                // enumerated result returned as it is could try to read the MemoryStream after the
                // using block has disposed it.
                return collector.Dependency.Collect(new Stream[] {stream}).ToList();
            }
        }

        /// <summary>
        /// Se a linha já está pendente no buffer
        /// </summary>
        public bool Contains(ImportLine importLine)
        {
            // A match needs the same runtime type and equal public properties, so two lines of
            // different types never match even when their values agree.
            return GetPendingLines().Any(x => x.GetType() == importLine.GetType() && x.ComparePublicProperties(importLine));
        }
    }
}
