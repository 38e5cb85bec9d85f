/*
 * Model contract for the timeline: paged, filtered selection plus the stored page, query, date
 * range and selected item.
 */
using Caldazo.Sngpc.App.Sections.Timeline.Operations;
using System;
using System.Collections.Generic;

namespace Caldazo.Sngpc.App.Sections.Timeline.Section.Models
{
    interface ITimelineModel
    {
        /// <summary>
        /// page and pagesCount are ref, so the call can adjust the requested page and report the
        /// page total back.
        /// </summary>
        IEnumerable<TimelineItem> SelectByPage(ref Int32 page, ref Int32 pagesCount, String query, DateTime initialDate, DateTime endDate);
        TimelineItem SelectedItem { get; set; }
        Int32? Page { get; set; }
        String SearchQuery { get; set; }
        DateTime? SearchInitialDate { get; set; }
        DateTime? SearchFinalDate { get; set; }
    }
}
