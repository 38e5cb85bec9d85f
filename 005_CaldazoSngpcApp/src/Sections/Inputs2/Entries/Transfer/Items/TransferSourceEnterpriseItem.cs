/*
 * Builds the origin-enterprise card of a transfer entry: the constructor marks the item empty when
 * the model's origin enterprise has no Id, then adds a label with that enterprise's CNPJ and name
 * and a line across the top of the main layer.
 */
using System;
using System.Drawing;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Transfer.Items
{
    [Serializable]
    public class TransferSourceEnterpriseItem : ModelInteractionItem<TransferModel>, ISizeHandler
    {
        public TransferSourceEnterpriseItem(TransferModel model)
            : base(model)
        {
            // Requires model.OriginEnterprise to be non-null; a null Id marks the item empty.
            IsEmpty = model.OriginEnterprise.Id == null;
            CreateDrawNodes();
        }

        public override Size OriginalSize => new Size(100, 70);

        public Size GetSize()
        {
            // Returns the size of Bounds, which need not equal the 100 by 70 OriginalSize.
            return Bounds.Size;
        }

        private void CreateDrawNodes()
        {
            new SmallLabelNode()
                .Apply(x =>
                {
                    x.Title = "Empresa de Origem";
                    // Text and ExtraText hold a single space until the link overwrites Text;
                    // ExtraText keeps it.
                    x.Text = " ";
                    x.ExtraText = " ";
                    x.PositionHandler = new RelativePosition(MainLayerNode, new Point(12, 10));
                })
                .Link(this, (node, model) =>
                {
                    // Concatenates CNPJ, a spaced dash and the name, so "222" and "Loja" give "222
                    // - Loja"; a null Cnpj leaves " - Loja".
                    node.Text = model.OriginEnterprise.Cnpj + " - " + model.OriginEnterprise.Name;
                })
                .AppendTo(MainLayerNode);

            new LineNode()
                .Apply(x =>
                {
                    // Anchoring both ends to the top, left and right, makes the line run the full
                    // width of the main layer's top edge.
                    x.PositionHandlerA = new AnchoredPosition(MainLayerNode)
                        .Anchor(AnchorPoints.Left)
                        .Anchor(AnchorPoints.Top);

                    x.PositionHandlerB = new AnchoredPosition(MainLayerNode)
                        .Anchor(AnchorPoints.Right)
                        .Anchor(AnchorPoints.Top);

                    x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
                })
                .AppendTo(MainLayerNode);
        }
    }
}
