using System;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    /// <summary>
    /// Titulo do header do grid.
    /// </summary>
    internal class GridTitleAttribute : Attribute
    {
        public string Title { get; private set; }

        public GridTitleAttribute(string title)
        {
            // Title is stored as given, with no null check, unlike the format and render
            // attributes.
            Title = title;
        }
    }
}
