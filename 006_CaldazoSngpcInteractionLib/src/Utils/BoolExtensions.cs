using System.Linq;

namespace Caldazo.Sngpc.Interaction.Lib.Utils
{
    /// <summary>
    /// Extensions on bool.
    /// </summary>
    public static class BoolExtensions
    {
        /// <summary>
        /// Create a logical and operator to a sequence of boolean values.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="b">The sequence of values.</param>
        /// <returns></returns>
        public static bool And(this bool state, bool b)
        {
            // Non-short-circuit '&', so both operands are always evaluated; with plain bools the
            // result matches '&&'.
            return state & b;
        }

        /// <summary>
        /// Create a logical and operator to a sequence of boolean values.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="b">The sequence of values.</param>
        /// <returns></returns>
        public static bool And(this bool state, System.Collections.Generic.IEnumerable<bool> b)
        {
            // A null sequence counts as a single false, so the result is false; an empty sequence
            // passes All, so true.And(empty) is true.
            return state && (b ?? new [] { false }).All(x => x);
        }

        /// <summary>
        /// Create a logical or operator to a sequence of values.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="b">The sequence of values.</param>
        /// <returns></returns>
        public static bool Or(this bool state, bool b)
        {
            // Non-short-circuit '|', so both operands are always evaluated; with plain bools the
            // result matches '||'.
            return state | b;
        }

        /// <summary>
        /// Create a logical or operator to a sequence of values.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="b">The sequence of values.</param>
        /// <returns></returns>
        public static bool Or(this bool state, System.Collections.Generic.IEnumerable<bool> b)
        {
            // A null sequence counts as a single false, so the result is just the state; an empty
            // sequence gives Any false.
            return state || (b ?? new [] { false }).Any(x => x);
        }

    }
}
