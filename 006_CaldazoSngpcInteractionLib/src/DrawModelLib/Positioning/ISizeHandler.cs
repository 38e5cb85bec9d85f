/*
 * Contract for a source of a node's size, asked each time the size is needed.
 */
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning
{
    public interface ISizeHandler
    {
        Size GetSize();
    }
}
