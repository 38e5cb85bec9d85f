/*
 * Draws a header as two 30-pixel Franklin Gothic Book labels: a regular-weight title, and bold
 * text anchored to the title's right. The extension methods set either string and return the same
 * node, so setup calls can be chained.
 */
using System;
using System.Drawing;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes
{
    public class HeaderLabelNode : GroupNode
    {
        private static readonly Font TEXT_FONT = new Font("Franklin Gothic Book", 30.0f, FontStyle.Bold, GraphicsUnit.Pixel);
        /// <summary>
        /// Static initializers run in declaration order, so TEXT_FONT must stay above this line.
        /// Because it is built from TEXT_FONT, the title keeps the same family and size and only
        /// drops the bold.
        /// </summary>
        private static readonly Font TITLE_FONT = new Font(TEXT_FONT, FontStyle.Regular);

        LabelNode _textNode;
        LabelNode _titleNode;

        public HeaderLabelNode()
        {
            CreateNodesTree();
        }

        private void CreateNodesTree()
        {
            _titleNode = new LabelNode()
                .SetPosition(new RelativePosition(this, new Point(0,0)))
                .SetFont(TITLE_FONT)
                .AppendTo(this);
            
            // LastChildOfType is called right after _titleNode is appended, so at this point the
            // last LabelNode child is the title. Appending another label before this call would
            // change what the text anchors to.
            _textNode = new LabelNode()
                .SetPosition(new AnchoredPosition(this.LastChildOfType<LabelNode>())
                                 .Anchor(AnchorPoints.Right))
                .SetFont(TEXT_FONT)
                .AppendTo(this);
        }

        public String Title
        {
            get { return _titleNode.Text; }
            set { _titleNode.Text = value; }
        }

        public String Text
        {
            get { return _textNode.Text; }
            set { _textNode.Text = value; }
        }
    }

    public static class HeaderLabelNodeExtensios
    {
        /// <summary>
        /// The generic parameter keeps the caller's exact subtype in the return value, so chained
        /// calls on a derived header still see its own members.
        /// </summary>
        public static THeaderLabelNode SetTitle<THeaderLabelNode>(this THeaderLabelNode node, String title) where THeaderLabelNode : HeaderLabelNode
        {
            node.Title = title;
            return node;
        }

        public static THeaderLabelNode SetText<THeaderLabelNode>(this THeaderLabelNode node, String text) where THeaderLabelNode : HeaderLabelNode
        {
            node.Text = text;
            return node;
        }
    }
}
