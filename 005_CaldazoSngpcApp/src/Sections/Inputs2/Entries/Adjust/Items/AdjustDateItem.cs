/*
 * Shows an adjustment's date as a titled small label near the top right of the item, with a
 * vertical divider to the label's left and a border along the item's bottom edge. The constructor
 * marks the item empty when the model has no inventory id, then builds these draw nodes.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Adjust.Items
{
    using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
    using Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes;
    using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
    using System;
    using System.Drawing;
    using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;

    [Serializable]
    public class AdjustDateItem : ModelInteractionItem<AdjustModel>, ISizeHandler
    {
        public AdjustDateItem(AdjustModel model) : base(model)
        {
            IsEmpty = !model.InventoryId.HasValue;
            InitializeDrawNodes();
        }

        private void InitializeDrawNodes()
        {
            // The single-space Text holds the label until the link fills it from the model's
            // AdjustDate, formatted as day/month/year.
            new SmallLabelNode().Apply(node =>
            {
                node.Title = "Data dos Ajustes" ;
                node.Text = " ";
                node.PositionHandler = new AnchoredPosition(MainLayerNode)
                    .Anchor(AnchorPoints.Right, -137)
                    .Anchor(AnchorPoints.Top, 10);
            })
            .Link(this, (node, model) => node.Text = model.AdjustDate.ToStringIfNotNull("dd/MM/yyyy"))
            .AppendTo(MainLayerNode);

            // The divider anchors to LastChildOfType<SmallLabelNode>(), which finds the date label
            // only because that label was appended first. Both ends sit 10 left of the label, from
            // its top to its bottom with offsets of -10 and -15.
            new LineNode()
                .SetColor(PaperInteractionQueue.DEFAULT_LINE_COLOR)
                .SetPosition1(new AnchoredPosition(MainLayerNode.LastChildOfType<SmallLabelNode>())
                    .Anchor(AnchorPoints.Left, -10)
                    .Anchor(AnchorPoints.Top, -10))
                .SetPosition2(new AnchoredPosition(MainLayerNode.LastChildOfType<SmallLabelNode>())
                    .Anchor(AnchorPoints.Left, -10)
                    .Anchor(AnchorPoints.Bottom, -15))
                .AppendTo(MainLayerNode);

            // Spans MainLayerNode from its left to its right edge along the bottom.
            new LineNode()
                .SetColor(PaperInteractionQueue.DEFAULT_LINE_COLOR)
                .SetPosition1(new AnchoredPosition(MainLayerNode)
                    .Anchor(AnchorPoints.Left)
                    .Anchor(AnchorPoints.Bottom))
                .SetPosition2(new AnchoredPosition(MainLayerNode)
                    .Anchor(AnchorPoints.Right)
                    .Anchor(AnchorPoints.Bottom))
                .AppendTo(MainLayerNode);
        }

        public override Size OriginalSize => new Size(100, 50);

        /// <summary>
        /// Reports the current Bounds size rather than OriginalSize.
        /// </summary>
        public Size GetSize()
        {
            return Bounds.Size;
        }
    }
}
