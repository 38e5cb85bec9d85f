using System;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    /// <summary>
    /// Atributo que deve ser utilizado em propriedades que irão exibir uma imagem dentro do grid.
    /// Detalhe: esse atributo deve ser utilizado com o atributo <see cref="GridVisibleAttribute"/>.
    /// </summary>
    internal class GridImageAttribute : Attribute
    {
        /// <summary>
        /// Construtor.
        /// </summary>
        public GridImageAttribute()
        {
        }
    }
}
