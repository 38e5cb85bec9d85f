/*
 * Caches fixed-size pages of items fetched through two events, so a control can read windows of a
 * long list without asking for the same rows again. Length raises LengthRequired for the total
 * count and keeps that count until its sign changes. Query drops every page when its own sign
 * changes, then walks page-aligned blocks and raises DataRequired only for pages missing from the
 * map. Length must have run for the current filter before Query, because MountEnumerable bounds
 * the read by the cached count. Clear forgets both signs, so the next calls go back to the
 * handlers.
 */
namespace TalnoZa.MeldelixText.Data.TextBox.Cache
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    internal class SimpleCacheManager
    {
        private const long _DEFAULT_PAGE_SIZE = 20;
        private const int _HIGH_PRIORITY_ITEM = 0;
        private const int _LOW_PRIORITY_ITEM = 1;
        private readonly long _pageSize;
        /// <summary>
        /// Keys are page start offsets (0, 20, 40 with the default size); values are arrays of that
        /// page's items, already sorted by priority.
        /// </summary>
        private readonly Dictionary<long, IEnumerable<MeldelixTextItem>> _cacheMap = new Dictionary<long, IEnumerable<MeldelixTextItem>>();
        /// <summary>
        /// Set only by Length; Query bounds its read by this value.
        /// </summary>
        private int _cachedLength;
        private string _currentDataSign;
        private string _currentLengthSign;

        /// <summary>
        /// The page size must be positive; with zero, CalcPageOffset throws DivideByZeroException.
        /// </summary>
        public SimpleCacheManager(long pageSize = _DEFAULT_PAGE_SIZE)
        {
            this._pageSize = pageSize;
        }

        public event EventHandler<CacheEventArgs> DataRequired;

        public event EventHandler<CacheEventArgs> LengthRequired;

        public IEnumerable<MeldelixTextItem> Query(string sign, long offset, bool isFilterOn, string filterText, int limit)
        {
            if (this.LengthRequired == null)
            {
                throw new InvalidOperationException("Não é possível utilizar o cache sem definir a callback DataRequired");
            }

            // A new sign invalidates every cached page, since those pages were fetched for another
            // sign.
            if (this._currentDataSign != sign)
            {
                this.ResetDataPages();
                this._currentDataSign = sign;
            }

            return (this.MountEnumerable(offset, limit, isFilterOn, filterText));
        }

        public void Clear()
        {
            this._cacheMap.Clear();
            this._currentDataSign = null;
            this._currentLengthSign = null;
        }

        public int Length(string sign, string filterText, bool isFilterOn)
        {
            if (this.LengthRequired == null)
            {
                throw new InvalidOperationException("Não é possível utilizar o cache sem definir a callback LengthRequired");
            }

            // After Clear the stored sign is null, so any non-null sign forces a fresh count.
            if (this._currentLengthSign == sign)
            {
                return (this._cachedLength);
            }

            var args = new CacheEventArgs();
            args.FilterText = filterText;
            args.IsFilterOn = isFilterOn;
            // Offset and PageSize are set to -1 because a count request has no page.
            args.PageSize = -1;
            args.Offset = -1;

            this.LengthRequired(this, args);

            this._cachedLength = args.DataLength;
            this._currentLengthSign = sign;

            return (this._cachedLength);
        }

        /// <summary>
        /// Position inside the page; with page size 20, index 47 gives 7.
        /// </summary>
        private int CalcPageOffset(long index)
        {
            return ((int)(index % this._pageSize));
        }

        /// <summary>
        /// Start of the page holding the index; with page size 20, index 47 gives floor(47 / 20) *
        /// 20 = 40.
        /// </summary>
        private long CalcPageStart(long index)
        {
            return ((long)(Math.Floor(index / (double)this._pageSize) * this._pageSize));
        }

        private void ResetDataPages()
        {
            this._cacheMap.Clear();
        }

        private void PutDataPage(long offset, IEnumerable<MeldelixTextItem> dataPage)
        {
            // A null page is not stored, so MountEnumerable still finds the page missing and stops
            // the read.
            if ((this._cacheMap != null) && (dataPage != null))
            {
                this._cacheMap[offset] = dataPage.ToArray();
            }
        }

        private void RequestDataPage(bool isFilterOn, string filterText, long offset)
        {
            var args = new CacheEventArgs();

            args.IsFilterOn = isFilterOn;
            args.FilterText = filterText;
            args.PageSize = this._pageSize;
            args.Offset = offset;

            this.DataRequired(this, args);

            // Items whose trimmed, lower-cased text starts with the filter text move to the front
            // of the page. OrderBy is stable, so the other items keep the handler's order. A
            // handler that leaves DataPage null makes OrderBy throw ArgumentNullException.
            var dataArray = args.DataPage.OrderBy(item => this.CalcPriorityForItem(item, isFilterOn, filterText)).ToArray();

            this.PutDataPage(offset, dataArray);
        }

        private IEnumerable<MeldelixTextItem> MountEnumerable(long offset, long limit, bool isFilterOn, string filterText)
        {
            // The read never passes the cached length; offset 35, limit 10 and length 40 give
            // realLimit 5.
            var realLimit = Math.Min(limit, this._cachedLength - offset);

            var currentOffset = offset;
            IEnumerable<MeldelixTextItem> resultSet = new MeldelixTextItem[] { };

            // Example with page size 20, offset 15, limit 10 and length 100. The first pass reads
            // page 0 from position 15 and gets five items, so realLimit drops to 5. The second
            // pass starts at 20 and reads all twenty items of page 20, so realLimit drops to -15
            // and the loop ends.
            while (realLimit > 0)
            {
                var pageStart = this.CalcPageStart(currentOffset);
                var pageOffset = this.CalcPageOffset(currentOffset);
                var requestPageRequired = !this._cacheMap.ContainsKey(pageStart);

                if (requestPageRequired)
                {
                    this.RequestDataPage(isFilterOn, filterText, pageStart);
                }

                // fail?
                if (!this._cacheMap.ContainsKey(pageStart))
                {
                    break;
                }

                // Skip on a page holding fewer items than pageOffset returns nothing; the check
                // below then ends the loop instead of retrying the same offset forever.
                var frag = this._cacheMap[pageStart].Skip(pageOffset).ToArray();
                var fragCount = frag.Count();

                // fim?
                if (fragCount == 0)
                {
                    break;
                }

                resultSet = resultSet.Union(frag);

                // A fragment always runs to the end of its page, so this moves currentOffset to
                // the next page boundary.
                currentOffset += fragCount;
                realLimit -= fragCount;
            }

            // Take trims what the last page added past the limit; in the example above, 25 items
            // become 10.
            return (resultSet.Take((int)limit).ToArray());
        }

        private int CalcPriorityForItem(MeldelixTextItem item, bool isFilterOn, string filterText)
        {
            if (isFilterOn)
            {
                // With the filter on, filterText and item.Text must be non-null, or Trim throws.
                var text = filterText.Trim().ToLower();

                if (item.Text.Trim().ToLower().StartsWith(text))
                {
                    return (_HIGH_PRIORITY_ITEM);
                }
            }

            return (_LOW_PRIORITY_ITEM);
        }
    }
}
