/*
 * Draws one product row for a chemistry sale. The row has a name label with an extra-info label
 * under it, and three cells of width 147 anchored to the right side, holding the chemistry count,
 * the pharmaco count and the manufacture group. The constructor builds this tree and also a
 * separate placeholder tree. The string properties read and write the labels directly. OnPaint
 * chooses which tree to draw: the placeholder takes the row's place while IsEmpty is set, and the
 * normal children are drawn otherwise.
 */
using System.Drawing;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Sizes;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes
{

    public class ChemistrySellProductNode : LayerNode
    {

        private LabelNode _chemistryCountLabel;
        private LabelNode _extraInfoLabel;
        private LabelNode _manufactureGroupNumberLabel;
        private LabelNode _nameLabel;
        private LabelNode _pharmacoCountLabel;

        /// <summary>
        /// Root of the placeholder tree. It is never appended to this node, so it is drawn only
        /// through the IsEmpty branch of OnPaint, which lends it this row's position and size.
        /// </summary>
        readonly LayerNode _emptyLayerNode = new LayerNode();

        public ChemistrySellProductNode()
        {
            CreateDrawNodes();
        }

        private void  CreateDrawNodes()
        {
            // The placeholder references no row label, so building it first puts no constraint on
            // the steps that follow.
            CreateEmptyDrawNodes();
            
            _nameLabel = new LabelNode()
                .SetPosition(new RelativePosition(this, new Point(12, 10)))
                .SetFont(ProductFonts.LABEL)
                .AppendTo(this);

            // This label anchors to the bottom-left of _nameLabel, so _nameLabel must already
            // exist when this runs.
            _extraInfoLabel = new LabelNode()
                .SetFont(ProductFonts.PRODUCT_EXTRA)
                .SetColor(ColorTranslator.FromHtml("#666666"))
                .SetPosition(new AnchoredPosition(_nameLabel)
                                  .Anchor(AnchorPoints.Bottom)
                                  .Anchor(AnchorPoints.Left))
                .AppendTo(this);


            // Index 1 gives the smallest right offset (-147) and index 3 the largest (-441); see
            // CreateCellNode.
            var totalSemCondicaoArmazenamento = CreateCellNode(1);

            // Each count label sits 13 from its cell's left and 17 from its top, and is a child of
            // the cell rather than the row.
            _chemistryCountLabel = new LabelNode()
                .SetFont(ProductFonts.LABEL)
                .SetPosition(new AnchoredPosition(totalSemCondicaoArmazenamento)
                                  .Anchor(AnchorPoints.Left, 13)
                                  .Anchor(AnchorPoints.Top, 17))
                .AppendTo(totalSemCondicaoArmazenamento);


            var totalRefrigerado = CreateCellNode(2);

            _pharmacoCountLabel = new LabelNode()
                .SetFont(ProductFonts.LABEL)
                .SetPosition(new AnchoredPosition(totalRefrigerado)
                                  .Anchor(AnchorPoints.Left, 13)
                                  .Anchor(AnchorPoints.Top, 17))
                .AppendTo(totalRefrigerado);

            var lote = CreateCellNode(3);

            _manufactureGroupNumberLabel = new LabelNode()
                .SetFont(ProductFonts.LABEL)
                .SetPosition(new AnchoredPosition(lote)
                                  .Anchor(AnchorPoints.Left, 13)
                                  .Anchor(AnchorPoints.Top, 17))
                .AppendTo(lote);
        }

        /// <summary>
        /// Creates one 147-wide column on the row and returns it so the caller can add a label to
        /// it. The right anchor offset is -147 * rightIndex, so indexes 1, 2 and 3 give -147, -294
        /// and -441, which is exactly one cell width apart.
        /// </summary>
        private LayerNode CreateCellNode(int rightIndex)
        {
            // The height comes from a lambda over this row's GetSize, so it is read each time the
            // adapter asks for it instead of being fixed at construction.
            LayerNode cellNode =
                new LayerNode()
                    .SetPosition(new AnchoredPosition(this).Anchor(AnchorPoints.Right, -147 * rightIndex).Anchor(AnchorPoints.Top))
                    .SetSize(new GenericAdapterSize(() => new Size(147, GetSize().Height)))
                    .AppendTo(this);


            // The divider runs from the cell's top-left corner to its bottom-left corner, which
            // draws a vertical line along the left edge of each cell.
            var leftLine = new LineNode()
                                .Apply(x => {
                                               x.PositionHandlerA = new AnchoredPosition(cellNode)
                                                   .Anchor(AnchorPoints.Top)
                                                   .Anchor(AnchorPoints.Left);

                                               x.PositionHandlerB = new AnchoredPosition(cellNode)
                                                   .Anchor(AnchorPoints.Bottom)
                                                   .Anchor(AnchorPoints.Left);

                                               x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
                                           })
                                .AppendTo(cellNode);

            return cellNode;
        }

        /// <summary>
        /// Builds the placeholder: a grey prompt label and lines along the top and bottom edges of
        /// _emptyLayerNode, the same layout EmptyProductNode uses, but with fixed text. All
        /// positions resolve against _emptyLayerNode, whose handlers are set only in OnPaint.
        /// </summary>
        private void  CreateEmptyDrawNodes()
        {
            new LabelNode()
                .Apply(x => {
                               x.Text = "(Inserir Medicamento)";
                               x.PositionHandler = new RelativePosition(_emptyLayerNode, new Point(12, 16));
                               x.Color = ColorTranslator.FromHtml("#666666");
                               x.Font = ProductFonts.LABEL;
                           })
                .AppendTo(_emptyLayerNode);

            new LineNode().Apply(
                x => {
                         x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
                         x.PositionHandlerA = new AnchoredPosition(_emptyLayerNode).Anchor(AnchorPoints.Left).Anchor(AnchorPoints.Top);
                         x.PositionHandlerB = new AnchoredPosition(_emptyLayerNode).Anchor(AnchorPoints.Right).Anchor(AnchorPoints.Top);
                     })
                .AppendTo(_emptyLayerNode);

            new LineNode().Apply(
                x => {
                         x.Color = PaperInteractionQueue.DEFAULT_LINE_COLOR;
                         x.PositionHandlerA = new AnchoredPosition(_emptyLayerNode).Anchor(AnchorPoints.Left).Anchor(AnchorPoints.Bottom);
                         x.PositionHandlerB = new AnchoredPosition(_emptyLayerNode).Anchor(AnchorPoints.Right).Anchor(AnchorPoints.Bottom);
                     })
                .AppendTo(_emptyLayerNode);
        }

        /// <summary>
        /// Defaults to false, so a new row draws its labels until a caller sets this.
        /// </summary>
        public bool IsEmpty
        {
            get;
            set;
        }

        /// <summary>
        /// These properties keep no copy of their own: the label text is the only state behind
        /// them.
        /// </summary>
        public string ChemistryName
        {
            get { return _nameLabel.Text; }
            set { _nameLabel.Text = value; }
        }

        public string ChemistryInfo
        {
            get { return _extraInfoLabel.Text; }
            set { _extraInfoLabel.Text = value; }
        }

        public string ManufactureGroup
        {
            get { return _manufactureGroupNumberLabel.Text; }
            set { _manufactureGroupNumberLabel.Text = value; }
        }

        public string ChemistryCount
        {
            get { return _chemistryCountLabel.Text; }
            set { _chemistryCountLabel.Text = value; }
        }

        public string PharmacoCount
        {
            get { return _pharmacoCountLabel.Text; }
            set { _pharmacoCountLabel.Text = value; }
        }

        /// <summary>
        /// The handlers are copied on every paint, so the placeholder follows any later change to
        /// this row's position or size. Returning early skips base.OnPaint, so none of the row's
        /// own children are drawn while IsEmpty is true.
        /// </summary>
        public override void OnPaint(Graphics g)
        {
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
