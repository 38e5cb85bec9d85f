using System;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    /// <summary>
    /// Esse atributo deve ser aplicado em propriedades das entidades que devem ser exibidas em um agrupamento de
    /// linhas do grid.
    /// </summary>
    internal class GridGroupAttribute : Attribute
    {
    }
}
