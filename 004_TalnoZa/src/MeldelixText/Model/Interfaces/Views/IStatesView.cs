/*
 * Declares two view contracts. One takes result items with paging, hover and query values and can
 * refresh or reset selection. The other switches between in-progress, results, no-results and
 * empty displays.
 */
namespace TalnoZa.MeldelixText.Model.Interfaces.Views
{
    #region Imported Namespaces

    using System.Collections.Generic;

    #endregion

    public interface IItemsResultsView
    {
        IEnumerable<object> Items { get; set; }

        int TotalCount { get; set; }

        int OffsetIndex { get; set; }

        int OverIndex { get; set; }

        int PageSize { get; set; }

        string SearchQuery { get; set; }

        void Refresh();

        void ResetSelection();
    }

    public interface IStatesView
    {
        void ShowInProgressState();

        void ShowItemsResultsState();

        void ShowNoItemsResultsState();

        void ShowEmpty();
    }
}
