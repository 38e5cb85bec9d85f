using System;

namespace Caldazo.Sngpc.App.Sections.Common
{
    /// <summary>
    /// Event data carrying a single model object.
    /// </summary>
    public class PagedGridItemArgs : EventArgs
    {
        public object Model { get; set; }
    }
}
