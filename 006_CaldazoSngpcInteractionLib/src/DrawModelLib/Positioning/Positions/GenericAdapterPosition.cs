/*
 * Wraps a required delegate as a position handler and invokes it on every GetLocation, so the
 * result can track any external state.
 */
using System;
using System.Drawing;

namespace Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions
{
    public class GenericAdapterPosition : IPositionHandler
    {
        private readonly Func<Point> _locationFunc;

        public GenericAdapterPosition(Func<Point> locationFunc)
        {
            if (locationFunc == null) throw new ArgumentNullException("locationFunc");
            _locationFunc = locationFunc;
        }

        public Point GetLocation()
        {
            return _locationFunc();
        }
    }
}
