/*
 * Base for product rows that can add 147 px column cells, anchored from the row's own right edge,
 * each with a vertical divider on its left side. Offsets are -147 times rightIndex, so index 1
 * sits one column in from the right anchor and index 2 sits two columns in. The cell height is
 * taken from this node's size through a lambda rather than stored.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes
{
    using System.Drawing;

    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Sizes;
    using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;

    using Positioning = Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;

    public class ProductNodeBase : LayerNode
    {
        protected LayerNode CreateCellNode(int rightIndex)
        {
            LayerNode cellNode =
                new LayerNode().SetSize(new GenericAdapterSize(() => new Size(147, this.GetSize().Height)))
                    .SetPosition(
                        new AnchoredPosition(this)
                            .Anchor(Positioning.AnchorPoints.Right, -147 * rightIndex)
                            .Anchor(Positioning.AnchorPoints.Top)).AppendTo(this);
            // The divider's two ends share the cell's left anchor and run from its top to its
            // bottom.
            new LineNode().Apply(
                x =>
                {
                    x.PositionHandlerA =
                        new AnchoredPosition(cellNode).Anchor(Positioning.AnchorPoints.Top)
                            .Anchor(Positioning.AnchorPoints.Left);
                    x.PositionHandlerB =
                        new AnchoredPosition(cellNode).Anchor(Positioning.AnchorPoints.Bottom)
                            .Anchor(Positioning.AnchorPoints.Left);
                    x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
                }).AppendTo(cellNode);
            return cellNode;
        }
    }
}
