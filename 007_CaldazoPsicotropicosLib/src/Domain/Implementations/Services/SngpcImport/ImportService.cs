/*
 * Coordinates the SNGPC import. Collect moves pending import files into the import buffer,
 * ProcessPending shows buffered lines through the view, and ImportStream parses given streams
 * straight into ImportResults. I.Solve in the constructor injects all four collaborators.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services.SngpcImport;
using IoC;
using IoC.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport
{
    /// <summary>
    /// Representa o serviço de importação
    /// </summary>
    [DependencyForSetup(typeof (IImportService), "caldazo.sngpc.release")]
    public class ImportService : IImportService
    {
        [Inject]
        private IImportBufferService _importBufferService;

        [Inject]
        private IImportCollectorService _importCollectorService;

        [Inject]
        private IImportStreamsService _importStreamsService;

        [Inject]
        private IImportServiceView _importServiceView;

        /// <summary>
        /// Construtor
        /// </summary>
        public ImportService()
        {
            I.Solve(this);
        }

        public void Collect()
        {
            // Returns quietly when the streams service reports no pending streams.
            if(!_importStreamsService.HavePendingStreams()) return;

            try
            {
                var streams = _importStreamsService.GetPendingStreams();
                _importCollectorService.CollectToBuffer(streams);
                // Cleanup runs only after CollectToBuffer has committed, so source files are
                // deleted only once their lines are in the buffer.
                _importStreamsService.Cleanup();
            }
            catch (Exception)
            {
                // The caller reports the line that could not be read; the files stay in place.
                throw;
            }
        }

        public void ProcessPending()
        {
            // Nothing is shown when the buffer has no pending movements.
            if(!_importBufferService.HavePending()) return;

            var importLines = _importBufferService.GetPendingLines();
            _importServiceView.ShowPending(new ImportResults(importLines));
        }

        public IImportResults ImportStream(IEnumerable<Stream> streams)
        {
            var importLines = _importCollectorService.Collect(streams);

            if(importLines == null)
                throw new NullReferenceException();
            
            // An empty result is raised as NoLinesToImportException instead of returning an empty
            // ImportResults, so callers can tell an empty input apart.
            if(!importLines.Any())
                throw new Exceptions.NoLinesToImportException();

            return new ImportResults(importLines);
        }
    }
}
