using System;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    /// <summary>
    /// Atributo que deve ser utilizado em propriedades que precisam ser exibidas com o campo formatado.
    /// Detalhe: esse atributo deve ser utilizado com o atributo <see cref="GridVisibleAttribute"/>.
    /// </summary>
    internal class GridFormatAttribute : Attribute
    {
        private readonly string _format;

        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="format">Propriedade de formatação, utilizada no método <see cref="string.Format(string, object[])"/>.
        /// Exemplo: "dd/MM/yyyy".</param>
        public GridFormatAttribute(string format)
        {
            // Null is rejected at once so a bad format fails when the attribute is read, not at
            // every cell.
            if (format == null)
            {
                throw new ArgumentNullException("format");
            }

            _format = format;
        }

        /// <summary>
        /// Devolve o texto a ser apresentado de um campo tendo como base o valor fornecido e o formato indicado
        /// no construtor.
        /// </summary>
        /// <param name="o">Valor à ser exibido.</param>
        /// <returns>Texto formatado a ser apresentado na <see cref="DataGridViewColumn"/>.
        /// Exemplo: "19/12/2011".</returns>
        public string GetFormattedText(object o)
        {
            // The format is spliced inside a composite item, so "dd/MM/yyyy" yields
            // "{0:dd/MM/yyyy}". A null value gives an empty string, and a format holding a brace
            // can throw FormatException here.
            return string.Format("{0:" + _format + "}", o);
        }
    }
}
