/*
 * Contract for a paged search model. It holds the query and total count, a window set by offset
 * and page size, and hover and selected indexes. It returns window items through GetRangeItems,
 * and its Search can optionally select the first result.
 */
namespace TalnoZa.MeldelixText.Model.Interfaces.Models
{
    using System.Collections.Generic;

    interface IMeldelixTextModel
    {
        int TotalCount { get; }

        int OffsetIndex { get; set; }

        int OverIndex { get; set; }

        int PageSize { get; }

        int SelectedIndex { get; set; }

        object SelectedItem { get; }

        string SearchQuery { get; }

        MeldelixTextBox.CollectionFillingBehavior Behavior { get; set; }

        void Search(string searchPattern, bool selectFirst = false);

        void RefreshData(string searchQuery);

        void SearchAndSelectByText(string text);

        IEnumerable<object> GetRangeItems();

        void ResetSelection();
    }
}
