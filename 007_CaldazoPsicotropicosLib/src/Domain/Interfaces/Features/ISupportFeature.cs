/*
 * Support contract that sends either a usage problem report or a database for repair, reporting
 * progress through the given view.
 */
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Models.Features.Support;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;

namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features {
    public interface ISupportFeature {
        bool SendUsageProblem(UsageProblemInfo usageProblemInfo, IProgressView progressView);

        DatabaseFixResults SendDatabaseToFix(DatabaseFixInfo databaseFixInfo, IProgressView progressView);
    }
}
