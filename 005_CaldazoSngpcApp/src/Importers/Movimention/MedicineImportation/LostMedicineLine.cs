namespace Caldazo.Sngpc.App.Importers.Movimention.MedicineImportation
{
    using System;

    using Caldazo.Psicotropicos.Lib.Imports.Serializers.Brackets;

    /// <summary>
    /// Loss movement line. Adds the motive of the loss after the shared fields.
    /// </summary>
    public class LostMedicineLine : MedicineLine
    {
        #region Fields

        private enum FieldIndexes
        {
            Motive = 8,
            /// <summary>
            /// One past the last index, so a valid loss line has exactly 9 items.
            /// </summary>
            Count
        }

        #endregion

        #region Constructors

        public LostMedicineLine(BracketLine bracketLine)
            : base(bracketLine)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The code of the loss motive (1 to 9, as the SNGPC numbers them).
        /// </summary>
        public int Motive { get; set; }

        public override int MovimentationType
        {
            get
            {
                return 3;
            }
        }

        #endregion

        #region Protected Methods

        protected override void OnLoad()
        {
            base.OnLoad();

            this.Motive = Convert.ToInt32(Line[(int)FieldIndexes.Motive]);
        }

        protected override void OnValidate()
        {
            if (Line.Count != (int)FieldIndexes.Count)
            {
                throw new LineIsNotValidException("Quantidade de itens na linha é inválida: a linha deve possuir " + (int)FieldIndexes.Count + " itens.", true);
            }

            if (!NUMBER_REGEX.IsMatch(Line[(int)FieldIndexes.Motive]))
            {
                throw new LineIsNotValidException("Campo do motivo da perda inválido: '" + Line[(int)FieldIndexes.Motive] + "'", true);
            }
        }

        #endregion
    }
}
