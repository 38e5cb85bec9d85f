/*
 * Draws a placeholder product row: a grey prompt label 12,16 in from the node's origin, with lines
 * along the node's top and bottom edges. The text defaults to a fixed prompt and can be replaced
 * through the constructor. No property exposes it, so it is set only while the nodes are built.
 */
using System;
using System.Drawing;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes
{
    public class EmptyProductNode : LayerNode
    {
        /// <summary>
        /// The initializer runs before either constructor body, so the parameterless constructor
        /// keeps this text and the other constructor overwrites it.
        /// </summary>
        private readonly String _message = "(Insira Medicamento, Antibiótico ou Insumo)";

        public EmptyProductNode(String message)
        {
            // This assignment comes before InitializeNodes because InitializeNodes builds the
            // label from _message.
            this._message = message;
            InitializeNodes();
        }

        public EmptyProductNode()
        {
            InitializeNodes();
        }

        private void InitializeNodes()
        {
            new LabelNode()
                .Apply(x => {
                               x.Text = _message;
                               x.PositionHandler= new RelativePosition(this, new Point(12,16));
                               x.Color = ColorTranslator.FromHtml("#666666");
                               x.Font = ProductFonts.LABEL;
                           })
               .AppendTo(this);

            new LineNode().Apply(
                x => {
                         x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
                         x.PositionHandlerA =  new AnchoredPosition(this).Anchor(AnchorPoints.Left).Anchor(AnchorPoints.Top);
                         x.PositionHandlerB =  new AnchoredPosition(this).Anchor(AnchorPoints.Right).Anchor(AnchorPoints.Top);
                     })
               .AppendTo(this);

            new LineNode().Apply(
                x => {
                         x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
                         x.PositionHandlerA =  new AnchoredPosition(this).Anchor(AnchorPoints.Left).Anchor(AnchorPoints.Bottom);
                         x.PositionHandlerB =  new AnchoredPosition(this).Anchor(AnchorPoints.Right).Anchor(AnchorPoints.Bottom);
                     })
               .AppendTo(this);
        }
    }
}
