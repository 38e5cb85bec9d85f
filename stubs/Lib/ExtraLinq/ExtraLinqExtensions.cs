// Stand-in for the ExtraLINQ library (not served by any registry here): Flatten and Chunk, as
// 007 (DataObjects/TopMessage.cs) calls them.
using System.Collections.Generic;

namespace ExtraLinq
{
    public static class ExtraLinqExtensions
    {
        /// <summary>
        /// Concatenates the inner sequences in order.
        /// </summary>
        public static IEnumerable<T> Flatten<T>(this IEnumerable<IEnumerable<T>> source)
        {
            foreach (var items in source)
                foreach (var item in items)
                    yield return item;
        }

        /// <summary>
        /// Splits the sequence into arrays of the given size; the last may be shorter.
        /// </summary>
        public static IEnumerable<T[]> Chunk<T>(this IEnumerable<T> source, int size)
        {
            var chunk = new List<T>(size);
            foreach (var item in source)
            {
                chunk.Add(item);
                if (chunk.Count == size)
                {
                    yield return chunk.ToArray();
                    chunk.Clear();
                }
            }
            if (chunk.Count > 0)
                yield return chunk.ToArray();
        }
    }
}
