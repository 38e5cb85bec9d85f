/*
 * Places a point relative to a reference node's location and size, with one offset per anchored
 * edge. It is read fresh on every call, so the point follows the node when it moves or resizes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions
{
    public class AnchoredPosition : IPositionHandler
    {
        private readonly Nodes.Base.PositionedDrawNode _refNode;
        /// <summary>
        /// The constructor adds Left and Top at zero, and anchoring Right or Bottom adds an entry
        /// instead of replacing them, so Left and Right both apply to X.
        /// </summary>
        private readonly Dictionary<AnchorPoints, int> _anchorMap = new Dictionary<AnchorPoints, int>();

        public AnchoredPosition(Nodes.Base.PositionedDrawNode refNode)
        {
            if (refNode == null) throw new ArgumentNullException("refNode");
            _refNode = refNode;
            Anchor(AnchorPoints.Left);
            Anchor(AnchorPoints.Top);
        }

        public virtual Point GetLocation()
        {
            var relPoint = _refNode.PositionHandler.GetLocation();

            // The reference node must report a size, so a base PositionedDrawNode that does not
            // override GetSize makes this throw.
            var size = _refNode.GetSize();

            foreach (var item in _anchorMap)
            {
                switch (item.Key)
                {
                    case AnchorPoints.Left:
                        relPoint.X += item.Value;
                        break;

                    case AnchorPoints.Right:
                        relPoint.X += size.Width + item.Value;
                        break;

                    case AnchorPoints.Top:
                        relPoint.Y += item.Value;
                        break;

                    case AnchorPoints.Bottom:
                        // Example: a reference at (10,20) sized 100x50 with Bottom anchored at 4
                        // gives (10, 20+0+50+4) = (10,74).
                        relPoint.Y += size.Height + item.Value;
                        break;
                }
            }

            return relPoint;
        }

        public AnchoredPosition Anchor(AnchorPoints anchorPoint)
        {
            return Anchor(anchorPoint, 0);
        }

        public AnchoredPosition Anchor(AnchorPoints anchorPoint, int value)
        {
            // Anchoring the same edge again overwrites its offset.
            _anchorMap[anchorPoint] = value;
            return this;
        }
    }
}
