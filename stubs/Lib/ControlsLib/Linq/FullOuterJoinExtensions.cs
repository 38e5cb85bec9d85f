// Stand-in for the maker's ControlsLib.Linq (not served by any registry): the full outer join
// that 007 (DataObjects/TopMessage.cs) calls. Every key of either side gives one result per
// pair; a side without the key takes the given default.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ControlsLib.Linq
{
    public static class FullOuterJoinExtensions
    {
        public static IEnumerable<TResult> FullOuterJoin<TOuter, TInner, TKey, TResult>(
            this IEnumerable<TOuter> outer,
            IEnumerable<TInner> inner,
            Func<TOuter, TKey> outerKeySelector,
            Func<TInner, TKey> innerKeySelector,
            Func<TOuter, TInner, TKey, TResult> resultSelector,
            TOuter defaultOuter = default(TOuter),
            TInner defaultInner = default(TInner))
        {
            var outerLookup = outer.ToLookup(outerKeySelector);
            var innerLookup = inner.ToLookup(innerKeySelector);
            var keys = outerLookup.Select(x => x.Key).Union(innerLookup.Select(x => x.Key));

            return from key in keys
                   from o in outerLookup[key].DefaultIfEmpty(defaultOuter)
                   from i in innerLookup[key].DefaultIfEmpty(defaultInner)
                   select resultSelector(o, i, key);
        }
    }
}
