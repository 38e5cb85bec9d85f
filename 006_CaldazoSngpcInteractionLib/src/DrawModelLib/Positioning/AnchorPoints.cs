/*
 * Names the four edges used as keys for anchor offsets.
 */
namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning
{
    public enum AnchorPoints
    {
        Left = 0x0,
        Right = 0x1,
        Top = 0x2,
        Bottom = 0x3
    }
}
