/*
 * Draws an image at its natural pixel size, at the position offered during Measure, and caches
 * that rectangle for Draw.
 */
using System;
using System.Drawing;

namespace Caldazo.Sngpc.App.Helpers
{
    class ImageRender : RenderBase
    {
        private RectangleF _layoutRectF;

        public Func<Image> ImageFunc { get; set; }

        public override RectangleF Measure(RectangleF bounds, PointF offset, Graphics g)
        {
            // The offered size is ignored: bounds (10,10,5,5) with offset (2,3) and a 32x32 image
            // give (12,13,32,32). When no image size is obtained, the size is zero.
            var layoutSizeF = GetImage().IfNotNull(i => (SizeF?)i.Size) ?? new SizeF();
            var location = PointF.Add(bounds.Location, new SizeF(offset));
            _layoutRectF = new RectangleF(location, layoutSizeF);
            return _layoutRectF;
        }

        public override void Draw(Graphics g)
        {
            var image = GetImage();
            // The whole image is drawn at its natural pixel size. With no image, nothing is
            // drawn.
            if (image == null)
                return;
            g.DrawImage(image, _layoutRectF, new RectangleF(PointF.Empty, image.Size), GraphicsUnit.Pixel);
        }

        private Image GetImage()
        {
            return ImageFunc.IfNotNull(func => func());
        }
    }
}
