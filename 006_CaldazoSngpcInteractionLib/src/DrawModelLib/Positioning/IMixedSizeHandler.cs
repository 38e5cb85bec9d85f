namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning
{
    /// <summary>
    /// Gives both the location and the size of a node, so one object can serve as both handlers.
    /// </summary>
    public interface IMixedSizeHandler : IPositionHandler, ISizeHandler
    {
    }
}
