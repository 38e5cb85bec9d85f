/*
 * View contract for the timeline filter: it enables or disables each date bound, updates their
 * limits and runs the search.
 */
namespace Caldazo.Sngpc.App.Sections.Timeline.Filter
{
    interface ITimelineFilterView
    {
        void DisableInitialDate();
        void EnableInitialDate();
        void DisableFinalDate();
        void EnableFinalDate();
        void ExecuteSearch();
        void ChangeInitialDateBoundaries();
        void ChangeFinalDateBoundaries();
    }
}
