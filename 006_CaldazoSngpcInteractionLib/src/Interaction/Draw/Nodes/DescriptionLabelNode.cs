/*
 * Stacks three labels in one layer: a small title at the node's origin, a larger value under it,
 * and a grey extra-info line under the value. Each label is exposed as a string property that
 * writes to it directly.
 */
using System.Drawing;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes
{
    public class DescriptionLabelNode : LayerNode
    {
        /// <summary>
        /// These fonts are static, so every instance shares the same three Font objects. Their
        /// sizes are 12, 20 and 12 pixels.
        /// </summary>
        private static readonly Font SIMPLE_LABEL_FONT = new Font("Franklin Gothic Book", 12.0f, FontStyle.Regular, GraphicsUnit.Pixel);
        private static readonly Font SIMPLE_VALUE_FONT = new Font("Franklin Gothic Medium", 20.0f, FontStyle.Regular, GraphicsUnit.Pixel);
        private static readonly Font EXTRA_INFO_FONT = new Font("Tahoma", 12.0f, FontStyle.Regular, GraphicsUnit.Pixel);

        private readonly LabelNode _extraText;
        private readonly LabelNode _labelNodeText;
        private readonly LabelNode _valueText;

        public DescriptionLabelNode()
        {
            _labelNodeText = new LabelNode()
                .SetFont(SIMPLE_LABEL_FONT)
                .SetPosition(new RelativePosition(this, new Point(0, 0)))
                .AppendTo(this);

            // Each label anchors to the bottom-left of the label before it, so the constructor has
            // to create them in this order. The value depends on the title, and the extra line
            // depends on the value.
            _valueText = new LabelNode()
                .SetFont(SIMPLE_VALUE_FONT)
                .SetPosition(new AnchoredPosition(_labelNodeText)
                                  .Anchor(AnchorPoints.Left)
                                  .Anchor(AnchorPoints.Bottom))
               .AppendTo(this);

            _extraText = new LabelNode()
                .SetFont(EXTRA_INFO_FONT)
                .SetColor(ColorTranslator.FromHtml("#666666"))
                .SetPosition(new AnchoredPosition(_valueText)
                                  .Anchor(AnchorPoints.Left)
                                  .Anchor(AnchorPoints.Bottom))
                .AppendTo(this);
        }

        public string Title { 
            get { return this._labelNodeText.Text;} 
            set { this._labelNodeText.Text = value; }
        }

        public string Text {
            get { return this._valueText.Text; }
            set { this._valueText.Text = value; }
        }

        public string ExtraText
        {
            get { return this._extraText.Text; }
            set { this._extraText.Text = value; }
        }
    }
}
