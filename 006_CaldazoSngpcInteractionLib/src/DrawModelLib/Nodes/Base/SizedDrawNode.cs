/*
 * Gives a positioned node a pluggable size source, with chaining helpers that assign the position
 * and size handlers separately or together.
 */
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base
{
    public abstract class SizedDrawNode : PositionedDrawNode
    {
        /// <summary>
        /// Delegates to SizeHandler, which has to be assigned before any size or rectangle is
        /// requested.
        /// </summary>
        public override Size GetSize()
        {
            return SizeHandler.GetSize();
        }

        public Positioning.ISizeHandler SizeHandler { get; set; }

        protected SizedDrawNode(DrawNode parentNode)
            : base(parentNode)
        {
        }
    }

    public static class SizedDrawNodeExtensions
    {
        public static TSizedDrawNode SetSize<TSizedDrawNode>
            (this TSizedDrawNode node, Positioning.ISizeHandler sizeHandler)
            where TSizedDrawNode : SizedDrawNode
        {
            node.SizeHandler = sizeHandler;
            return node;
        }

        /// <summary>
        /// Sets both handlers in one chained call; they may be different objects.
        /// </summary>
        public static TSizedDrawNode SetMixedHandlers<TSizedDrawNode>
            (this TSizedDrawNode node, Positioning.IPositionHandler positionHandler, Positioning.ISizeHandler sizeHandler)
            where TSizedDrawNode : SizedDrawNode
        {
            node.PositionHandler = positionHandler;
            node.SizeHandler = sizeHandler;
            return node;
        }

        /// <summary>
        /// One mixed handler serves as both the position source and the size source, so it is
        /// assigned to both properties.
        /// </summary>
        public static TSizedDrawNode SetMixedHandlers<TSizedDrawNode>
            (this TSizedDrawNode node, Positioning.IMixedSizeHandler sizeHandler)
            where TSizedDrawNode : SizedDrawNode
        {
            node.PositionHandler = sizeHandler;
            node.SizeHandler = sizeHandler;
            return node;
        }
    }
}
