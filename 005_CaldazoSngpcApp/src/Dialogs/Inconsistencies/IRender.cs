/*
 * Contract for a drawable element that is first measured against bounds and an offset, then drawn.
 */
using System;
using System.Drawing;

namespace Caldazo.Sngpc.App.Dialogs.Inconsistencies
{
    interface IRender
    {
        Object Lay { get; set; }
        Func<Boolean> VisibleFunc { set; }
        RectangleF Measure(RectangleF bounds, PointF offset, Graphics g);
        void Draw(Graphics g);
    }
}
