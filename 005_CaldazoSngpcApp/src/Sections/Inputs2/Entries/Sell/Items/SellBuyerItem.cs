/*
 * Builds the buyer card for a sale entry. The card holds a labelled text block with the customer's
 * name and a document summary line, plus a line along its bottom edge. The constructor marks the
 * item empty when the customer has no Id, then creates the nodes once. The Link callback fills the
 * label text from the model. GetSize reports the current bounds, while OriginalSize stays fixed at
 * 100 by 100.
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

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Items
{
    [Serializable]
    public class SellBuyerItem : ModelInteractionItem<SellModel>, ISizeHandler
    {
        public SellBuyerItem(SellModel model) : base(model)
        {
            // Emptiness depends only on the customer Id, so a customer with a name but no Id still
            // counts as empty; it is set before the nodes are created.
            IsEmpty = !model.Customer.Id.HasValue;

            CreateDrawNodes();
        }

        public override Size OriginalSize => new Size(100, 100);

        public Size GetSize() => Bounds.Size;

        private void CreateDrawNodes()
        {
            new SmallLabelNode().Apply(x =>
            {
                x.Title = "Comprador";
                // Single-space placeholders; the Link callback below overwrites Text and ExtraText
                // from the model.
                x.Text = " ";
                x.ExtraText = " ";
                x.PositionHandler = new RelativePosition(MainLayerNode, new Point(12, 10));
            }).Link(this, (node, model) =>
            {
                // Estado
                var stateText = string.Empty;
                if (model.Customer.DocumentState.HasValue)
                {
                    stateText = model.Customer.DocumentState.GetDescription();
                }

                // Tipo

                var typeText = string.Empty;
                if (model.Customer.DocumentType.HasValue)
                {
                    // The Nenhum type (0) leaves the type text empty rather than showing its
                    // description.
                    if (model.Customer.DocumentType.Value != 0)
                    {
                        typeText = model.Customer.DocumentType.GetDescription();
                    }
                }

                // Emissor

                var dispatcherText = string.Empty;
                // Each missing part becomes an empty string, but the separators in the summary
                // stay. A customer with only document number 123 shows " - 123 /  - ".
                if (model.Customer.DocumentDispatcher.HasValue)
                {
                    dispatcherText = model.Customer.DocumentDispatcher.GetDescription();
                }

                node.Text = model.Customer.Name;
                node.ExtraText = string.Empty;
                node.ExtraText = $"{typeText} - {model.Customer.DocumentNumber} / {dispatcherText} - {stateText}";
            }).AppendTo(MainLayerNode);

            // Drawn from the bottom-left to the bottom-right anchor of the main layer, so it spans
            // the card's full width at its base.
            new LineNode()
                .SetColor(PaperInteractionQueue.DEFAULT_LINE_COLOR)
                .SetPosition1(new AnchoredPosition(MainLayerNode).Anchor(AnchorPoints.Left).Anchor(AnchorPoints.Bottom))
                .SetPosition2(new AnchoredPosition(MainLayerNode).Anchor(AnchorPoints.Right).Anchor(AnchorPoints.Bottom))
                .AppendTo(MainLayerNode);
        }
    }
}
