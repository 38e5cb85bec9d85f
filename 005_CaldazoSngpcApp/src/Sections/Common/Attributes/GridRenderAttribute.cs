using System;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    /// <summary>
    /// Atributo que deve ser utilizado em propriedades que irão executar uma renderização no evento CellFormatting.
    /// Detalhe: esse atributo deve ser utilizado com o atributo <see cref="GridVisibleAttribute"/>.
    /// </summary>
    internal class GridRenderAttribute : Attribute
    {
        /// <summary>
        /// Holds only the method name; the method is looked up on the entity by that name, so
        /// renaming the method without updating this string breaks the lookup.
        /// </summary>
        private readonly string _renderMethodName;

        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="renderMethodName">Nome do método que deverá ser invocado para processar a renderização.
        /// Esse método deve estar localizada na entidade onde a propriedade está sendo definida, e o método
        /// deverá seguir o protótipo da função EventHandler do .NET.</param>
        public GridRenderAttribute(string renderMethodName)
        {
            // Null is refused here, so RenderMethodName is never null once the attribute exists.
            if (renderMethodName == null)
            {
                throw new ArgumentNullException("renderMethodName");
            }

            _renderMethodName = renderMethodName;
        }

        /// <summary>
        /// Nome do método que deverá ser invocado para processar a renderização.
        /// </summary>
        public string RenderMethodName
        {
            get { return _renderMethodName; }
        }
    }
}
