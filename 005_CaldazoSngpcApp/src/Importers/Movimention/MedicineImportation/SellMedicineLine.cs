/*
 * Maps a sale movement line between its bracket-delimited text fields and typed prescription,
 * prescriber and customer properties. OnLoad runs base.OnLoad and then parses positions 8 to 20 of
 * the shared Line list into properties. OnCommit runs base.OnCommit and then writes those
 * properties back to the same positions. OnValidate checks the raw item count and field formats,
 * and Equals layers field comparisons on top of base.Equals.
 */
namespace Caldazo.Sngpc.App.Importers.Movimention.MedicineImportation
{
    using System;

    using Caldazo.Psicotropicos.Lib.Entities;
    using Caldazo.Psicotropicos.Lib.Imports.Serializers.Brackets;
    using Caldazo.Psicotropicos.Lib.Utils;

    public class SellMedicineLine : MedicineLine
    {
        #region Fields

        /// <summary>
        /// Positions of each sale field in Line. Count is one past the last field, so it equals 21,
        /// the exact number of items a sale line must have.
        /// </summary>
        private enum FieldIndexes
        {
            PrescriptionType = 8,
            PrescriptionNumber = 9,
            PrescriptionDate = 10,
            PrescriptionDoctorName = 11,
            DoctorNumber = 12,
            DoctorConcil = 13,
            UFConcil = 14,
            UseType = 15,
            CustomerName = 16,
            CustomerDocumentNumber = 17,
            CustomerDocumentType = 18,
            CustomerDocumentInstitute = 19,
            CustomerDocumentUF = 20,
            Count
        }

        #endregion

        #region Constructors   
             
        /// <summary>
        /// Nothing is parsed here; the properties stay at their defaults until OnLoad runs.
        /// </summary>
        public SellMedicineLine(BracketLine bracketLine)
            : base(bracketLine)
        {
        }

        #endregion

        #region Properties

        public long PrescriptionType { get; set; }

        public string PrescriptionNumber { get; set; }

        public System.DateTime PrescriptionDate { get; set; }

        public string PrescriptionDoctorName { get; set; }

        public long DoctorNumber { get; set; }

        public string DoctorConcil { get; set; }

        public string DoctorUFConcil { get; set; }

        public int UseType { get; set; }

        public string CustomerName { get; set; }

        public string CustomerDocumentNumber { get; set; }

        /// <summary>
        /// Null when the document type field is empty, which lets that optional field round-trip.
        /// </summary>
        public int? CustomerDocumentType { get; set; }

        /// <summary>
        /// Kept at the CustomerDocumentInstitute position in the line.
        /// </summary>
        public string Dispatcher { get; set; }

        public string CustomerDocumentUF { get; set; }

        /// <summary>
        /// Fixed at 1 for every sale line; TransferMedicineLine returns 2.
        /// </summary>
        public override int MovimentationType
        {
            get
            {
                return 1;
            }
        }

        #endregion

        #region Protected Methods

        protected override void OnCommit()
        {
            base.OnCommit();

            // The base class writes its own fields first; the assignments below only touch
            // positions 8 to 20, so their order among themselves does not matter.
            Line[(int)FieldIndexes.PrescriptionType] = this.PrescriptionType.ToString();

            Line[(int)FieldIndexes.PrescriptionNumber] = this.PrescriptionNumber;

            // Written day-first: day 5 of month 3 becomes "05/03/" followed by the four-digit
            // year.
            Line[(int)FieldIndexes.PrescriptionDate] = this.PrescriptionDate.ToString("dd/MM/yyyy");

            Line[(int)FieldIndexes.PrescriptionDoctorName] = this.PrescriptionDoctorName;

            Line[(int)FieldIndexes.DoctorNumber] = this.DoctorNumber.ToString();

            Line[(int)FieldIndexes.DoctorConcil] = this.DoctorConcil;

            Line[(int)FieldIndexes.UFConcil] = this.DoctorUFConcil;

            Line[(int)FieldIndexes.UseType] = this.UseType.ToString();

            Line[(int)FieldIndexes.CustomerName] = this.CustomerName;
            
            Line[(int)FieldIndexes.CustomerDocumentNumber] = this.CustomerDocumentNumber;

            // A null value formats as an empty string, which is the same empty field that OnLoad
            // turns back into null.
            Line[(int)FieldIndexes.CustomerDocumentType] = this.CustomerDocumentType.ToString();

            Line[(int)FieldIndexes.CustomerDocumentInstitute] = this.Dispatcher;

            Line[(int)FieldIndexes.CustomerDocumentUF] = this.CustomerDocumentUF;
        }

        protected override void OnLoad()
        {
            // Base fields load first. The Convert calls below throw on text they cannot parse, and
            // OnValidate checks these same positions by regex.
            base.OnLoad();

            this.PrescriptionType = Convert.ToInt64(Line[(int)FieldIndexes.PrescriptionType]);

            this.PrescriptionNumber = Line[(int)FieldIndexes.PrescriptionNumber];

            // Convert.ToDateTime parses with the current culture, while OnCommit always writes
            // dd/MM/yyyy.
            this.PrescriptionDate = Convert.ToDateTime(Line[(int)FieldIndexes.PrescriptionDate]);

            this.PrescriptionDoctorName = Line[(int)FieldIndexes.PrescriptionDoctorName];

            this.DoctorNumber = Convert.ToInt64(Line[(int)FieldIndexes.DoctorNumber]);

            this.DoctorConcil = Line[(int)FieldIndexes.DoctorConcil];

            this.DoctorUFConcil = Line[(int)FieldIndexes.UFConcil];

            this.UseType = Convert.ToInt32(Line[(int)FieldIndexes.UseType]);

            this.CustomerName = Line[(int)FieldIndexes.CustomerName];

            this.CustomerDocumentNumber = Line[(int)FieldIndexes.CustomerDocumentNumber];

            // Empty or null text becomes null here instead of being passed to Convert.ToInt32.
            this.CustomerDocumentType = string.IsNullOrEmpty(Line[(int)FieldIndexes.CustomerDocumentType]) ? (int?)null : Convert.ToInt32(Line[(int)FieldIndexes.CustomerDocumentType]);

            this.Dispatcher = Line[(int)FieldIndexes.CustomerDocumentInstitute];

            this.CustomerDocumentUF = Line[(int)FieldIndexes.CustomerDocumentUF];
        }

        protected override void OnValidate()
        {
            // Checked first so every indexed read below stays in range. A line with 20 or 22 items
            // is rejected before any regex runs.
            if (Line.Count != (int)FieldIndexes.Count)
            {
                throw new LineIsNotValidException("Quantidade de itens na linha é inválida: a linha deve possuir " + (int)FieldIndexes.Count + " itens.", true);
            }

            // Checks run in a fixed order, so only the first failing field is reported, and its
            // offending text is quoted in the message.
            if (!RECIPE_TYPE_REGEX.IsMatch(Line[(int)FieldIndexes.PrescriptionType]))
            {
                throw new LineIsNotValidException("Campo de tipo da receita inválido: '" + Line[(int)FieldIndexes.PrescriptionType] + "'", true);
            }

            if (!USE_TYPE_REGEX.IsMatch(Line[(int)FieldIndexes.UseType]))
            {
                throw new LineIsNotValidException("Campo de tipo de uso inválido: '" + Line[(int)FieldIndexes.UseType] + "'", true);
            }

            if (!CUSTOMER_DOCUMENT_TYPE_REGEX.IsMatch(Line[(int)FieldIndexes.CustomerDocumentType]))
            {
                throw new LineIsNotValidException("Campo de tipo do documento inválido: '" + Line[(int)FieldIndexes.CustomerDocumentType] + "'", true);
            }

            if (!NUMBER_REGEX.IsMatch(Line[(int)FieldIndexes.DoctorNumber]))
            {
                throw new LineIsNotValidException("Campo de nome do prescritor inválido: '" + Line[(int)FieldIndexes.DoctorNumber] + "'", true);
            }

            if (!DATE_REGEX.IsMatch(Line[(int)FieldIndexes.PrescriptionDate]))
            {
                throw new LineIsNotValidException("Data da receita inválida: '" + Line[(int)FieldIndexes.PrescriptionDate] + "'", true);
            }

            if (!DISPATCHER_TYPE_REGEX.IsMatch(Line[(int)FieldIndexes.CustomerDocumentInstitute]))
            {
                throw new LineIsNotValidException("Campo do orgão expedidor inválido: '" + Line[(int)FieldIndexes.CustomerDocumentInstitute] + "'", true);
            }

            // The same UF pattern guards both the council state here and the document issuer state
            // below.
            if (!UF_TYPE_REGEX.IsMatch(Line[(int)FieldIndexes.UFConcil]))
            {
                throw new LineIsNotValidException("Campo do estado do conselho profissional inválida: '" + Line[(int)FieldIndexes.UFConcil] + "'", true);
            }

            if (!UF_TYPE_REGEX.IsMatch(Line[(int)FieldIndexes.CustomerDocumentUF]))
            {
                throw new LineIsNotValidException("Campo do estado do orgão expedidor inválido: '" + Line[(int)FieldIndexes.CustomerDocumentUF] + "'", true);
            }

            if (!DOCTOR_CONCIL_REGEX.IsMatch(Line[(int)FieldIndexes.DoctorConcil]))
            {
                throw new LineIsNotValidException("Campo do conselho prescritor inválido: '" + Line[(int)FieldIndexes.DoctorConcil] + "'", true);
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is SellMedicineLine)
            {
                SellMedicineLine line = (SellMedicineLine)obj;

                // Compares the typed sale fields by value, with PrescriptionDate including its
                // time part, and only then defers to base.Equals. A mismatch, or an argument of
                // another type, returns false.
                if (line.PrescriptionType == this.PrescriptionType &&
                    line.PrescriptionType == this.PrescriptionType &&
                    line.PrescriptionNumber == this.PrescriptionNumber &&
                    line.PrescriptionDate == this.PrescriptionDate &&
                    line.PrescriptionDoctorName == this.PrescriptionDoctorName &&
                    line.DoctorNumber == this.DoctorNumber &&
                    line.DoctorConcil == this.DoctorConcil &&
                    line.DoctorUFConcil == this.DoctorUFConcil &&
                    line.UseType == this.UseType &&
                    line.CustomerDocumentNumber == this.CustomerDocumentNumber &&
                    line.CustomerDocumentType == this.CustomerDocumentType &&
                    line.Dispatcher == this.Dispatcher &&
                    line.CustomerDocumentUF == this.CustomerDocumentUF)
                {
                    return base.Equals(obj);
                }
            }

            return false;
        }

        /// <summary>
        /// The hash comes only from the base class. Because Equals also requires base.Equals, lines
        /// that are equal here hash alike as long as the base keeps its own Equals and GetHashCode
        /// consistent.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
