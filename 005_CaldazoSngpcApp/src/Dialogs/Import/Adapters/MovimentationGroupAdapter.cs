/*
 * Turns one imported movement group into display data: a summary text, an icon index, a date,
 * interaction models, and the group's import lines. The constructor registers one text function
 * and one icon-index function for each of the eight line types (purchase, sale, transfer and loss,
 * each for controlled drugs or antibiotics) through the base class's registration methods. Import
 * then hands the group's line type to the base class and runs its mount steps. Finally it asks an
 * injected extractor to build interaction models. An adapter is only fully filled after Import has
 * run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine;
using Caldazo.Psicotropicos.Lib.Movimentations;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors;
using IoC.Attributes;

namespace Caldazo.Sngpc.App.Dialogs.Import.Adapters
{
    public class MovimentationGroupAdapter : MovimentationGroupAdapterBase
    {
        /// <summary>
        /// Icon indexes: every antibiotic line type maps to 0 and every controlled line type to 1,
        /// as registered at the end of the constructor.
        /// </summary>
        private const int _ANTIBIOTIC_IMAGE_INDEX = 0;
        private const int _CONTROLLED_IMAGE_INDEX = 1;

        /// <summary>
        /// Set only by ImportFromGroup, so it stays null until Import has been called; a later
        /// Import replaces it.
        /// </summary>
        private IEnumerable<object> _interactionModels;

        public IEnumerable<object> InteractionModels =>
            this._interactionModels;

        public MovimentationStates State
        { get; set; }

        /// <summary>
        /// Holds the same sequence the group exposes, assigned as the last step of Import.
        /// </summary>
        public IEnumerable<ImportLine> ImportLines
        { get; private set; }

        public MovimentationGroupAdapter()
        {
            // Builds the purchase summary from the count of lines and the first line's invoice
            // data. With three lines and a blank serial it reads "Compra - 3 Med. Controlado(s) -
            // N. Nota Fiscal …". The supplier part follows, with the CNPJ formatted by
            // ToCnpjFormat.
            this.RegTextFunc<PurchaseControlledLine>((x) =>
            {
                StringBuilder sb = new StringBuilder();
                var line = x.ImportLines.FirstOrDefault();
                using (StringWriter w = new StringWriter(sb))
                {
                    w.Write("Compra - {0} Med. Controlado(s)", x.ImportLines.Count());
                    // The serial part is written only when the first line has a serial that is not
                    // empty or whitespace, so groups without one skip " - Serial".
                    if (line != null && this.HasSerial(line.TicketSaleSerial))
                        w.Write(" - Serial {0}", line.TicketSaleSerial);
                    w.Write(" - N. Nota Fiscal {0}", line.TicketSaleNumber);
                    w.Write(" - Forn. '{0}' ({1})", line.SupplierName, line.SupplierCnpj.ToCnpjFormat());
                }
                return sb.ToString();
            });

            // Same layout as the controlled purchase; only the drug-class wording differs.
            this.RegTextFunc<PurchaseAntibioticLine>((x) =>
            {
                StringBuilder sb = new StringBuilder();
                var line = x.ImportLines.FirstOrDefault();
                using (StringWriter w = new StringWriter(sb))
                {
                    w.Write("Compra - {0} Med. Antibiótico(s)", x.ImportLines.Count());
                    if (line != null && this.HasSerial(line.TicketSaleSerial))
                        w.Write(" - Serial {0}", line.TicketSaleSerial);
                    w.Write(" - N. Nota Fiscal {0}", line.TicketSaleNumber);
                    w.Write(" - Forn. '{0}' ({1})", line.SupplierName, line.SupplierCnpj.ToCnpjFormat());
                }
                return sb.ToString();
            });

            // Sale summary: the prescription type and use type are shown through GetDescription,
            // the prescription date as dd/MM/yyyy, and the prescriber's council name, number and
            // state in parentheses.
            this.RegTextFunc<SellControlledLine>((x) =>
            {
                StringBuilder sb = new StringBuilder();
                var line = x.ImportLines.FirstOrDefault();
                using (StringWriter w = new StringWriter(sb))
                {
                    w.Write("Venda - {0} Med. Controlado(s)", x.ImportLines.Count());
                    w.Write(" - {0} N. {1} de Uso {2}", line.PrescriptionType.GetDescription(), line.PrescriptionNumber, line.PrescriptionUseType.GetDescription());
                    w.Write(" - Data da Presc. {0}", line.PrescriptionDate.ToString("dd/MM/yyyy"));
                    w.Write(" - Prescritor(a) '{0}' ( {1} {2} / {3} )", line.DoctorName, line.DoctorConcilName, line.DoctorConcilNumber, line.DoctorConcilUf);
                    // Controlled sales end with the buyer's name, while antibiotic sales below end
                    // with the patient's name instead.
                    w.Write(" - Comprador(a) '{0}'", line.BuyerName);
                }
                return sb.ToString();
            });

            this.RegTextFunc<SellAntibioticLine>((x) =>
            {
                StringBuilder sb = new StringBuilder();
                var line = x.ImportLines.FirstOrDefault();
                using (StringWriter w = new StringWriter(sb))
                {
                    w.Write("Venda - {0} Med. Antibiótico(s)", x.ImportLines.Count());
                    w.Write(" - {0} N. {1} de Uso {2}", line.PrescriptionType.GetDescription(), line.PrescriptionNumber, line.PrescriptionUseType.GetDescription());
                    w.Write(" - Data da Presc. {0}", line.PrescriptionDate.ToString("dd/MM/yyyy"));
                    w.Write(" - Prescritor(a) '{0}' ( {1} {2} / {3} )", line.DoctorName, line.DoctorConcilName, line.DoctorConcilNumber, line.DoctorConcilUf);
                    w.Write(" - Paciente '{0}'", line.PatientName);
                }
                return sb.ToString();
            });

            // Transfer summary shows origin and destination as "'origin' (cnpj) -> 'destiny'
            // (cnpj)", after the optional serial and the invoice number taken from the first line.
            this.RegTextFunc<TransferControlledLine>((x) =>
            {
                StringBuilder sb = new StringBuilder();
                var line = x.ImportLines.FirstOrDefault();
                using (StringWriter w = new StringWriter(sb))
                {
                    w.Write("Transferência - {0} Med. Controlado(s)", x.ImportLines.Count());
                    if (line != null && this.HasSerial(line.TicketSaleSerial))
                        w.Write(" - Serial {0}", line.TicketSaleSerial);
                    w.Write(" - N. Nota Fiscal {0}", line.TicketSaleNumber);
                    w.Write(" - '{0}' ({1})", line.OriginName, line.OriginCnpj.ToCnpjFormat());
                    w.Write(" -> '{0}' ({1})", line.DestinyName, line.DestinyCnpj.ToCnpjFormat());
                }
                return sb.ToString();
            });


            this.RegTextFunc<TransferAntibioticLine>((x) =>
            {
                StringBuilder sb = new StringBuilder();
                var line = x.ImportLines.FirstOrDefault();
                using (StringWriter w = new StringWriter(sb))
                {
                    w.Write("Transferência - {0} Med. Antibiótico(s)", x.ImportLines.Count());
                    if (line != null && this.HasSerial(line.TicketSaleSerial))
                        w.Write(" - Serial {0}", line.TicketSaleSerial);
                    w.Write(" - N. Nota Fiscal {0}", line.TicketSaleNumber);
                    w.Write(" - '{0}' ({1})", line.OriginName, line.OriginCnpj.ToCnpjFormat());
                    w.Write(" -> '{0}' ({1})", line.DestinyName, line.DestinyCnpj.ToCnpjFormat());
                }
                return sb.ToString();
            });


            // Loss summary carries only the line count and the first line's loss motive, given as
            // its description text.
            this.RegTextFunc<LostControlledLine>((x) =>
            {
                StringBuilder sb = new StringBuilder();
                var line = x.ImportLines.FirstOrDefault();
                using (StringWriter w = new StringWriter(sb))
                {
                    w.Write("Perda - {0} Med. Controlado(s)", x.ImportLines.Count());
                    w.Write(" - Motivo de '{0}'", line.Motive.GetDescription());
                }
                return sb.ToString();
            });

            this.RegTextFunc<LostAntibioticLine>((x) =>
            {
                StringBuilder sb = new StringBuilder();
                var line = x.ImportLines.FirstOrDefault();
                using (StringWriter w = new StringWriter(sb))
                {
                    w.Write("Perda - {0} Med. Antibiótico(s)", x.ImportLines.Count());
                    w.Write(" - Motivo de '{0}'", line.Motive.GetDescription());
                }
                return sb.ToString();
            });

            // The index functions ignore the group and return a constant that depends only on the
            // registered line type.
            this.RegImageIndexFunc<PurchaseControlledLine>((x) => _CONTROLLED_IMAGE_INDEX);
            this.RegImageIndexFunc<SellControlledLine>((x) => _CONTROLLED_IMAGE_INDEX);
            this.RegImageIndexFunc<TransferControlledLine>((x) => _CONTROLLED_IMAGE_INDEX);
            this.RegImageIndexFunc<LostControlledLine>((x) => _CONTROLLED_IMAGE_INDEX);

            this.RegImageIndexFunc<PurchaseAntibioticLine>((x) => _ANTIBIOTIC_IMAGE_INDEX);
            this.RegImageIndexFunc<SellAntibioticLine>((x) => _ANTIBIOTIC_IMAGE_INDEX);
            this.RegImageIndexFunc<TransferAntibioticLine>((x) => _ANTIBIOTIC_IMAGE_INDEX);
            this.RegImageIndexFunc<LostAntibioticLine>((x) => _ANTIBIOTIC_IMAGE_INDEX);
        }

        /// <summary>
        /// Null, empty or whitespace-only serials count as absent; for example "  " trims to empty
        /// and yields false.
        /// </summary>
        private bool HasSerial(string serial)
        {
            return serial != null && serial.Trim() != string.Empty;
        }

        /// <summary>
        /// The type argument decides which registered functions apply. DefLineType is given
        /// typeof(TImportLine) before the mount calls, and the interaction models are extracted
        /// after them. Returns this so the call can be chained.
        /// </summary>
        public MovimentationGroupAdapter Import<TImportLine>(MovimentationGroup<TImportLine> movimentationGroup)
            where TImportLine : ImportLine
        {
            this.DefLineType(typeof(TImportLine));
            this.MountDate(movimentationGroup);
            this.MountText(movimentationGroup);
            this.MountImageIndex(movimentationGroup);
            this.ImportFromGroup(movimentationGroup);
            this.ImportLines = movimentationGroup.ImportLines;

            return this;
        }

        /// <summary>
        /// A new holder is built on every call, so the extractor is resolved through IoC for the
        /// closed generic group type each time Import runs.
        /// </summary>
        private void ImportFromGroup<TImportLine>(MovimentationGroup<TImportLine> movimentationGroup)
            where TImportLine : ImportLine
        {
            ExtractorHolder<TImportLine> holder = new ExtractorHolder<TImportLine>();
            this._interactionModels = holder.Extractor.Extract(movimentationGroup);
        }

        /// <summary>
        /// Wraps the [Inject] field so the container can fill an extractor for
        /// MovimentationGroup&lt;TImportLine&gt;; the outer adapter cannot declare a field for each
        /// possible line type.
        /// </summary>
        private class ExtractorHolder<TImportLine>
            where TImportLine : ImportLine
        {
            [Inject]
            private IInteractionModelExtractor<MovimentationGroup<TImportLine>> _extractor;

            public ExtractorHolder()
            {
                // IoC.I.Solve(this) fills the injected _extractor field as the holder is
                // constructed, before Extractor is read in ImportFromGroup.
                IoC.I.Solve(this);
            }

            public IInteractionModelExtractor<MovimentationGroup<TImportLine>> Extractor
            {
                get { return this._extractor; }
            }
        }
    }
}
