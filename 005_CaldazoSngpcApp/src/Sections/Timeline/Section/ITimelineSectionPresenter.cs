/*
 * Presenter contract for the timeline: it refreshes, selects, and inserts, edits, views or deletes
 * operations, plus inserting and sending inventory.
 */
using Caldazo.Sngpc.App.Sections.Timeline.Operations;
using System;

namespace Caldazo.Sngpc.App.Sections.Timeline.Section
{
    interface ITimelineSectionPresenter
    {
        /// <summary>
        /// All four filters are optional and default to null.
        /// </summary>
        void Refresh(Int32? page = null, String query = null, DateTime? initialDate = null, DateTime? finalDate = null);
        void ChangeSelectedItem(TimelineItem opItem);
        void InsertOperation();
        void EditOperation();
        void ViewOperation();
        void DeleteOperation();
        void InsertInventory();
        void SendInventory();
    }
}
