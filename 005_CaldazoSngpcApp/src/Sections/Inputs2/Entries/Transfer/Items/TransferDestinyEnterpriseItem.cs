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
    public class TransferDestinyEnterpriseItem : ModelInteractionItem<TransferModel>, ISizeHandler
    {
        public TransferDestinyEnterpriseItem(TransferModel model)
            : base(model)
        {
            // Requires model.DestinyEnterprise to be non-null; a null Id marks the item empty.
            IsEmpty = model.DestinyEnterprise.Id == null;
            CreateDrawNodes();
        }

        public override Size OriginalSize => new Size(100, 70);

        public Size GetSize()
        {
            // Reports the current Bounds size rather than the fixed 100 by 70 OriginalSize.
            return Bounds.Size;
        }

        private void CreateDrawNodes()
        {
            new SmallLabelNode()
                .Apply(x =>
                {
                    x.Title = "Empresa de Destino";
                    // Text and ExtraText start as one space; the linked lambda below replaces only
                    // Text.
                    x.Text = " ";
                    x.ExtraText = " ";
                    x.PositionHandler = new RelativePosition(MainLayerNode, new Point(12, 10));
                })
                .Link(this, (node, model) =>
                {
                    // Joins CNPJ and name with a spaced dash, so Cnpj "111" and Name "Loja" give
                    // "111 - Loja"; a null part becomes empty text, giving " - Loja".
                    node.Text = model.DestinyEnterprise.Cnpj + " - " + model.DestinyEnterprise.Name;
                })
                .AppendTo(MainLayerNode);

            new LineNode()
                .Apply(x =>
                {
                    // One end anchors at the top left and the other at the top right of the main
                    // layer, so the line spans its top edge.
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
