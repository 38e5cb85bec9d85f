/*
 * A location fixed at construction; GetLocation is virtual, so a subclass can compute it instead.
 */
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions
{
    public class AbsolutePosition : IPositionHandler
    {
        private readonly Point _point;

        public AbsolutePosition(Point point)
        {
            _point = point;
        }

        public virtual Point GetLocation()
        {
            return _point;
        }
    }
}
