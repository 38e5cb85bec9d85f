/*
 * Fills the whole area offered during Measure, from the offset onward, with a brush that is chosen
 * at draw time.
 */
using System;
using System.Drawing;

namespace Caldazo.Sngpc.App.Helpers
{
    class RectangleRender : RenderBase
    {
        private Func<Brush> _brushFunc;
        private RectangleF _layoutRectF;

        public Func<Brush> BrushFunc
        {
            set { _brushFunc = value; }
        }

        public override RectangleF Measure(RectangleF bounds, PointF offset, Graphics g)
        {
            _layoutRectF = bounds.Relocate(offset);
            return _layoutRectF;
        }

        public override void Draw(Graphics g)
        {
            if (!IsVisible()) return; // Assumindo que caso visible seja null, portanto nao invisível
            // When no brush is obtained from the function, the fill is black.
            var brush = _brushFunc.IfNotNull(func => func()) ?? new SolidBrush(Color.Black);
            g.FillRectangle(brush, _layoutRectF);
        }
    }
}
