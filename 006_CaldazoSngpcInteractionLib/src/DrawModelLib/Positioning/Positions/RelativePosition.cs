/*
 * A location that follows another node's location plus a fixed offset, recomputed on each call.
 */
using System;
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions
{
    public class RelativePosition : IPositionHandler
    {
        private readonly Nodes.Base.PositionedDrawNode _relativeToNode;
        private readonly Point _offsetPoint;

        public RelativePosition(Nodes.Base.PositionedDrawNode relativeToNode, Point offsetPoint = new Point())
        {
            if (relativeToNode == null) throw new ArgumentNullException("relativeToNode");
            _relativeToNode = relativeToNode;
            _offsetPoint = offsetPoint;
        }

        public virtual Point GetLocation()
        {
            var relPoint = _relativeToNode.PositionHandler.GetLocation();
            // Example: a reference at (30,40) with offset (5,-2) yields (35,38).
            relPoint.Offset(_offsetPoint);
            return relPoint;
        }
    }
}
