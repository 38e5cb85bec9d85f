/*
 * Adds Lighten and Darken extension methods to System.Drawing.Color that apply ControlPaint.Light
 * or ControlPaint.Dark once per step, feeding each result into the next step.
 */
using System.Windows.Forms;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Queues
{
    public static class ColorExtensions
    {
        public static System.Drawing.Color Lighten(this System.Drawing.Color baseColor, int steps)
        {
            var result = baseColor;

            // Zero or negative steps skip the loop and return the color unchanged.
            for (var i = 0; i < steps; i++)
            {
                result = ControlPaint.Light(result);
            }

            return result;
        }
        public static System.Drawing.Color Darken(this System.Drawing.Color baseColor, int steps)
        {
            var result = baseColor;
            for (var i = 0; i < steps; i++)
            {
                result = ControlPaint.Dark(result);
            }
            return result;
        }
    }
}
