/*
 * Tracks unsaved stock changes for each manufacture group on top of the stored count. Sum and Sub
 * build up a signed difference for each group id. GetLen adds that difference to the count
 * ManufactureGroup reports for StockDate, or for the current time when no date is set.
 */
using System;
using System.Collections.Generic;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared
{
    public class TemporaryStockCount
    {
        /// <summary>
        /// Signed pending adjustment for each group id; an id with no entry counts as zero.
        /// </summary>
        private Dictionary<long, decimal> _diffStockMap;
        private DateTime? _stockDate;

        public TemporaryStockCount()
        {
            _diffStockMap = new Dictionary<long, decimal>();
        }

        public DateTime? StockDate
        {
            get
            {
                return _stockDate;
            }
            set
            {
                _stockDate = value;
            }
        }

        public decimal? GetLen(long manGroupId)
        {
            DateTime stockDate = StockDate ?? DateTime.Now;

            decimal len = ManufactureGroup.GetCountFromDate(manGroupId, stockDate, null);

            decimal diff = decimal.Zero;

            if (_diffStockMap.ContainsKey(manGroupId))
            {
                diff = _diffStockMap[manGroupId];
            }

            // Example: a stored count of 10, after Sub(id, 3) and Sum(id, 1), gives 10 + (-2) = 8.
            return len + diff;
        }

        public void Clear() 
        {
            // Only the adjustments reset; StockDate keeps its value.
            _diffStockMap = new Dictionary<long,decimal>();
        }

        /// <summary>
        /// A negative len raises the difference instead of lowering it.
        /// </summary>
        public void Sub(long manGroupId, decimal len)
        {
            if (!_diffStockMap.ContainsKey(manGroupId))
            {
                _diffStockMap[manGroupId] = decimal.Zero;
            }

            var _len = _diffStockMap[manGroupId];

            _len -= len;

            _diffStockMap[manGroupId] = _len;
        }

        public void Sum(long manGroupId, decimal len)
        {
            if (!_diffStockMap.ContainsKey(manGroupId))
            {
                _diffStockMap[manGroupId] = decimal.Zero;
            }

            var _len = _diffStockMap[manGroupId];

            _len += len;

            _diffStockMap[manGroupId] = _len;
        }
    }
}
