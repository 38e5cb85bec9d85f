/*
 * A line segment node whose two ends come from separate position handlers, so either end can
 * follow another node. It is not a PositionedDrawNode and has no size, and its OnPaint does not
 * paint any children. The extensions set width, color and each end fluently while keeping the
 * caller's subclass type.
 */
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes
{
    public class LineNode : DrawNode
    {
        public float LineWidth { get; set; }
        public IPositionHandler PositionHandlerA { get; set; }
        public IPositionHandler PositionHandlerB { get; set; }
        public Color Color { get; set; }

        public LineNode()
            : this(null)
        {
        }

        public LineNode(DrawNode parentNode)
            : base(parentNode)
        {
            // Both ends start at the origin, so an end left unset draws to (0,0).
            PositionHandlerA = new AbsolutePosition(new Point());
            PositionHandlerB = new AbsolutePosition(new Point());

            Color = Color.Black;
            LineWidth = 1;
        }

        public override void OnPaint(Graphics g)
        {
            // A new pen is built on each paint from the current color and width.
            g.DrawLine(
                new Pen(Color, LineWidth),
                PositionHandlerA.GetLocation(),
                PositionHandlerB.GetLocation());
        }
    }

    public static class DrawLineExtensions
    {
        public static TDrawLine SetLineWidth<TDrawLine>(this TDrawLine drawLine, float lineWidth)
            where TDrawLine : LineNode
        {
            drawLine.LineWidth = lineWidth;
            return drawLine;
        }

        /// <summary>
        /// Constrained to LineNode, so it applies only to line nodes.
        /// </summary>
        public static TDrawLine SetColor<TDrawLine>(this TDrawLine drawLine, Color color)
            where TDrawLine : LineNode
        {
            drawLine.Color = color;
            return drawLine;
        }

        /// <summary>
        /// Position1 sets end A and Position2 sets end B.
        /// </summary>
        public static TDrawLine SetPosition1<TDrawLine>(this TDrawLine drawLine, IPositionHandler positionHandler)
            where TDrawLine : LineNode
        {
            drawLine.PositionHandlerA = positionHandler;
            return drawLine;
        }

        public static TDrawLine SetPosition2<TDrawLine>(this TDrawLine drawLine, IPositionHandler positionHandler)
            where TDrawLine : LineNode
        {
            drawLine.PositionHandlerB = positionHandler;
            return drawLine;
        }
    }
}
