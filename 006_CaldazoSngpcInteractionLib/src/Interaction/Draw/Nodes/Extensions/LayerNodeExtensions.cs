/*
 * Adds a fixed-width column cell to any layer node and draws a vertical divider on the cell's left
 * edge. ProductNodeBase has the same layout as a protected method.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes.Extensions
{
    using System.Drawing;

    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Sizes;
    using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;

    using Positioning = Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;

    public static class LayerNodeExtensions
    {
        public static LayerNode CreateCellNode(this LayerNode layerNode, int rightIndex)
        {
            // The cell is 147 px wide, and its height is read from the parent through a lambda
            // rather than copied once. It is placed from the parent's right anchor at an offset of
            // -147 times rightIndex: index 1 gives -147 and index 2 gives -294, which lays the
            // cells side by side leftward from the right.
            LayerNode cellNode =
                new LayerNode().SetSize(new GenericAdapterSize(() => new Size(147, layerNode.GetSize().Height)))
                    .SetPosition(
                        new AnchoredPosition(layerNode)
                            .Anchor(Positioning.AnchorPoints.Right, -147 * rightIndex)
                            .Anchor(Positioning.AnchorPoints.Top)).AppendTo(layerNode);
            // Both ends use the cell's left anchor, one at the top and one at the bottom, which
            // gives a full-height divider.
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
