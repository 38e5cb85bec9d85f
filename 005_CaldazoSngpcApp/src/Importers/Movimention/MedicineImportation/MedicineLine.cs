/*
 * Turns one bracket-separated movement line into typed properties and can write them back.
 * CreateByLine reads field 0 and builds the matching subclass. That subclass's construction runs
 * through this base constructor, which calls the subclass's OnValidate and then checks the shared
 * date, MS registration and quantity. Last it calls OnLoad, which the subclass extends to fill its
 * own properties. Any failed check throws LineIsNotValidException, so no object is produced.
 * OnCommit goes the other way and copies the properties into the raw line.
 */
namespace Caldazo.Sngpc.App.Importers.Movimention.MedicineImportation
{
    using System;
    using System.Globalization;
    using System.Text.RegularExpressions;

    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Imports.Serializers.Brackets;

    /// <summary>
    /// Movement line of a medicine. Fields 0 to 7 are shared by every type; field 0 is the
    /// movement type, numbered as the ticket's LINE_TYPE (0 purchase, 1 sale, 2 transfer, 3 loss).
    /// </summary>
    public abstract class MedicineLine : ProductLine
    {
        #region Fields

        /// <summary>
        /// Positions of the shared fields in the raw line; subclasses number their own fields from
        /// 8 onward.
        /// </summary>
        private enum FieldIndexes
        {
            MovimentationType = 0,
            OperationDate = 1,
            RegisterMS = 2,
            ProductName = 3,
            ManufacturerName = 4,
            MeasureType = 5,
            Quantity = 6,
            ManufactureGroup = 7
        }

        /// <summary>
        /// Every pattern is anchored at both ends, so the whole field must match; NUMBER_REGEX also
        /// rejects empty text because it needs at least one digit.
        /// </summary>
        protected static readonly Regex NUMBER_REGEX = new Regex(@"^[0-9]+$", RegexOptions.Compiled);
        protected static readonly Regex DATE_REGEX = new Regex(@"^[0-9]{2}/[0-9]{2}/[0-9]{4}$", RegexOptions.Compiled);
        /// <summary>
        /// Accepted ranges: recipe type 1 to 5, use type 0 or 1, customer document type one or two
        /// digits, ticket sale operation type 1 to 3; the letter-only and council patterns ignore
        /// case.
        /// </summary>
        protected static readonly Regex RECIPE_TYPE_REGEX = new Regex(@"^[1-5]$", RegexOptions.Compiled);
        protected static readonly Regex USE_TYPE_REGEX = new Regex(@"^[01]$", RegexOptions.Compiled);
        protected static readonly Regex CUSTOMER_DOCUMENT_TYPE_REGEX = new Regex(@"^[0-9]{1,2}$", RegexOptions.Compiled);
        protected static readonly Regex DISPATCHER_TYPE_REGEX = new Regex(@"^[A-Z]+$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        protected static readonly Regex UF_TYPE_REGEX = new Regex(@"^[A-Z]{2}$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        protected static readonly Regex DOCTOR_CONCIL_REGEX = new Regex(@"^(CRM|CRMV|CRO|COREN|CRF|RMS|CRBIO|CREA)$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        protected static readonly Regex TICKET_SALE_OPERATION_TYPE_REGEX = new Regex(@"^[1-3]$", RegexOptions.Compiled);

        #endregion

        #region Constructors

        /// <summary>
        /// Each type checks its own item count first, so the shared fields are read in range.
        /// </summary>
        protected MedicineLine(BracketLine bracketLine)
            : base(bracketLine)
        {
            // A subclass override runs here before the subclass constructor body, so it can rely
            // only on Line, not on anything that constructor would set.
            this.OnValidate();

            // Only the dd/MM/yyyy shape is checked here, so a well-formed but impossible date such
            // as 31/02/2024 passes and instead makes ParseExact in OnLoad throw.
            if (!DATE_REGEX.IsMatch(Line[(int)FieldIndexes.OperationDate]))
            {
                throw new LineIsNotValidException("Data da movimentação inválida: '" + Line[(int)FieldIndexes.OperationDate] + "'", true);
            }

            if (!NUMBER_REGEX.IsMatch(Line[(int)FieldIndexes.RegisterMS]))
            {
                throw new LineIsNotValidException("Campo de registro MS inválido: '" + Line[(int)FieldIndexes.RegisterMS] + "'", true);
            }

            // Digits only, so a quantity such as 12.5 or -1 is rejected and OnLoad's
            // Convert.ToDecimal receives a whole number.
            if (!NUMBER_REGEX.IsMatch(Line[(int)FieldIndexes.Quantity]))
            {
                throw new LineIsNotValidException("Campo de quantidade inválido: '" + Line[(int)FieldIndexes.Quantity] + "'", true);
            }

            // Reached only after every check has passed, so OnLoad reads fields already known to
            // be present and well shaped.
            this.OnLoad();
        }

        #endregion

        #region Properties

        public abstract int MovimentationType { get; }

        public DateTime OperationDate { get; set; }

        public string RegisterMS { get; set; }

        public string ProductName { get; set; }

        public string ManufacturerName { get; set; }

        public int MeasureType { get; set; }

        public decimal Quantity { get; set; }

        public string ManufactureGroup { get; set; }

        /// <summary>
        /// The import ticket the line was read from.
        /// </summary>
        public object Tag { get; set; }

        public ImportMovimentationTicket.TicketStatus LineStatus { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates the line of the type that field 0 names.
        /// </summary>
        public static MedicineLine CreateByLine(BracketLine bracketLine)
        {
            int liType;

            // Text that is not a number, or a number matching none of the cases, falls through to
            // the exception below.
            if (int.TryParse(bracketLine[(int)FieldIndexes.MovimentationType], out liType))
            {
                switch (liType)
                {
                    case ImportMovimentationTicket.PURCHASE:
                        return new PurchaseMedicineLine(bracketLine);
                    case ImportMovimentationTicket.SELL:
                        return new SellMedicineLine(bracketLine);
                    case ImportMovimentationTicket.TRANSFER:
                        return new TransferMedicineLine(bracketLine);
                    case ImportMovimentationTicket.LOST:
                        return new LostMedicineLine(bracketLine);
                }
            }

            throw new LineIsNotValidException("Tipo de movimentação inválido: '" + bracketLine[(int)FieldIndexes.MovimentationType] + "'", true);
        }

        /// <summary>
        /// Compares the shared fields.
        /// </summary>
        public override bool Equals(object obj)
        {
            // ProductName, ManufacturerName, MeasureType, Tag and LineStatus take no part, so two
            // lines that differ only in those count as equal.
            MedicineLine loLine = obj as MedicineLine;

            return loLine != null &&
                   loLine.MovimentationType == this.MovimentationType &&
                   loLine.OperationDate == this.OperationDate &&
                   loLine.RegisterMS == this.RegisterMS &&
                   loLine.Quantity == this.Quantity &&
                   loLine.ManufactureGroup == this.ManufactureGroup;
        }

        public override int GetHashCode()
        {
            // Combines exactly the fields Equals compares, so equal lines hash alike; a null
            // string hashes as an empty one.
            return this.MovimentationType ^ this.OperationDate.GetHashCode() ^ (this.RegisterMS ?? "").GetHashCode() ^
                   this.Quantity.GetHashCode() ^ (this.ManufactureGroup ?? "").GetHashCode();
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Writes the shared fields back into the raw line.
        /// </summary>
        protected virtual void OnCommit()
        {
            // The type digit comes from the subclass's MovimentationType, not from the text that
            // was read.
            Line[(int)FieldIndexes.MovimentationType] = this.MovimentationType.ToString();
            Line[(int)FieldIndexes.OperationDate] = this.OperationDate.ToString("dd/MM/yyyy");
            Line[(int)FieldIndexes.RegisterMS] = this.RegisterMS;
            Line[(int)FieldIndexes.ProductName] = this.ProductName;
            Line[(int)FieldIndexes.ManufacturerName] = this.ManufacturerName;
            Line[(int)FieldIndexes.MeasureType] = this.MeasureType.ToString();
            Line[(int)FieldIndexes.Quantity] = this.Quantity.ToString();
            Line[(int)FieldIndexes.ManufactureGroup] = this.ManufactureGroup;
        }

        protected virtual void OnLoad()
        {
            this.OperationDate = DateTime.ParseExact(Line[(int)FieldIndexes.OperationDate], "dd/MM/yyyy", CultureInfo.InvariantCulture);
            this.RegisterMS = Line[(int)FieldIndexes.RegisterMS];
            this.ProductName = Line[(int)FieldIndexes.ProductName];
            this.ManufacturerName = Line[(int)FieldIndexes.ManufacturerName];
            this.MeasureType = Convert.ToInt32(Line[(int)FieldIndexes.MeasureType]);
            this.Quantity = Convert.ToDecimal(Line[(int)FieldIndexes.Quantity]);
            this.ManufactureGroup = Line[(int)FieldIndexes.ManufactureGroup];
        }

        /// <summary>
        /// Checks the item count of the type and its own fields.
        /// </summary>
        protected abstract void OnValidate();

        #endregion
    }
}
