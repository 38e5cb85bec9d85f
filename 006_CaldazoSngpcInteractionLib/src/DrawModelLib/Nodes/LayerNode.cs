/*
 * A container node whose size comes from its assigned size handler and not from its children. Its
 * location follows a positioned parent at zero offset, or sits at the origin when there is no such
 * parent.
 */
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes
{
    public class LayerNode : SizedDrawNode
    {
        public LayerNode()
            : this(null)
        {
        }

        public LayerNode(DrawNode parentNode)
            : base(parentNode)
        {
            var positionedParentNode = parentNode as PositionedDrawNode;

            if (positionedParentNode != null)
            {
                PositionHandler = new RelativePosition(positionedParentNode, new Point(0, 0));
            }
            else
            {
                PositionHandler = new AbsolutePosition(new Point(0, 0));
            }
        }

        public override Size GetSize()
        {
            // SizeHandler must be assigned before this is called.
            return SizeHandler.GetSize();
        }

        public override void OnPaint(Graphics g)
        {
            // Children paint in list order, so later ones are drawn over earlier ones.
            foreach (DrawNode node in this)
            {
                node.Paint(g);
            }
        }
    }
}
