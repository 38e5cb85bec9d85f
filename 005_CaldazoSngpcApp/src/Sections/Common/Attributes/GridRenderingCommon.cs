/*
 * Callback for custom grid drawing into a rectangle, returning a Boolean.
 */
using System;
using System.Drawing;

namespace Caldazo.Sngpc.App.Sections.Common.Attributes
{
    public delegate Boolean GridRenderDelegate(EventArgs e, Graphics g, Rectangle r);
}
