/*
 * Draws a button as a rounded rectangle filled with a background color and outlined with a border
 * pen, then draws centered single-line text over it. OnPaint takes the bounds from the node's
 * position and size handlers and passes them to DrawRoundedRectangle. It draws the text
 * afterwards, so the text sits on top of the fill. Both constructors run Initialize, so every
 * button starts with the same text color, font and pen weight.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes
{
    public class ButtonNode : SizedDrawNode
    {
        public ButtonNode()
            : base(null)
        {
            Initialize();
        }

        public ButtonNode(DrawNode parentNode)
            : base(parentNode)
        {
            Initialize();
        }

        public string Text { get; set; }

        public Color TextColor { get; set; }

        public Color BackgroundColor { get; set; }

        public Color BorderColor { get; set; }

        public float PenWeight { get; set; }
        
        public Font Font { get; set; }

        private void Initialize()
        {
            TextColor = Color.FromKnownColor(KnownColor.ControlText);
            Font = new Font("Tahoma", 11, FontStyle.Regular, GraphicsUnit.Pixel);
            PenWeight = 1;
        }

        /// <summary>
        /// Builds a closed path from four quarter arcs, one per corner, going clockwise from the
        /// top-left arc at 180 degrees; CloseAllFigures joins them with straight edges. The bounds
        /// first shrink on every side by the pen width rounded up, so a 1.5 px pen shrinks them by
        /// 2 px. cornerRadius is passed as the arc's width and height, so it acts as the corner's
        /// diameter.
        /// </summary>
        private void DrawRoundedRectangle(Graphics g, Rectangle bounds, int cornerRadius, Pen drawPen, Color fillColor)
        {
            Int32 trueBrushSize = Convert.ToInt32(Math.Ceiling(drawPen.Width));
            bounds = Rectangle.Inflate(bounds, -trueBrushSize, -trueBrushSize);
            
            drawPen.EndCap = drawPen.StartCap = LineCap.Round;

            var path = new GraphicsPath();
            path.AddArc(bounds.X, bounds.Y, cornerRadius, cornerRadius, 180, 90);
            path.AddArc(bounds.X + bounds.Width - cornerRadius, bounds.Y, cornerRadius, cornerRadius, 270, 90);
            path.AddArc(bounds.X + bounds.Width - cornerRadius, bounds.Y + bounds.Height - cornerRadius, cornerRadius,
                        cornerRadius, 0, 90);
            path.AddArc(bounds.X, bounds.Y + bounds.Height - cornerRadius, cornerRadius, cornerRadius, 90, 90);
            path.CloseAllFigures();
            // The fill comes before the stroke, so the border is drawn over the fill's edge.
            g.FillPath(new SolidBrush(fillColor), path);
            g.DrawPath(drawPen, path);
        }

        public override void OnPaint(Graphics g)
        {
            var rectangle = new Rectangle(PositionHandler.GetLocation(), SizeHandler.GetSize());

            DrawRoundedRectangle(g, rectangle, 20, new Pen(BorderColor, PenWeight), BackgroundColor);

            var format = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.NoClip);
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;

            // Moving the top down 2 px and cutting the height by 2 moves the vertical center down
            // 1 px, from Y+H/2 to Y+2+(H-2)/2.
            Rectangle centerRectangle = rectangle;
            centerRectangle.Y += 2;
            centerRectangle.Height -= 2;
            g.DrawString(Text, Font, new SolidBrush(TextColor), centerRectangle, format);
        }
    }
}
