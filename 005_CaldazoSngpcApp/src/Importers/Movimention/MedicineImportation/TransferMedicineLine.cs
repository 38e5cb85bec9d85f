/*
 * Maps a transfer movement line, described by invoice fields at positions 8 to 15, between its
 * bracket-line text and typed properties. OnLoad parses those positions after base.OnLoad,
 * normalizing the serial number and both CNPJs along the way. OnCommit writes the properties back
 * to the same positions after base.OnCommit. OnValidate checks the item count and the numeric,
 * date and operation-type formats of the raw text, and Equals compares invoice identity fields
 * before deferring to the base.
 */
namespace Caldazo.Sngpc.App.Importers.Movimention.MedicineImportation
{
    using System;

    using Caldazo.Psicotropicos.Lib.Entities;
    using Caldazo.Psicotropicos.Lib.Imports.Serializers.Brackets;
    using Caldazo.Psicotropicos.Lib.Utils;

    public class TransferMedicineLine : MedicineLine
    {
        #region Fields

        /// <summary>
        /// Positions of the transfer fields. Count is 16, the exact item count a transfer line must
        /// have; OnLoad and OnCommit use the matching literal numbers rather than these names.
        /// </summary>
        private enum FieldIndexes
        {
            TicketSaleDate = 8,

            TicketSaleOperationType = 9,

            TicketSaleSerialNumber = 10,

            TicketSaleNumber = 11,

            TicketSaleCNPJOrigin = 12,

            TicketSaleCNPJDestiny = 13,

            TicketSaleOriginName = 14,

            TicketSaleDestinyName = 15,

            Count
        }

        #endregion

        #region Constructors

        public TransferMedicineLine(BracketLine bracketLine)
            : base(bracketLine)
        {
        }

        #endregion

        #region Properties

        public string TicketSaleCNPJDestiny { get; set; }

        public string TicketSaleCNPJOrigin { get; set; }

        public System.DateTime TicketSaleDate { get; set; }

        public string TicketSaleSerialNumber { get; set; }

        public long TicketSaleNumber { get; set; }

        public long TicketSaleOperationType { get; set; }

        public string TicketSaleOriginName { get; set; }

        public string TicketSaleDestinyName { get; set; }

        /// <summary>
        /// Fixed at 2 for every transfer line; SellMedicineLine returns 1.
        /// </summary>
        public override int MovimentationType
        {
            get
            {
                return 2;
            }
        }
        
        #endregion

        #region Protected Methods

        protected override void OnCommit()
        {
            base.OnCommit();

            // Each literal index equals a FieldIndexes value, for example 10 for
            // TicketSaleSerialNumber and 13 for TicketSaleCNPJDestiny. Every write targets a
            // different position, so their order is free.
            this.Line[10] = this.TicketSaleSerialNumber;

            // CNPJs pass through Clean.ToCnpj on load and are written back through
            // Clean.RemoveSymbols.
            this.Line[13] = Clean.RemoveSymbols(this.TicketSaleCNPJDestiny);

            this.Line[12] = Clean.RemoveSymbols(this.TicketSaleCNPJOrigin);

            this.Line[9] = this.TicketSaleOperationType.ToString();

            this.Line[8] = this.TicketSaleDate.ToString("dd/MM/yyyy");

            this.Line[11] = this.TicketSaleNumber.ToString();

            this.Line[14] = this.TicketSaleOriginName.Trim();

            this.Line[15] = this.TicketSaleDestinyName.Trim();
        }

        protected override void OnLoad()
        {
            base.OnLoad();

            // Zero marks an unusable serial. It stays 0 when the conversion throws, and that
            // exception is only printed to the console; it is also 0 when the field parses to 0.
            int ticketSaleSerialNumber = 0;

            try
            {
                ticketSaleSerialNumber = Convert.ToInt32(this.Line[10]);
            }
            catch (Exception ecx)
            {
                Console.WriteLine(ecx);
            }

            // For example, "ABC" fails to convert and "0" parses to 0, so both give "00000", while
            // "123" keeps the original text "123" without padding.
            this.TicketSaleSerialNumber = ticketSaleSerialNumber == 0 ? "00000" : this.Line[10];

            this.TicketSaleCNPJDestiny = Clean.ToCnpj(Line[13]);

            this.TicketSaleCNPJOrigin = Clean.ToCnpj(Line[12]);

            this.TicketSaleOperationType = Convert.ToInt64(Line[9]);

            // Convert.ToDateTime parses with the current culture, whereas OnCommit writes
            // dd/MM/yyyy.
            this.TicketSaleDate = Convert.ToDateTime(Line[8]);

            this.TicketSaleNumber = Convert.ToInt64(Line[11]);

            // Names are trimmed both here and on commit, so surrounding spaces do not survive a
            // load and commit through these methods.
            this.TicketSaleOriginName = Line[14].Trim();

            this.TicketSaleDestinyName = Line[15].Trim();
        }

        protected override void OnValidate()
        {
            // Runs first so the indexed reads below stay in range, which requires exactly 16
            // items.
            if (this.Line.Count != (int)FieldIndexes.Count)
            {
                throw new LineIsNotValidException("Quantidade de itens na linha é inválida: a linha deve possuir " + (int)FieldIndexes.Count + " itens.", true);
            }

            // Only the CNPJs, invoice number, date and operation type are format-checked here; the
            // serial number and names reach OnLoad unchecked.
            if (!NUMBER_REGEX.IsMatch(this.Line[(int)FieldIndexes.TicketSaleCNPJDestiny]))
            {
                throw new LineIsNotValidException("Campo de CNPJ de destino inválido: '" + this.Line[(int)FieldIndexes.TicketSaleCNPJDestiny] + "'", true);
            }

            if (!NUMBER_REGEX.IsMatch(this.Line[(int)FieldIndexes.TicketSaleCNPJOrigin]))
            {
                throw new LineIsNotValidException("Campo de CNPJ de origem inválido: '" + this.Line[(int)FieldIndexes.TicketSaleCNPJOrigin] + "'", true);
            }

            if (!NUMBER_REGEX.IsMatch(this.Line[(int)FieldIndexes.TicketSaleNumber]))
            {
                throw new LineIsNotValidException("Campo de nota fiscal inválido: '" + this.Line[(int)FieldIndexes.TicketSaleNumber] + "'", true);
            }

            if (!DATE_REGEX.IsMatch(this.Line[(int)FieldIndexes.TicketSaleDate]))
            {
                throw new LineIsNotValidException("Data da nota fiscal inválido: '" + this.Line[(int)FieldIndexes.TicketSaleDate] + "'", true);
            }

            if (!TICKET_SALE_OPERATION_TYPE_REGEX.IsMatch(this.Line[(int)FieldIndexes.TicketSaleOperationType]))
            {
                throw new LineIsNotValidException("Operação da nota fiscal inválida: '" + this.Line[(int)FieldIndexes.TicketSaleOperationType] + "'", true);
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is TransferMedicineLine)
            {
                TransferMedicineLine line = (TransferMedicineLine)obj;

                // Names are not compared. Only the serial, number, operation type, date and both
                // CNPJs must match before base.Equals decides.
                if (line.TicketSaleSerialNumber == this.TicketSaleSerialNumber &&
                    line.TicketSaleNumber == this.TicketSaleNumber &&
                    line.TicketSaleOperationType == this.TicketSaleOperationType &&
                    line.TicketSaleDate == this.TicketSaleDate &&
                    line.TicketSaleCNPJOrigin == this.TicketSaleCNPJOrigin &&
                    line.TicketSaleCNPJDestiny == this.TicketSaleCNPJDestiny)
                {
                    return base.Equals(line);
                }

                return false;
            }
           
            throw new InvalidOperationException("obj não é do tipo TransferMedicineLine");
        }

        /// <summary>
        /// The hash comes only from the base class, which stays consistent with Equals here because
        /// every equal pair must also pass base.Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
