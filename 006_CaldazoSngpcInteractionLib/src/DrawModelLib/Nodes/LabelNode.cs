/*
 * A text node that draws a string at its handler's location and measures itself with a private
 * off-screen Graphics, so its size is known before any paint.
 */
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using System;
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes
{
    public class LabelNode : PositionedDrawNode
    {
        private readonly Bitmap _dummyBitmap;
        private readonly Graphics _dummyGraphics;

        public string Text { get; set; }
        public Font Font { get; set; }
        public Color Color { get; set; }

        public LabelNode()
            : this(null)
        {
        }

        public LabelNode(DrawNode parentNode)
            : base(parentNode)
        {
            Color = Color.Black;
            // Defaults are black text in a 20-pixel Franklin Gothic Book.
            Font = new Font("Franklin Gothic Book", 20, FontStyle.Regular, GraphicsUnit.Pixel);
            // The small bitmap exists only to give MeasureString a Graphics to work with.
            _dummyBitmap = new Bitmap(10, 10);
            _dummyGraphics = Graphics.FromImage(_dummyBitmap);
        }

        public LabelNode SetText(string text)
        {
            Text = text;
            return this;
        }

        public LabelNode SetFont(Font font)
        {
            Font = font;
            return this;
        }

        public LabelNode SetColor(Color color)
        {
            Color = color;
            return this;
        }

        public override void OnPaint(Graphics g)
        {
            var point = PositionHandler.GetLocation();
            g.DrawString(Text, Font, new SolidBrush(Color), point);
        }

        public override Size GetSize()
        {
            // Empty text is measured as a single space, so the label still reports the font's line
            // height instead of zero.
            var noEmptyText = TalnoZa.Utils.String.IsEmpty(Text) ? " " : Text;
            var size = _dummyGraphics.MeasureString(noEmptyText, Font);
            // Fractional widths and heights are truncated toward zero.
            return new Size((int)size.Width, (int)size.Height);
        }
    }
}
