/*
 * Groups three stacked labels: a small title at the node's origin, a larger value text under the
 * title's bottom-left corner, and a grey extra-info line under the value. Each label is anchored
 * to the one above it, so a taller title or value moves the lines below it down. Title, Text and
 * ExtraText read and write those labels' texts.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes
{
    using System.Drawing;

    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
    using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;

    using Positioning = Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;

    public class SmallLabelNode : GroupNode
    {
        /// <summary>
        /// These fonts are static and shared by every instance. They are sized with
        /// GraphicsUnit.Pixel, so 12 and 20 are pixel sizes that do not change with the display's
        /// points-to-pixels ratio.
        /// </summary>
        private static readonly Font SIMPLE_LABEL_FONT = new Font(
            "Franklin Gothic Book", 
            12F,
            FontStyle.Regular, 
            GraphicsUnit.Pixel);

        private static readonly Font SIMPLE_VALUE_FONT =
            new Font("Franklin Gothic Medium", 20F, FontStyle.Regular, GraphicsUnit.Pixel);

        private static readonly Font EXTRA_INFO_FONT = new Font(
            "Tahoma", 
            12F,
            FontStyle.Regular,
            GraphicsUnit.Pixel);

        private readonly LabelNode _extraText;

        private readonly LabelNode _labelNodeText;

        private readonly LabelNode _valueText;

        public SmallLabelNode()
        {
            // The labels are created in the order title, value, extra, because each later label's
            // position refers to the one created before it.
            this._labelNodeText =
                new LabelNode().SetFont(SIMPLE_LABEL_FONT)
                    .SetPosition(new RelativePosition(this, new Point(0, 0)))
                    .AppendTo(this);

            this._valueText =
                new LabelNode().SetFont(SIMPLE_VALUE_FONT)
                    .SetPosition(
                        new AnchoredPosition(this._labelNodeText).Anchor(Positioning.AnchorPoints.Left)
                            .Anchor(Positioning.AnchorPoints.Bottom))
                    .AppendTo(this);

            this._extraText =
                new LabelNode().SetFont(EXTRA_INFO_FONT).SetColor(ColorTranslator.FromHtml("#666666")).SetPosition(
                    new AnchoredPosition(this._valueText).Anchor(Positioning.AnchorPoints.Left).Anchor(
                        Positioning.AnchorPoints.Bottom)).AppendTo(this);
        }

        public string Title
        {
            get
            {
                return this._labelNodeText.Text;
            }
            set
            {
                this._labelNodeText.Text = value;
            }
        }

        public string Text
        {
            get
            {
                return this._valueText.Text;
            }
            set
            {
                this._valueText.Text = value;
            }
        }

        public string ExtraText
        {
            get
            {
                return this._extraText.Text;
            }
            set
            {
                this._extraText.Text = value;
            }
        }
    }
}
