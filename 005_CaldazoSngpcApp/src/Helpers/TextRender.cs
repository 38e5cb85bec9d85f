/*
 * Measures and draws a single text block whose text, font and color come from delegates that are
 * read at both Measure and Draw. Measure caches the clipped rectangle and a visibility flag that
 * Draw relies on, so Measure must come first.
 */
using System;
using System.Drawing;

namespace Caldazo.Sngpc.App.Helpers
{
    class TextRender : RenderBase
    {
        private static readonly Font DefaultFont =
            new Font(FontFamily.GenericMonospace, 10);

        private readonly StringFormat _stringFormat;

        private Func<Font> _fontFunc;
        private RectangleF _layoutRect;
        private Func<Color> _textColorFunc;
        private Func<String> _textFunc;
        private bool _visible;

        public TextRender()
        {
            _stringFormat = new StringFormat();
        }

        public Func<String> TextFunc
        {
            set { _textFunc = value; }
        }

        public Func<Font> FontFunc
        {
            set { _fontFunc = value; }
        }

        public Func<Color> TextColorFunc
        {
            set { _textColorFunc = value; }
        }

        private string GetText()
        {
            return _textFunc.IfNotNull(func => func()) ?? "";
        }

        public override RectangleF Measure(RectangleF bounds, PointF offset, Graphics g)
        {
            var text = GetText();
            var font = GetFont();

            var positionRect = RectangleF.Intersect(new RectangleF(offset, new SizeF(float.MaxValue, float.MaxValue)),
                                                    bounds);
            // Text wraps within the part of bounds that lies from offset onward.
            var size = g.MeasureString(text, font, positionRect.Size);

            // Unlike the measuring area, the position adds offset to bounds.Location, and the
            // result is then clipped to bounds. With bounds (10,10,100,20), a zero offset and a
            // measured size of 100x28, the rectangle becomes (10,10,100,20).
            _layoutRect = new RectangleF(PointF.Add(offset, new SizeF(bounds.Location)), size);
            _layoutRect = RectangleF.Intersect(_layoutRect, bounds);
            // Draw is skipped when the clipped rectangle starts at or past the right or bottom
            // edge of bounds.
            _visible = (_layoutRect.Left < bounds.Right) && (_layoutRect.Top < bounds.Bottom);
            return _layoutRect;
        }

        public override void Draw(Graphics g)
        {
            if (!_visible) return;
            var text = GetText();
            var font = GetFont();
            var color = GetTextColor();
            g.DrawString(text, font, new SolidBrush(color), _layoutRect, _stringFormat);
        }

        /// <summary>
        /// Without delegates, text uses the system ControlText color and, through GetFont, the
        /// shared 10-point generic monospace font.
        /// </summary>
        private Color GetTextColor()
        {
            return _textColorFunc.IfNotNull(func => (Color?)func()) ??
                   Color.FromKnownColor(KnownColor.ControlText);
        }

        private Font GetFont()
        {
            return _fontFunc == null ? DefaultFont : _fontFunc();
        }
    }
}
