/*
 * Draws one medicine row: a name label with a grey extra-info line under it, and two right-hand
 * column cells holding the count and the manufacture group number. When IsEmpty is set, painting
 * switches to a separate placeholder layer with a hint text and top and bottom border lines. The
 * string properties read and write the label texts directly, and the constructor builds every
 * label, so they exist before any property is used.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes
{
    using System.Drawing;

    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Sizes;
    using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;

    public class MedicineProductNode : ProductNodeBase
    {
        /// <summary>
        /// This layer is never appended to this node. Only the IsEmpty branch of OnPaint paints it,
        /// and it borrows this node's position and size there.
        /// </summary>
        private readonly LayerNode _emptyLayerNode = new LayerNode();

        private LabelNode _manufactureGroupNumberLabel;

        private LabelNode _productCountLabel;

        private LabelNode _productExtraInfoLabel;

        private LabelNode _productNameLabel;

        public MedicineProductNode()
        {
            this.CreateDrawNodes();
        }

        private void CreateDrawNodes()
        {
            this.CreateEmptyDrawNodes();

            this._productNameLabel =
                new LabelNode().SetFont(ProductFonts.LABEL)
                    .SetPosition(new RelativePosition(this, new Point(12, 10)))
                    .AppendTo(this);

            // Anchored to the name label's bottom-left, so it sits directly under the name
            // whatever the name's height; the name label must therefore be created first.
            this._productExtraInfoLabel =
                new LabelNode().SetFont(ProductFonts.PRODUCT_EXTRA)
                    .SetColor(ColorTranslator.FromHtml("#666666"))
                    .SetPosition(
                        new AnchoredPosition(this._productNameLabel).Anchor(AnchorPoints.Bottom)
                            .Anchor(AnchorPoints.Left))
                    .AppendTo(this);

            // Index 1 puts this cell at offset -147 from the right anchor and index 2 puts the
            // next one at -294, so the count and group number get adjacent 147 px columns.
            LayerNode cellNode1 = this.CreateCellNode(1);
            // Sits 13 px in and 17 px down from the cell's left and top anchors; the group number
            // label uses the same offsets.
            this._productCountLabel =
                new LabelNode().SetFont(ProductFonts.LABEL)
                    .SetPosition(
                        new AnchoredPosition(cellNode1).Anchor(AnchorPoints.Left, 13)
                            .Anchor(AnchorPoints.Top, 17))
                    .AppendTo(cellNode1);

            LayerNode cellNode2 = this.CreateCellNode(2);
            this._manufactureGroupNumberLabel =
                new LabelNode().SetFont(ProductFonts.LABEL)
                    .SetPosition(
                        new AnchoredPosition(cellNode2).Anchor(AnchorPoints.Left, 13)
                            .Anchor(AnchorPoints.Top, 17))
                    .AppendTo(cellNode2);
        }

        private void CreateEmptyDrawNodes()
        {
            new LabelNode().Apply(
                x =>
                {
                    x.Text = "(Inserir Medicamento)";
                    // Relative to the placeholder layer, which takes this node's position in
                    // OnPaint, so the hint appears 12 px right of and 16 px below the row's
                    // corner.
                    x.PositionHandler = new RelativePosition(this._emptyLayerNode, new Point(12, 16));
                    x.Color = ColorTranslator.FromHtml("#666666");
                    x.Font = ProductFonts.LABEL;
                }).AppendTo(this._emptyLayerNode);

            new LineNode().Apply(
                x =>
                {
                    x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
                    x.PositionHandlerA =
                        new AnchoredPosition(this._emptyLayerNode).Anchor(AnchorPoints.Left).Anchor(AnchorPoints.Top);
                    x.PositionHandlerB =
                        new AnchoredPosition(this._emptyLayerNode).Anchor(AnchorPoints.Right)
                            .Anchor(AnchorPoints.Top);
                }).AppendTo(this._emptyLayerNode);

            new LineNode().Apply(
                x =>
                {
                    x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
                    x.PositionHandlerA =
                        new AnchoredPosition(this._emptyLayerNode).Anchor(AnchorPoints.Left).Anchor(AnchorPoints.Bottom);
                    x.PositionHandlerB =
                        new AnchoredPosition(this._emptyLayerNode).Anchor(AnchorPoints.Right)
                            .Anchor(AnchorPoints.Bottom);
                }).AppendTo(this._emptyLayerNode);
        }

        /// <summary>
        /// Defaults to false. While it is true, the labels keep their text but are not drawn.
        /// </summary>
        public bool IsEmpty { get; set; }

        public string ProductName
        {
            get
            {
                return this._productNameLabel.Text;
            }
            set
            {
                this._productNameLabel.Text = value;
            }
        }

        public string ProductInfo
        {
            get
            {
                return this._productExtraInfoLabel.Text;
            }
            set
            {
                this._productExtraInfoLabel.Text = value;
            }
        }

        public string ManufactureGroup
        {
            get
            {
                return this._manufactureGroupNumberLabel.Text;
            }
            set
            {
                this._manufactureGroupNumberLabel.Text = value;
            }
        }

        public string ProductCount
        {
            get
            {
                return this._productCountLabel.Text;
            }
            set
            {
                this._productCountLabel.Text = value;
            }
        }

        /// <summary>
        /// The handlers are copied on every paint, so the placeholder follows this node after it
        /// moves or is resized. Returning early skips base.OnPaint, so the normal labels and cells
        /// are not drawn.
        /// </summary>
        public override void OnPaint(Graphics g)
        {
            if (this.IsEmpty)
            {
                this._emptyLayerNode.PositionHandler = this.PositionHandler;
                this._emptyLayerNode.SizeHandler = this.SizeHandler;
                this._emptyLayerNode.Paint(g);
                return;
            }

            base.OnPaint(g);
        }
    }
}
