/*
 * Declares an empty attribute class that carries no data and works only as a presence marker.
 */
using System;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    public class GridOwnerDrawAttribute : Attribute
    {
    }
}
