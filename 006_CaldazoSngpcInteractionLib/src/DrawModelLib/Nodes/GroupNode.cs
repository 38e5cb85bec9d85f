/*
 * A container node that paints its children in list order and reports the size of the box spanning
 * them. It takes its own location from a zero offset relative to a positioned parent, or from an
 * absolute origin when there is none.
 */
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
using System;
using System.Drawing;
using System.Linq;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes
{
    public class GroupNode : PositionedDrawNode
    {
        /// <summary>
        /// Holds each child's location and size so that the Min and Max passes below read them from
        /// one computed array.
        /// </summary>
        private class ShapeCache
        {
            public Point Point { get; set; }
            public Size Size { get; set; }
        }

        public GroupNode()
            : this(null)
        {
        }

        public GroupNode(DrawNode parentNode)
            : base(parentNode)
        {
            var positionedParentNode = parentNode as PositionedDrawNode;

            if (positionedParentNode != null)
            {
                PositionHandler = new RelativePosition(positionedParentNode, new Point(0, 0));
            }
            else
            {
                PositionHandler = new AbsolutePosition(new Point(0, 0));
            }
        }

        public override Size GetSize()
        {
            // Every child must be a PositionedDrawNode, since the cast throws otherwise, and at
            // least one child is needed because Min and Max throw on an empty sequence.
            var shapeCaches = this
                .Cast<PositionedDrawNode>()
                .Select(x => new ShapeCache
                             {
                                 Point = x.PositionHandler.GetLocation(),
                                 Size = x.GetSize()
                             })
                .ToArray();

            var point = PositionHandler.GetLocation();
            // Left and top take the group's own location into account, while right and bottom use
            // only the children; e.g. a group at (10,10) with one child at (20,30) sized 50x40
            // gives left 10, top 10, right 70, bottom 70, so 60x60.
            var left = Math.Min(shapeCaches.Min(x => x.Point.X), point.X);
            var top = Math.Min(shapeCaches.Min(x => x.Point.Y), point.Y);

            var right = shapeCaches.Max(x => x.Point.X + x.Size.Width);
            var bottom = shapeCaches.Max(x => x.Point.Y + x.Size.Height);

            return new Size(right - left, bottom - top);
        }

        public override void OnPaint(Graphics g)
        {
            foreach (DrawNode node in this)
            {
                node.Paint(g);
            }
        }
    }
}
