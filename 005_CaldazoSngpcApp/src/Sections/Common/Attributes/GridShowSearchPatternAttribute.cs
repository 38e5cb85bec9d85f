using System;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    /// <summary>
    /// Esse atributo deverá ser utilizado nas propriedades do tipos string que deverão ser mostradas no grid, mas
    /// os dados apresentados não poderão ser formatados.
    /// o formatado (texto bruto).
    /// </summary>
    internal class GridShowSearchPatternAttribute : Attribute
    {
    }
}
