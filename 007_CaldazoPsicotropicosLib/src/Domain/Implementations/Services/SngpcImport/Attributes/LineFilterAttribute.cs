/*
 * Attribute that tags an import-line class with a product type, class and operation;
 * LineFilterManager reads these three values to map a line's leading fields to the tagged class.
 */
using System;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Attributes
{
    /// <summary>
    /// Representa um atributo de filtragem de linha
    /// </summary>
    internal class LineFilterAttribute:Attribute
    {
        /// <summary>
        /// The setters are private and only the constructor assigns them, so a tag's values are
        /// fixed once declared.
        /// </summary>
        public LineProductType LineProductType { get; private set; }
        public LineClass LineClass { get; private set; }
        public LineOperation LineOperation { get; private set; }

        public LineFilterAttribute(LineProductType lineProductType, LineClass lineClass, LineOperation lineOperation)
        {
            LineProductType = lineProductType;
            LineClass = lineClass;
            LineOperation = lineOperation;
        }
    }
}
