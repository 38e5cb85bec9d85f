/*
 * Renders a product entry as a tree of label and line nodes, with a separate placeholder tree that
 * is shown instead when the entry is empty. The constructor builds both trees once. The string
 * properties write straight into the label nodes, so a new value appears on the next paint.
 * Positions are chained: the extra-info label is anchored to the name label, and the count and
 * group labels are anchored inside cell nodes, so each one follows its parent. OnPaint chooses
 * between the two trees from IsEmpty.
 */
using System.Drawing;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes
{
    public class ChemistryProductNode : ProductNodeBase
    {
        // Empty Node
        private readonly LayerNode _emptyLayerNode = new LayerNode();

        // Standard Nodes
        private LabelNode _manufactureGroupNumberLabel;
        /// <summary>
        /// The label fields are assigned only in CreateDrawNodes. The property accessors below read
        /// them with no null check, so they depend on the constructor having run.
        /// </summary>
        private LabelNode _productCountLabel;
        private LabelNode _productExtraInfoLabel;
        private LabelNode _productNameLabel;

        public ChemistryProductNode()
        {
            CreateDrawNodes();
        }

        private void CreateDrawNodes()
        {
            // The placeholder children are built first. The two trees share no nodes, so this
            // order does not change the layout.
            CreateEmptyDrawNodes();
            // Create the product name node.
            _productNameLabel = new LabelNode()
                .SetPosition(new RelativePosition(this, new Point(12, 10)))
                .SetFont(ProductFonts.LABEL)
                .AppendTo(this);

            // Its position comes from the bottom and left anchors of the name label, so it follows
            // the name label wherever that label is placed.
            _productExtraInfoLabel = new LabelNode()
                .SetFont(ProductFonts.PRODUCT_EXTRA)
                .SetColor(ColorTranslator.FromHtml("#666666"))
                .SetPosition(new AnchoredPosition(_productNameLabel).Anchor(AnchorPoints.Bottom).Anchor(AnchorPoints.Left))
                .AppendTo(this);

            // Create the cell node 1
            LayerNode cellNode1 = CreateCellNode(1);

            // And the product count label
            _productCountLabel = new LabelNode()
                .SetFont(ProductFonts.LABEL)
                .SetPosition(
                    new AnchoredPosition(cellNode1).Anchor(AnchorPoints.Left, 13).Anchor(AnchorPoints.Top, 17))
                .AppendTo(cellNode1);

            // Create the cell node 2
            LayerNode cellNode2 = CreateCellNode(2);

            // And the manufacture group number label.
            _manufactureGroupNumberLabel = new LabelNode()
                .SetFont(ProductFonts.LABEL)
                .SetPosition(
                    new AnchoredPosition(cellNode2).Anchor(AnchorPoints.Left, 13).Anchor(AnchorPoints.Top, 17))
                .AppendTo(cellNode2);
        }

        /// <summary>
        /// Fills the placeholder layer with a fixed hint label at offset (12,16) and two lines, one
        /// along the layer's top edge and one along its bottom edge, each running from the left
        /// anchor to the right anchor. Every position refers to _emptyLayerNode, so these children
        /// track whatever handlers OnPaint gives the layer.
        /// </summary>
        private void CreateEmptyDrawNodes()
        {
            // Create the root label.
            new LabelNode()
                .Apply(x =>
                           {
                               x.Text = "(Inserir Medicamento)";
                               x.PositionHandler = new RelativePosition(_emptyLayerNode, new Point(12, 16));
                               x.Color = ColorTranslator.FromHtml("#666666");
                               x.Font = ProductFonts.LABEL;
                           })
                .AppendTo(_emptyLayerNode);

            new LineNode().Apply(x =>
                                     {
                                         x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
                                         x.PositionHandlerA =
                                             new AnchoredPosition(_emptyLayerNode)
                                                 .Anchor(AnchorPoints.Left)
                                                 .Anchor(AnchorPoints.Top);
                                         x.PositionHandlerB =
                                             new AnchoredPosition(_emptyLayerNode)
                                                 .Anchor(AnchorPoints.Right)
                                                 .Anchor(AnchorPoints.Top);
                                     })
                .AppendTo(_emptyLayerNode);

            new LineNode().Apply(x =>
                                     {
                                         x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
                                         x.PositionHandlerA =
                                             new AnchoredPosition(_emptyLayerNode)
                                                 .Anchor(AnchorPoints.Left)
                                                 .Anchor(AnchorPoints.Bottom);
                                         x.PositionHandlerB =
                                             new AnchoredPosition(_emptyLayerNode)
                                                 .Anchor(AnchorPoints.Right)
                                                 .Anchor(AnchorPoints.Bottom);
                                     })
                .AppendTo(_emptyLayerNode);
        }

        /// <summary>
        /// This flag is separate from the label texts. Setting or clearing the texts does not
        /// change it, so the caller must set it.
        /// </summary>
        public bool IsEmpty { get; set; }

        /// <summary>
        /// These pass-through properties keep no storage of their own; reading one returns the
        /// current text of its label node.
        /// </summary>
        public string ProductName
        {
            get { return _productNameLabel.Text; }
            set { _productNameLabel.Text = value; }
        }

        public string ProductInfo
        {
            get { return _productExtraInfoLabel.Text; }
            set { _productExtraInfoLabel.Text = value; }
        }

        public string ManufactureGroup
        {
            get { return _manufactureGroupNumberLabel.Text; }
            set { _manufactureGroupNumberLabel.Text = value; }
        }

        public string ProductCount
        {
            get { return _productCountLabel.Text; }
            set { _productCountLabel.Text = value; }
        }

        public override void OnPaint(Graphics g)
        {
            // The placeholder layer receives this node's position and size handlers right before
            // it paints. Its anchored lines and label therefore match this node's current bounds.
            // The early return skips base.OnPaint, so nothing else is painted while the entry is
            // empty.
            if (IsEmpty)
            {
                _emptyLayerNode.PositionHandler = PositionHandler;
                _emptyLayerNode.SizeHandler = SizeHandler;
                _emptyLayerNode.Paint(g);

                return;
            }

            base.OnPaint(g);
        }
    }
}
