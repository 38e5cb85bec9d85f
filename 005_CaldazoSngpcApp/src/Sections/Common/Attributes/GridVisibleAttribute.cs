using System;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    /// <summary>
    /// Atributo de propriedade que deve ser visível numa linha do grid.
    /// Caso esse atributo não seja utilizado, a propriedade a qual ele está sendo definido não será exibida
    /// no grid.
    /// </summary>
    internal class GridVisibleAttribute : Attribute
    {
    }
}
