/*
 * Draws the loss card as nodes under MainLayerNode: a motive label with the justification beneath
 * it, a date label on the right, a divider between them and a line along the bottom. Each label is
 * linked to the item's LostModel, so its text is rebuilt from the motive, justification and date.
 * The card counts as empty while no motive is set, and it reports its current bounds as its size.
 */
using System;
using System.Drawing;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Lost.Items
{
    /// <summary>
    /// O cartão da perda: o motivo (com a justificativa) e a data da perda.
    /// </summary>
    [Serializable]
    public class LostMotiveItem : ModelInteractionItem<LostModel>, ISizeHandler
    {
        public LostMotiveItem(LostModel model)
            : base(model)
        {
            // Sem motivo o cartão está vazio.
            IsEmpty = !model.Motive.HasValue;
            // The nodes are created once here; their changing text comes from the Link callbacks.
            CreateDrawNodes();
        }

        /// <summary>
        /// The base size is 100 by 70, but GetSize returns the current Bounds, which can differ
        /// from it.
        /// </summary>
        public override Size OriginalSize => new Size(100, 70);

        public Size GetSize()
        {
            return Bounds.Size;
        }

        private void CreateDrawNodes()
        {
            new SmallLabelNode()
                .Apply(x =>
                {
                    x.Title = "Motivo da Perda";
                    x.Text = " ";
                    x.ExtraText = " ";
                    x.PositionHandler = new RelativePosition(MainLayerNode, new Point(12, 10));
                })
                .Link(this, (node, model) =>
                {
                    // Without a motive the text stays a single space. The justification goes into
                    // ExtraText, under the motive.
                    node.Text = model.Motive.HasValue ? model.Motive.Value.GetDescription() : " ";
                    node.ExtraText = model.Justification;
                })
                .AppendTo(MainLayerNode);

            new SmallLabelNode()
                .Apply(x =>
                {
                    x.Title = "Data da Perda";
                    x.Text = " ";
                    // Placed at an offset of -137 from the right anchor and 10 from the top of the
                    // main layer.
                    x.PositionHandler = new AnchoredPosition(MainLayerNode).Anchor(AnchorPoints.Right, -137).Anchor(AnchorPoints.Top, 10);
                })
                .Link(this, (node, model) => node.Text = model.LostDate.ToStringIfNotNull("dd/MM/yyyy"))
                .AppendTo(MainLayerNode);

            new LineNode()
                .Apply(x =>
                {
                    // LastChildOfType finds the date label only because that label was appended
                    // just before. Appending another SmallLabelNode ahead of this line would move
                    // the divider. Both ends sit at -10 from the label's left; one end is offset
                    // -10 from its top and the other -15 from its bottom, which gives a vertical
                    // line.
                    x.PositionHandlerA = new AnchoredPosition(MainLayerNode.LastChildOfType<SmallLabelNode>()).Anchor(AnchorPoints.Left, -10).Anchor(AnchorPoints.Top, -10);
                    x.PositionHandlerB = new AnchoredPosition(MainLayerNode.LastChildOfType<SmallLabelNode>()).Anchor(AnchorPoints.Left, -10).Anchor(AnchorPoints.Bottom, -15);
                    x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
                })
                .AppendTo(MainLayerNode);

            // linha inferior
            new LineNode()
                .Apply(x =>
                {
                    // Runs from the bottom-left corner of the main layer to its bottom-right
                    // corner.
                    x.PositionHandlerA = new AnchoredPosition(MainLayerNode).Anchor(AnchorPoints.Left).Anchor(AnchorPoints.Bottom);
                    x.PositionHandlerB = new AnchoredPosition(MainLayerNode).Anchor(AnchorPoints.Right).Anchor(AnchorPoints.Bottom);
                    x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
                })
                .AppendTo(MainLayerNode);
        }
    }
}
