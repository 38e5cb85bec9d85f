/*
 * Adds a pluggable location source to a draw node; the size comes from overrides, and GetRectangle
 * joins the two.
 */
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using System;
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base
{
    public abstract class PositionedDrawNode : DrawNode
    {
        public IPositionHandler PositionHandler { get; set; }

        protected PositionedDrawNode(DrawNode parentNode)
            : base(parentNode)
        {
        }

        /// <summary>
        /// The base has no size, so a subclass that is measured or anchored against must override
        /// this, or callers get InvalidOperationException.
        /// </summary>
        public virtual Size GetSize()
        {
            throw new InvalidOperationException();
        }

        public virtual Rectangle GetRectangle()
        {
            // PositionHandler must be set first, since it is dereferenced here.
            return new Rectangle(PositionHandler.GetLocation(), GetSize());
        }
    }

    public static class PositionedDrawNodeExtensions
    {
        public static TPositionedDrawNode SetPosition<TPositionedDrawNode>
            (this TPositionedDrawNode node, IPositionHandler positionHandler)
            where TPositionedDrawNode : PositionedDrawNode
        {
            node.PositionHandler = positionHandler;
            return node;
        }
    }
}
