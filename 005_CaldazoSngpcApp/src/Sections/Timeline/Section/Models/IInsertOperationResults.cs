/*
 * Result of an insert dialog: a cancellation flag, the operation kind, and a commit model fetched
 * as a requested reference type.
 */
using Caldazo.Sngpc.App.Sections.Timeline.Operations;

namespace Caldazo.Sngpc.App.Sections.Timeline.Section.Models
{
    public interface IInsertOperationResults
    {
        bool IsCanceled { get; }
        TimelineOperations Operation { get; }
        TCommitModel GetCommitModel<TCommitModel>() where TCommitModel : class;
    }
}
