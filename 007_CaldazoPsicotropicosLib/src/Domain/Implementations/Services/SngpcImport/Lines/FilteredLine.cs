/*
 * Reads only the first three fields of a line, at the same positions 0 to 2 as ImportLine, so the
 * concrete line class can be chosen before full parsing.
 */
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines
{
    public class FilteredLine
    {
        [LineField(0, "Tipo do Produto")]
        public LineProductType LineProductType { get; set; }

        [LineField(1, "Classe do Produto")]
        public LineClass LineClass { get; set; }

        [LineField(2, "Tipo de Movimentação")]
        public LineOperation LineOperation { get; set; }
    }
}
