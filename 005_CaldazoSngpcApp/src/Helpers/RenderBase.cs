/*
 * Holds the parts that every render shares: the Lay hint that a parent layout reads, and an
 * optional visibility predicate that subclasses may check through IsVisible.
 */
using System;
using System.Drawing;
using Caldazo.Sngpc.App.Dialogs.Inconsistencies;

namespace Caldazo.Sngpc.App.Helpers
{
    abstract class RenderBase : IRender
    {
        private Func<bool> _visibleFunc;

        public abstract RectangleF Measure(RectangleF bounds, PointF offset, Graphics g);

        public abstract void Draw(Graphics g);

        protected bool IsVisible()
        {
            // No predicate means visible.
            if (_visibleFunc == null) return true;
            return _visibleFunc();
        }

        public Func<bool> VisibleFunc
        {
            set { _visibleFunc = value; }
        }

        public object Lay { get; set; }
    }
}
