/*
 * Computes both a location and a size inset from a parent, which is either a WinForms control or a
 * sized draw node, using one offset per edge. In control mode the location starts at the origin;
 * in node mode it starts at that node's location. Left and top offsets move the origin and shrink
 * the size, while right and bottom offsets are added to the size, so a negative value pulls that
 * edge in.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Mixed
{
    public class AnchoredSize : IMixedSizeHandler
    {
        private enum ParentModes { Control, DrawNode }

        private readonly Control _control;
        private readonly ParentModes _mode;
        private readonly Nodes.Base.SizedDrawNode _sizedDrawNode;

        /// <summary>
        /// All four edges start at zero, so an unconfigured instance mirrors the parent's location
        /// and size.
        /// </summary>
        private readonly Dictionary<AnchorPoints, int> _anchors = new Dictionary<AnchorPoints, int>();

        public AnchoredSize(Control control)
        {
            _control = control;
            _mode = ParentModes.Control;
            InitializeAnchors();
        }

        public AnchoredSize(Nodes.Base.SizedDrawNode sizedDrawNode)
        {
            _sizedDrawNode = sizedDrawNode;
            _mode = ParentModes.DrawNode;
            InitializeAnchors();
        }

        public Point GetLocation()
        {
            var point = new Point();
            switch (_mode)
            {
                case ParentModes.Control:
                    point.Offset(_anchors[AnchorPoints.Left], _anchors[AnchorPoints.Top]);
                    break;

                case ParentModes.DrawNode:
                    point = _sizedDrawNode.PositionHandler.GetLocation();
                    point.Offset(_anchors[AnchorPoints.Left], _anchors[AnchorPoints.Top]);
                    break;
            }
            return point;
        }

        public Size GetSize()
        {
            GetLocation();
            var size = new Size();
            switch (_mode)
            {
                case ParentModes.Control:
                    size = _control.Size;
                    break;

                case ParentModes.DrawNode:
                    // Reads the node's size handler directly, so that node needs one assigned.
                    size = _sizedDrawNode.SizeHandler.GetSize();
                    break;
            }
            // Example: a 200x100 control with Left 10, Top 5, Right -10 and Bottom 0 gives
            // location (10,5) and size 180x95.
            size.Width -= _anchors[AnchorPoints.Left];
            size.Width += _anchors[AnchorPoints.Right];
            size.Height -= _anchors[AnchorPoints.Top];
            size.Height += _anchors[AnchorPoints.Bottom];

            return size;
        }

        private void InitializeAnchors()
        {
            _anchors[AnchorPoints.Bottom] = 0;
            _anchors[AnchorPoints.Left] = 0;
            _anchors[AnchorPoints.Right] = 0;
            _anchors[AnchorPoints.Top] = 0;
        }

        /// <summary>
        /// Overwrites any earlier offset for that edge and returns this for chaining.
        /// </summary>
        public AnchoredSize Anchor(AnchorPoints anchorPoint, int offset = 0)
        {
            _anchors[anchorPoint] = offset;
            return this;
        }
    }
}
