/*
 * Builds SNGPC messages from movements added to a shared SngpcWorld and sends them through
 * MovimentationsFeature, then reads the outcome back from TopMessage rows. NewPendingMessage sets
 * the view's period, asks the feature for a pending message and expects exactly one, so each test
 * must leave its message sent or failed. Sending applies the world's own app settings first. The
 * tests then compare the stored state, hash and send result with the files kept under that hash.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Features;
using Xunit;

namespace SngpcMessage.Tests
{
    [Collection(SngpcCollection.Name)]
    public class SngpcMessageTests
    {
        private static readonly XNamespace Sngpc = "urn:sngpc-schema";
        private readonly SngpcWorld _world;

        public SngpcMessageTests(SngpcWorld world)
        {
            _world = world;
            // The world is shared by the collection, so the password and view messages left by an
            // earlier test are reset here.
            _world.Config.AnvisaPassword = SngpcWorld.Password;
            _world.View.Messages.Clear();
        }

        private TopMessage NewPendingMessage(DateTime startDate, DateTime endDate)
        {
            _world.View.StartDate = startDate;
            _world.View.EndDate = endDate;
            new MovimentationsFeature().NewPendingMessage();

            // Single requires exactly one pending message, so a message left pending by another
            // test would fail here.
            var message = TopMessage.SelectAllPending().Single();
            // The movements' own validation reads the whole schema; these jobs send unvalidated.
            message.IgnoreValidation = true;
            message.Update();
            return message;
        }

        private static void SendPendingMessage()
        {
            SngpcWorld.UseOwnAppSettings();
            new MovimentationsFeature().SendPendingMessage();
        }

        [Fact]
        public void PeriodBecomesPendingMessageAndIsSentWithTheHashTheServiceComputed()
        {
            _world.AddPurchase(new DateTime(2026, 1, 5), "1.0298.0052.001-1", "L123", 10);
            _world.AddSell(new DateTime(2026, 1, 6), "1.0298.0052.001-1", "L123", 2);

            var message = NewPendingMessage(new DateTime(2026, 1, 1), new DateTime(2026, 1, 10));
            Assert.Equal(TopMessageStates.Pending, message.State);

            // The XML is parsed from its UTF-8 bytes, and every element name is read in the
            // urn:sngpc-schema namespace.
            var xml = XDocument.Parse(Encoding.UTF8.GetString(message.GetXml()));
            Assert.Equal("12345678000190", xml.Root.Element(Sngpc + "cabecalho").Element(Sngpc + "cnpjEmissor").Value);
            var medicines = xml.Root.Element(Sngpc + "corpo").Element(Sngpc + "medicamentos");
            var purchase = medicines.Element(Sngpc + "entradaMedicamentos");
            Assert.Equal("4501", purchase.Element(Sngpc + "notaFiscalEntradaMedicamento").Element(Sngpc + "numeroNotaFiscal").Value);
            Assert.Equal("10", purchase.Element(Sngpc + "medicamentoEntrada").Element(Sngpc + "quantidadeMedicamento").Value);
            var sell = medicines.Element(Sngpc + "saidaMedicamentoVendaAoConsumidor");
            Assert.Equal("Carlos Comprador", sell.Element(Sngpc + "compradorMedicamento").Element(Sngpc + "nomeComprador").Value, ignoreCase: true);
            // The register number is written without its dots and dash.
            Assert.Equal("1029800520011", sell.Element(Sngpc + "medicamentoVenda").Element(Sngpc + "registroMSMedicamento").Value);
            // The sale's date is written as year, month and day.
            Assert.Equal("2026-01-06", sell.Element(Sngpc + "dataVendaMedicamento").Value);

            SendPendingMessage();

            var sent = new TopMessage(message.Id);
            // The row is read again by ID; a successful send leaves it Sended and no longer
            // pending.
            Assert.Equal(TopMessageStates.Sended, sent.State);
            Assert.True(sent.HasSuccess);
            Assert.False(sent.IsPending);
            // The stand-in keeps the file under the MD5 it computed over the bytes it received.
            Assert.True(File.Exists(Path.Combine(_world.FilesDir, sent.Hash + ".xml")));
            // The hash in the stored result matches the one saved when the message was made, so
            // the bytes sent are the bytes that were hashed.
            Assert.Equal(message.Hash, sent.Hash);
            Assert.EndsWith("O hash calculado foi " + sent.Hash, Encoding.UTF8.GetString(sent.SendResult));
        }

        [Fact]
        public void WrongPasswordIsRefusedWithTheServiceAnswer()
        {
            _world.AddPurchase(new DateTime(2025, 11, 3), "1.0298.0052.002-1", "L900", 5);
            var message = NewPendingMessage(new DateTime(2025, 11, 1), new DateTime(2025, 11, 10));

            _world.Config.AnvisaPassword = "errada";
            SendPendingMessage();

            var refused = new TopMessage(message.Id);
            // The refused login leaves the message in FailOnSend and not pending, keeps the
            // service's answer in SendResult and keeps no file under the hash.
            Assert.Equal(TopMessageStates.FailOnSend, refused.State);
            Assert.False(refused.HasSuccess);
            Assert.False(refused.IsPending);
            Assert.Contains("usuário ou senha inválidos", Encoding.UTF8.GetString(refused.SendResult));
            Assert.False(File.Exists(Path.Combine(_world.FilesDir, message.Hash + ".xml")));
        }

        [Fact]
        public void EmptyPeriodMakesNoMessage()
        {
            // The count taken before the call proves that no TopMessage is added for a period
            // without movements.
            var count = TopMessage.SelectAll().Count;
            _world.View.StartDate = new DateTime(2025, 6, 1);
            _world.View.EndDate = new DateTime(2025, 6, 30);

            new MovimentationsFeature().NewPendingMessage();

            Assert.Equal(count, TopMessage.SelectAll().Count);
            Assert.Contains(_world.View.Messages, x => x.StartsWith("Não há movimentações no período informado."));
        }
    }
}
