/*
 * Empty marker attribute; the list fillers read the marked property as row background color.
 */
using System;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    class GridBackgroundColorAttribute : Attribute
    {
    }
}
