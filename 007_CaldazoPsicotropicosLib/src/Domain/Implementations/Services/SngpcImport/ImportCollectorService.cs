/*
 * Turns text streams of import lines into parsed line objects, then either writes them to the
 * import buffer as pending lines or returns them directly. Each text line is wrapped in a
 * BracketLine and first read as a FilteredLine to get its three leading fields. It is then
 * deserialized into whichever class LineFilterManager maps those fields to. I.Solve in the
 * constructor fills the injected buffer service, and CollectToBuffer relies on that call having
 * run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport;
using Caldazo.Psicotropicos.Lib.Imports.Serializers;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Brackets;
using Caldazo.Psicotropicos.Lib.Utils;
using IoC;
using IoC.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport
{
    [DependencyForSetup(typeof (IImportCollectorService), "caldazo.sngpc.release")]
    public class ImportCollectorService : IImportCollectorService
    {
        /// <summary>
        /// Filled by I.Solve in the constructor; only CollectToBuffer uses it.
        /// </summary>
        [Inject]
        private IImportBufferService _importBufferService;

        /// <summary>
        /// Built once per service instance, so the reflection scan over the assembly runs when the
        /// service is created, not once per line.
        /// </summary>
        private readonly LineFilterManager _lineFilterManager = new LineFilterManager();

        public ImportCollectorService()
        {
            I.Solve(this);
        }

        public void CollectToBuffer(IEnumerable<Stream> streams)
        {
            // The using block disposes the writer after Commit, or after Rollback and the rethrow.
            using (var importBufferWriter = _importBufferService.CreateWriter())
            {
                try
                {
                    var serializer = new ImportLineSerializer();

                    foreach (var stream in streams)
                    {
                        using (var streamReader = new StreamReader(stream))
                        {
                            // ToArray parses every line of the stream while the reader is still
                            // open, and before any line is written; a line with no parser or
                            // invalid fields throws here, so nothing from that stream reaches the
                            // writer.
                            var collectBag = (from x in new LineEnumerable(streamReader)
                                             let bl = new BracketLine(x)
                                             let fl = (FilteredLine)serializer.Deserialize(typeof(FilteredLine), bl)
                                             let o = CreateImportLineObject(fl, serializer, bl)
                                             select new CollectLineInfo
                                                    {
                                                        BracketLine = bl,
                                                        FilteredLine = fl,
                                                        Object = o
                                                    }
                                ).ToArray();
                            // The buffer receives the BracketLine's string form, not the parsed
                            // object; the parsing above only rejects invalid lines before they are
                            // stored.
                            foreach (var collectLineInfo in collectBag)
                                importBufferWriter.WritePendingLine(collectLineInfo.BracketLine.ToString());

                        }
                        
                    }
                    // Commit runs once, after all streams, so lines from several files are stored
                    // together, or are all discarded by the Rollback below on any failure.
                    importBufferWriter.Commit();
                }
                catch(Exception)
                {
                    // Rollback discards the pending lines written by earlier streams, and the bare
                    // throw keeps the original exception and stack for the caller.
                    importBufferWriter.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses the same parsing as CollectToBuffer but never touches the buffer, and returns the
        /// objects in file order; if a mapped class is not an ImportLine, the cast fails with
        /// InvalidCastException.
        /// </summary>
        public IEnumerable<ImportLine> Collect(IEnumerable<Stream> streams)
        {
            var serializer = new ImportLineSerializer();
            var importLines = new List<ImportLine>();

            foreach (Stream stream in streams)
            {
                using (var streamReader = new StreamReader(stream))
                {
                    var lines = from x in new LineEnumerable(streamReader)
                                let bl = new BracketLine(x)
                                let fl = (FilteredLine) serializer.Deserialize(typeof (FilteredLine), bl)
                                select (ImportLine) CreateImportLineObject(fl, serializer, bl);

                    // The query is lazy, so AddRange must enumerate it here, inside the using,
                    // because disposing the StreamReader also closes the stream.
                    importLines.AddRange(lines);
                }
            }

            return importLines;
        }

        /// <summary>
        /// Asks LineFilterManager for the class tied to the line's product type, class and
        /// operation, then deserializes the whole BracketLine into that class; an unmapped
        /// combination throws InvalidOperationException, which aborts the whole collect.
        /// </summary>
        private object CreateImportLineObject(FilteredLine filteredLine, ImportLineSerializer serializer, BracketLine bracketLine)
        {
            Type deserializationTargetObjectType = _lineFilterManager.GetFilteredType(filteredLine, serializer, bracketLine);
            if (deserializationTargetObjectType != null)
            {
                return serializer.Deserialize(deserializationTargetObjectType, bracketLine);
            }

            throw new InvalidOperationException("Não existe um parser para este tipo de linha de importação.");
        }   

        /// <summary>
        /// Keeps each line's raw, filtered and fully parsed forms together; only BracketLine is
        /// read afterwards.
        /// </summary>
        private class CollectLineInfo
        {
            public BracketLine BracketLine { get; set; }
            public FilteredLine FilteredLine { get; set; }
            public object Object { get; set; }
        }
    }
}
