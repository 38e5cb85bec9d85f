namespace Caldazo.Sngpc.App.Importers.Movimention
{
    using System;

    using Caldazo.Psicotropicos.Lib.Imports.Serializers.Brackets;

    /// <summary>
    /// One line of a movement file, kept as its bracketed fields.
    /// </summary>
    public abstract class ProductLine
    {
        protected ProductLine(BracketLine bracketLine)
        {
            if (bracketLine == null)
            {
                throw new ArgumentNullException("bracketLine");
            }

            this.Line = bracketLine;
        }

        public BracketLine Line { get; private set; }
    }
}
