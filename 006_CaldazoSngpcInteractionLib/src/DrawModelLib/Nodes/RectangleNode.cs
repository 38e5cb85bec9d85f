/*
 * A node that fills its rectangle in solid black; the constructors assign no handlers, so position
 * and size must be set before it paints.
 */
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes
{
    public class RectangleNode : Base.SizedDrawNode
    {
        public RectangleNode()
            : this(null)
        {
        }

        public RectangleNode(Base.DrawNode parentNode)
            : base(parentNode)
        {
        }

        public override void OnPaint(Graphics g)
        {
            var point = PositionHandler.GetLocation();
            var size = SizeHandler.GetSize();
            g.FillRectangle(new SolidBrush(Color.Black), new Rectangle(point, size));
        }
    }
}
