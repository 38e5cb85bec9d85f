/*
 * Purchase form of a movement line, reading from fields 8 to 14 the invoice date, operation type,
 * serial and number, the supplier name and CNPJ, and the drugstore CNPJ. Its constructor adds
 * nothing of its own: the base constructor first calls OnValidate here, then runs its shared
 * checks, then calls OnLoad, which fills the shared properties before these.
 */
namespace Caldazo.Sngpc.App.Importers.Movimention.MedicineImportation
{
    using System;

    using Caldazo.Psicotropicos.Lib.Imports.Serializers.Brackets;
    using Caldazo.Psicotropicos.Lib.Utils;

    /// <summary>
    /// Purchase movement line. Adds the invoice data and the supplier after the shared fields.
    /// </summary>
    public class PurchaseMedicineLine : MedicineLine
    {
        #region Fields

        private enum FieldIndexes
        {
            /// <summary>
            /// Numbering continues after the shared fields 0 to 7, so both enums index the same raw
            /// line.
            /// </summary>
            TicketSaleDate = 8,
            TicketSaleOperationType = 9,
            TicketSaleSerialNumber = 10,
            TicketSaleNumber = 11,
            SupplierName = 12,
            SupplierCNPJ = 13,
            DrugstoreCNPJ = 14,
            /// <summary>
            /// One past the last index, so a valid purchase line has exactly 15 items.
            /// </summary>
            Count
        }

        #endregion

        #region Constructors

        public PurchaseMedicineLine(BracketLine bracketLine)
            : base(bracketLine)
        {
        }

        #endregion

        #region Properties

        public System.DateTime TicketSaleDate { get; set; }

        public long TicketSaleOperationType { get; set; }

        public string TicketSaleSerialNumber { get; set; }

        public long TicketSaleNumber { get; set; }

        public string SupplierName { get; set; }

        public string SupplierCNPJ { get; set; }

        public string DrugstoreCNPJ { get; set; }

        public override int MovimentationType
        {
            get
            {
                // Fixed for this type; OnCommit writes it back into field 0.
                return 0;
            }
        }

        #endregion

        #region Protected Methods

        protected override void OnLoad()
        {
            // Base first, so the shared properties are set before the purchase ones; OnValidate
            // has already fixed the item count, so fields 8 to 14 are in range.
            base.OnLoad();

            this.TicketSaleDate = Convert.ToDateTime(Line[(int)FieldIndexes.TicketSaleDate]);

            this.TicketSaleOperationType = Convert.ToInt64(Line[(int)FieldIndexes.TicketSaleOperationType]);

            this.TicketSaleSerialNumber = Line[(int)FieldIndexes.TicketSaleSerialNumber];

            this.TicketSaleNumber = Convert.ToInt64(Line[(int)FieldIndexes.TicketSaleNumber]);

            // Only the supplier name is trimmed; the serial number keeps any surrounding spaces.
            this.SupplierName = Line[(int)FieldIndexes.SupplierName].Trim();

            this.SupplierCNPJ = Clean.ToCnpj(Line[(int)FieldIndexes.SupplierCNPJ]);

            this.DrugstoreCNPJ = Clean.ToCnpj(Line[(int)FieldIndexes.DrugstoreCNPJ]);
        }

        protected override void OnValidate()
        {
            // An exact match is required, so a line of 14 or 16 items fails before any field is
            // read.
            if (Line.Count != (int)FieldIndexes.Count)
            {
                throw new LineIsNotValidException("Quantidade de itens na linha é inválida: a linha deve possuir " + (int)FieldIndexes.Count + " itens.", true);
            }

            if (!DATE_REGEX.IsMatch(Line[(int)FieldIndexes.TicketSaleDate]))
            {
                throw new LineIsNotValidException("Data da nota fiscal inválida: '" + Line[(int)FieldIndexes.TicketSaleDate] + "'", true);
            }

            // Accepts a single digit 1, 2 or 3, so "01" or "4" fails.
            if (!TICKET_SALE_OPERATION_TYPE_REGEX.IsMatch(Line[(int)FieldIndexes.TicketSaleOperationType]))
            {
                throw new LineIsNotValidException("Operação da nota fiscal inválida: '" + Line[(int)FieldIndexes.TicketSaleOperationType] + "'", true);
            }

            if (!NUMBER_REGEX.IsMatch(Line[(int)FieldIndexes.TicketSaleNumber]))
            {
                throw new LineIsNotValidException("Campo de nota fiscal inválido: '" + Line[(int)FieldIndexes.TicketSaleNumber] + "'", true);
            }

            // The supplier CNPJ must be plain digits, with no dots, slash or dash, before
            // Clean.ToCnpj receives it in OnLoad.
            if (!NUMBER_REGEX.IsMatch(Line[(int)FieldIndexes.SupplierCNPJ]))
            {
                throw new LineIsNotValidException("Campo de CNPJ do fornecedor inválido: '" + Line[(int)FieldIndexes.SupplierCNPJ] + "'", true);
            }
        }

        #endregion
    }
}
