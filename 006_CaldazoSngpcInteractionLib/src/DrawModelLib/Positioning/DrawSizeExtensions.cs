/*
 * The size counterpart: attaches a size handler to a sized node and returns the handler for
 * further chaining.
 */
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning
{
    public static class DrawSizeExtensions
    {
        public static TDrawSize AttachTo<TDrawSize>(this TDrawSize drawSize, Nodes.Base.SizedDrawNode sizedDrawNode)
            where TDrawSize : ISizeHandler
        {
            sizedDrawNode.SetSize(drawSize);
            return drawSize;
        }
    }
}
