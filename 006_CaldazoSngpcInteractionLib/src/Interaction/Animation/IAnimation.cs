/*
 * Contract that pairs painting into a target rectangle with a frame step that returns a flag.
 */
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Animation
{
    public interface IAnimation
    {
        void Paint(Graphics g, Rectangle canvasRect);
        bool NextFrame();
    }
}
