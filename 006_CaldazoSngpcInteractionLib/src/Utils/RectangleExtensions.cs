using System;
using System.Drawing;
using System.Linq;

namespace Caldazo.Sngpc.Interaction.Lib.Utils
{
    /// <summary>
    /// Extensions for rectangle manipulation
    /// </summary>
    public static class RectangleExtensions
    {
        /// <summary>
        /// Enum Merger type.
        /// </summary>
        public enum MergeType
        {
            /// <summary>
            /// X
            /// </summary>
            X,
            /// <summary>
            /// Y
            /// </summary>
            Y,
            /// <summary>
            /// Width
            /// </summary>
            Width,
            /// <summary>
            /// Height
            /// </summary>
            Height
        }

        /// <summary>
        /// Determines whether [is point over] [the specified point].
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        public static bool IsPointOver(this Rectangle rectangle, Point point)
        {
            // Rectangle.Contains excludes the right and bottom edges, so a point at X + Width is
            // not over a rectangle.
            return rectangle.Contains(point);
        }

        /// <summary>
        /// Merges whit.
        /// </summary>
        /// <param name="rectangle">The rectangle.</param>
        /// <param name="otherRectangle">The other rectangle.</param>
        /// <param name="mergeTypes">Type of the merge.</param>
        /// <returns></returns>
        public static Rectangle MergeWith(this Rectangle rectangle, Rectangle otherRectangle, params MergeType[] mergeTypes)
        {
            // Rectangle is a struct, so this copy is changed and the caller's rectangle is left as
            // it was.
            var result = rectangle;

            // Types are applied in the order given; duplicates just copy the same field again, and
            // no types return the rectangle unchanged.
            foreach (var mergeType in mergeTypes)
            {
                switch(mergeType)
                {
                    case MergeType.X:
                        // Only the chosen field is copied; e.g. (0,0,10,10) merged with
                        // (5,7,20,30) on X gives (5,0,10,10).
                        result.X = otherRectangle.X;
                        continue;
                    case MergeType.Y:
                        result.Y = otherRectangle.Y;
                        continue;
                    case MergeType.Width:
                        // Width is copied as is, so the merged rectangle keeps its own X and can
                        // change its right edge.
                        result.Width = otherRectangle.Width;
                        continue;
                    case MergeType.Height:
                        result.Height = otherRectangle.Height;
                        continue;
                }
            }

            return result;
        }
    }
}
