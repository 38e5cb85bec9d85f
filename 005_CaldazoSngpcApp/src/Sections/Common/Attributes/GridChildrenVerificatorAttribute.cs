/*
 * Empty marker attribute; TreeListViewFiller uses the marked property to decide whether a row can
 * expand.
 */
using System;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    public class GridChildrenVerificatorAttribute : Attribute
    {
    }
}
