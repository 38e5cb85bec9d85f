/*
 * Reads one page of timeline operations that match a search text and date range. It clamps the
 * requested page to the pages that exist and turns each row into either an inventory item or an
 * operation item. The properties keep the current selection, page and filter between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Sngpc.App.Sections.Timeline.Operations;
using Caldazo.Sngpc.App.Utils.DataRows;

namespace Caldazo.Sngpc.App.Sections.Timeline.Section.Models
{
    /// <summary>
    /// Modelo da linha do tempo: as operações por página, da mais nova para a mais antiga.
    /// </summary>
    class TimelineModel : ITimelineModel
    {
        private const int ROWS_PER_PAGE = 50;

        public TimelineItem SelectedItem { get; set; }
        public Int32? Page { get; set; }
        public String SearchQuery { get; set; }
        public DateTime? SearchInitialDate { get; set; }
        public DateTime? SearchFinalDate { get; set; }

        public IEnumerable<TimelineItem> SelectByPage(ref Int32 page, ref Int32 pagesCount, String query, DateTime initialDate, DateTime endDate)
        {
            // The page count comes from the number of matching rows and ROWS_PER_PAGE. The clamp
            // below then fixes the page: with 3 pages, page 5 becomes 2 and page -1 becomes 0.
            pagesCount = (int) DataObjectUtils.CalculatePagesCount(Operation.GetCount(query, initialDate, endDate), ROWS_PER_PAGE);
            // The page is zero-based; with no pages it stays 0.
            page = Math.Max(Math.Min(page, pagesCount - 1), 0);

            // Every returned item is marked as a search result whenever a query text was given.
            var isSearch = !string.IsNullOrEmpty(query);
            var rows = Operation.SelectToGridView(page, ROWS_PER_PAGE, query, initialDate, endDate).Tables[0].Rows.Cast<DataRow>();

            return rows.Select(row =>
            {
                TimelineItem item;
                // The OP column decides the item type, so inventories become TimelineInventoryItem
                // and can list their products.
                if (Convert.ToInt32(row["OP"]) == Operation.OP_INVENTORY)
                    item = row.To<TimelineInventoryItem>();
                else
                    item = row.To<TimelineOperationItem>();
                item.IsSearch = isSearch;
                // ToArray maps the rows once, right here, rather than each time the result is
                // enumerated.
                return item;
            }).ToArray();
        }
    }
}
