/*
 * Assigns a position handler to a node but returns the handler, so the handler's own configuring
 * calls can follow in the same chain.
 */
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning
{
    public static class DrawPositionExtentions
    {
        public static TDrawPosition AttachTo<TDrawPosition>(this TDrawPosition drawPosition, Nodes.Base.PositionedDrawNode positionedDrawNode)
            where TDrawPosition : IPositionHandler
        {
            positionedDrawNode.SetPosition(drawPosition);
            return drawPosition;
        }
    }
}
