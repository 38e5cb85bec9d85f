/*
 * Removes items from a list one at a time.
 */
using System.Collections.Generic;

namespace Caldazo.Psicotropicos.Lib.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// For each element of range, List.Remove drops only its first occurrence. Items not found
        /// are ignored, and an item listed twice removes two occurrences.
        /// </summary>
        public static void RemoveRange<T>(this List<T> list, IEnumerable<T> range)
        {
            range.ForEach(o => list.Remove(o));
        }
    }
}
