/*
 * Draws a one-row transfer entry showing a ticket sale's series, number and note date, plus the
 * transfer's own date, separated by vertical rules and closed by a bottom border. The constructor
 * marks the item empty when the ticket sale has no id, then builds every draw node once. Each
 * label starts with a blank placeholder and gets its text through a Link callback that reads the
 * bound TransferModel. Lines are placed by finding the last SmallLabelNode appended so far, so the
 * order of appends decides which label each rule follows.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Transfer.Items
{
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
    using Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes;
    using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
    using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;
    using Operations.Models;
    using System;
    using System.Drawing;
    using System.Globalization;

    [Serializable]
    public class TransferTicketSaleItem : ModelInteractionItem<TransferModel>, ISizeHandler
    {
        #region TransferTicketSaleItem Members

        public TransferTicketSaleItem(TransferModel model)
            : base(model)
        {
            // The item counts as empty exactly when the ticket sale has no id; the nodes are still
            // built in that case.
            this.IsEmpty = !model.TicketSale.Id.HasValue;

            this.CreateDrawNodes();
        }

        #endregion

        #region TransferTicketSaleItem Properties & Indexers

        /// <summary>
        /// Base size of 100 by 50 for the item; GetSize reports the current Bounds instead, which
        /// can differ once the item is laid out.
        /// </summary>
        public override Size OriginalSize { get { return new Size(100, 50); } }

        #endregion

        #region TransferTicketSaleItem Methods

        public Size GetSize()
        {
            // Answers the size handler with the live bounds rather than OriginalSize.
            return this.Bounds.Size;
        }

        private void CreateDrawNodes()
        {
            new SmallLabelNode().Apply(x =>
            {
                x.Title = "Série";
                // A single space keeps the label from being blank until the linked callback writes
                // the model's value.
                x.Text = " ";
                x.PositionHandler = new RelativePosition(this.MainLayerNode, new Point(12, 10));
            }).Link(this, (node, model) =>
            {
                node.Text = model.TicketSale.Serial;
            }).AppendTo(this.MainLayerNode);

            new LineNode().Apply(x =>
            {
                // LastChildOfType finds the series label appended just above, so this rule must be
                // appended after it; both ends share the right-edge offset of 10 and differ only
                // in top and bottom anchoring, so the segment is vertical.
                x.PositionHandlerA = new AnchoredPosition(this.MainLayerNode.LastChildOfType<SmallLabelNode>()).Anchor(AnchorPoints.Right, 10).Anchor(AnchorPoints.Top, -10);
                x.PositionHandlerB = new AnchoredPosition(this.MainLayerNode.LastChildOfType<SmallLabelNode>()).Anchor(AnchorPoints.Right, 10).Anchor(AnchorPoints.Bottom, -15);
                x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
            }).AppendTo(this.MainLayerNode);

            new HeaderLabelNode().Apply(x =>
            {
                x.Title = "Nº";
                x.Text = " ";
                x.PositionHandler = new AnchoredPosition(this.MainLayerNode.LastChildOfType<SmallLabelNode>()).Anchor(AnchorPoints.Right, 20);
            }).Link(this, (node, model) =>
            {
                // Invariant culture keeps the number's digits the same whatever the user's
                // regional settings.
                node.Text = model.TicketSale.Number.ToString(CultureInfo.InvariantCulture);
            }).AppendTo(this.MainLayerNode);

            new LineNode().Apply(x =>
            {
                x.PositionHandlerA = new AnchoredPosition(this.MainLayerNode.LastChildOfType<SmallLabelNode>()).Anchor(AnchorPoints.Right, 10).Anchor(AnchorPoints.Top, -10);
                x.PositionHandlerB = new AnchoredPosition(this.MainLayerNode.LastChildOfType<SmallLabelNode>()).Anchor(AnchorPoints.Right, 10).Anchor(AnchorPoints.Bottom, -15);
                x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
            }).AppendTo(this.MainLayerNode);

            new SmallLabelNode().Apply(x =>
            {
                x.Title = "Data da Nota";
                x.Text = " ";
                // Anchored to the layer's right edge, not to the previous label, so this column
                // sits 274 units in from the right however wide the series and number are; the
                // transfer date at 137 is half that distance.
                x.PositionHandler = new AnchoredPosition(this.MainLayerNode).Anchor(AnchorPoints.Right, -274).Anchor(AnchorPoints.Top, 10);
            }).Link(this, (node, model) =>
            {
                node.Text = model.TicketSale.Date.ToStringIfNotNull("dd/MM/yyyy");
            }).AppendTo(this.MainLayerNode);

            new LineNode().Apply(x =>
            {
                // This rule follows the note date label just appended and is drawn 10 units to its
                // left, separating it from the columns before it.
                x.PositionHandlerA = new AnchoredPosition(this.MainLayerNode.LastChildOfType<SmallLabelNode>()).Anchor(AnchorPoints.Left, -10).Anchor(AnchorPoints.Top, -10);
                x.PositionHandlerB = new AnchoredPosition(this.MainLayerNode.LastChildOfType<SmallLabelNode>()).Anchor(AnchorPoints.Left, -10).Anchor(AnchorPoints.Bottom, -15);
                x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
            }).AppendTo(this.MainLayerNode);

            new SmallLabelNode().Apply(x =>
            {
                x.Title = "Data de Transferência";
                x.Text = " ";
                x.PositionHandler = new AnchoredPosition(this.MainLayerNode).Anchor(AnchorPoints.Right, -137).Anchor(AnchorPoints.Top, 10);
            }).Link(this, (node, model) =>
            {
                node.Text = model.OperationDate.ToStringIfNotNull("dd/MM/yyyy");
            }).AppendTo(this.MainLayerNode);

            new LineNode().Apply(x =>
            {
                // Same left-side rule as above, now for the transfer date label, because it is the
                // last SmallLabelNode at this point.
                x.PositionHandlerA = new AnchoredPosition(this.MainLayerNode.LastChildOfType<SmallLabelNode>()).Anchor(AnchorPoints.Left, -10).Anchor(AnchorPoints.Top, -10);
                x.PositionHandlerB = new AnchoredPosition(this.MainLayerNode.LastChildOfType<SmallLabelNode>()).Anchor(AnchorPoints.Left, -10).Anchor(AnchorPoints.Bottom, -15);
                x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
            }).AppendTo(this.MainLayerNode);

            new LineNode().Apply(x =>
            {
                // Runs from the layer's bottom-left to its bottom-right corner, drawing a border
                // under the whole row.
                x.PositionHandlerA = new AnchoredPosition(this.MainLayerNode).Anchor(AnchorPoints.Left).Anchor(AnchorPoints.Bottom);
                x.PositionHandlerB = new AnchoredPosition(this.MainLayerNode).Anchor(AnchorPoints.Right).Anchor(AnchorPoints.Bottom);
                x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
            }).AppendTo(this.MainLayerNode);
        }

        #endregion
    }
}
