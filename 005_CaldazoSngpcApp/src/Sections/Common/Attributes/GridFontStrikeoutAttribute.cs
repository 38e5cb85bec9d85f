using System;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    /// <summary>
    /// Atributo que indica que uma coluna deve ser exibida com seu texto cortado ao meio (tachada, rasurada).
    /// Exemplo:
    /// Esse texto tachado.
    /// </summary>
    public class GridFontStrikeoutAttribute : Attribute
    {
    }
}
