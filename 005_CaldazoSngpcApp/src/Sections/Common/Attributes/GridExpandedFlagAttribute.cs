using System;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    /// <summary>
    /// Atributo da informação que o sub-grid estará expandido.
    /// </summary>
    internal class GridExpandedFlagAttribute : Attribute
    {
    }
}
