/*
 * Exercises the SNGPC import pipeline. Files are collected from the import folder into the buffer,
 * and pending lines are read back through a view registered in the IoC container. A collection
 * that fails on a later file is undone, and cleanup deletes only the files whose streams were
 * taken. Every test uses the one bracket-delimited purchase line below, changing its ticket number
 * where a distinct line is needed.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services.SngpcImport;
using Caldazo.Psicotropicos.Lib.RegistryData;
using IoC;
using Xunit;

namespace PsicoLib.Tests
{
    [Collection(PsicoCollection.Name)]
    public class ImportTests
    {
        /// <summary>
        /// The fields asserted later are the MS register, the count of 20 and the ticket number
        /// 4567.
        /// </summary>
        private const string PurchaseLine = "[0][0][0][10/10/2015][1003300410011][CLONAZEPAM 2MG][ROCHE][0][20][L77]" +
                                            "[10/10/2015][1][1][4567][DISTRIBUIDORA SUL][12345678000190][98765432000110]";

        public ImportTests(PsicoDatabase database)
        {
        }

        [Fact]
        public void AnErpFileIsCollectedAndItsLinesComeBackPending()
        {
            var view = new PendingView();
            // ProcessPending hands its results to the registered view, and the test reads them
            // from there.
            I.Reg<IImportServiceView>(view);
            var file = Path.Combine(AppRegistry.Instance.ImportDir, "vendas.ibk");
            File.WriteAllText(file, PurchaseLine + "\r\n");

            var importService = new ImportService();
            // Collect consumes the file, which is why the file is already gone before the pending
            // lines are processed.
            importService.Collect();

            Assert.False(File.Exists(file));
            importService.ProcessPending();

            // Single fails the test unless the purchase groups hold exactly one line.
            var line = view.Results.GetGroups<PurchaseControlledLine>().SelectMany(x => x.ImportLines).Single();
            Assert.Equal("1003300410011", line.RegMs);
            Assert.Equal(20m, line.Count);
            Assert.Equal("4567", line.TicketSaleNumber);
            // The line is still in the buffer after processing, so showing it as pending did not
            // consume it.
            Assert.True(new ImportBufferService().Contains(line));
        }

        [Fact]
        public void ABadLineInTheLastFileUndoesTheLinesOfTheFilesBeforeIt()
        {
            var buffer = new ImportBufferService();
            // Counted first, so the final check holds whatever earlier tests left in the buffer.
            var pendingBefore = buffer.GetPendingLines().Count();
            var files = new Stream[]
            {
                new MemoryStream(Encoding.UTF8.GetBytes(PurchaseLine.Replace("[4567]", "[4568]") + "\r\n")),
                new MemoryStream(Encoding.UTF8.GetBytes("[0][0][9][10/10/2015]\r\n"))
            };

            // The first stream is a valid purchase with ticket 4568; the second is a short line
            // the collector is expected to reject.
            Assert.ThrowsAny<Exception>(() => new ImportCollectorService().CollectToBuffer(files));

            // An unchanged count means the line already read from the first stream was undone
            // along with the failure.
            Assert.Equal(pendingBefore, buffer.GetPendingLines().Count());
        }

        [Fact]
        public void CleanupKeepsAFileThatArrivedAfterTheStreamsWereTaken()
        {
            var streams = new ImportStreamsService();
            var read = Path.Combine(AppRegistry.Instance.ImportDir, "compras.ibk");
            var arrived = Path.Combine(AppRegistry.Instance.ImportDir, "chegou.ibk");
            File.WriteAllText(read, PurchaseLine + "\r\n");

            // Taking and disposing the streams covers compras.ibk; the file written afterwards was
            // not among them.
            foreach (var stream in streams.GetPendingStreams())
                stream.Dispose();
            File.WriteAllText(arrived, PurchaseLine + "\r\n");
            // Cleanup removes only the file whose stream was handed out, so the late arrival
            // survives and is deleted by hand.
            streams.Cleanup();

            Assert.False(File.Exists(read));
            Assert.True(File.Exists(arrived));
            File.Delete(arrived);
        }

        /// <summary>
        /// Keeps the last results it was shown so the test can inspect them.
        /// </summary>
        private class PendingView : IImportServiceView
        {
            public IImportResults Results { get; private set; }

            public void ShowPending(IImportResults importResults)
            {
                Results = importResults;
            }
        }
    }
}
