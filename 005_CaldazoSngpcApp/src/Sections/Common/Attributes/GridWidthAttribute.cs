using System;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    /// <summary>
    /// Esse atributo informa a largura de uma determinada coluna na exibição.
    /// </summary>
    internal class GridWidthAttribute : Attribute
    {
        public GridWidthAttribute(int width)
        {
            // Width is stored as given; zero or negative values are not rejected here.
            Width = width;
        }

        public int Width { get; private set; }
    }
}
