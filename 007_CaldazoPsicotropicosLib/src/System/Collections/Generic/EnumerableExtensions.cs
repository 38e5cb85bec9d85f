/*
 * Adds three extension helpers to IEnumerable, placed in System.Collections.Generic so they are
 * visible wherever that namespace is imported.
 */
using System.Linq;

namespace System.Collections.Generic {
	
	public static class EnumerableExtensions {
		
		public static void ForEach<TType>(this IEnumerable<TType> enumerable, Action<TType> action) {
			if (action == null) {
				throw new ArgumentNullException("action");
			}
			foreach (TType e in enumerable) {
				action(e);
			}
		}

		public static bool IsEmpty<TType>(this IEnumerable<TType> enumerable) {
			return !enumerable.Any<TType>();
		}
		
		/// <summary>
		/// Wraps any single value, null included, in a lazy one-element sequence.
		/// </summary>
		public static IEnumerable<TType> Only<TType>(this TType o) {
			yield return o;
		}
		
	}
	
}
