using System;
using System.Collections.Generic;

namespace Caldazo.Sngpc.Interaction.Lib.Utils
{
    /// <summary>
    /// Extensions on ienumerable.
    /// </summary>
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Indexes the of or default.
        /// </summary>
        /// <typeparam name="TType">The type of the type.</typeparam>
        /// <param name="enumerable">The enumerable.</param>
        /// <param name="predicate">The predicate.</param>
        /// <returns></returns>
        public static int? IndexOfOrDefault<TType>(this IEnumerable<TType> enumerable, Func<TType,bool> predicate)
        {
            // Null until the first item is read, so an empty sequence returns null rather than an
            // index.
            int? index = null;

            foreach (var item in enumerable)
            {
                if(!index.HasValue)
                {
                    index = 0;
                }

                if(predicate(item))
                {
                    return index;
                }

                // Counts every item read, so the result is the zero-based position: a match on the
                // third item returns 2.
                index = index + 1;
            }

            // Reached only when no item matched, including the empty case; callers turn null into
            // their own "none" value.
            return null;
        }
    }
}
