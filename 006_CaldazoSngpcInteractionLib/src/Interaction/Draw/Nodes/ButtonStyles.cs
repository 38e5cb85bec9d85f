/*
 * Lists the visual styles a button can be drawn in.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes
{
    public enum ButtonStyles
    {
        Green,
        GlassBlue
    }
}
