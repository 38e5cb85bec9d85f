/*
 * Clips a rectangle to the part at or beyond a point, so (0,0,100,50) clipped at (10,5) gives
 * (10,5,90,45).
 */
using System.Drawing;

namespace Caldazo.Sngpc.App.Helpers
{
    static class RectangleFExtensions
    {
        public static RectangleF Relocate(this RectangleF bounds, PointF location)
        {
            return RectangleF.Intersect(new RectangleF(location, new SizeF(float.MaxValue, float.MaxValue)), bounds);
        }
    }
}
