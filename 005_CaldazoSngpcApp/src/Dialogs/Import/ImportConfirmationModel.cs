/*
 * Builds the confirmation list from the import results. For each of the eight line types it takes
 * that type's groups and wraps each in a new adapter: purchases (controlled, then antibiotic)
 * first, then sales, transfers and losses. It also reports whether the import buffer still holds
 * pending movements.
 */
using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex.Medicine;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport;
using Caldazo.Psicotropicos.Lib.Utils.IoC;
using Caldazo.Sngpc.App.Dialogs.Import.Adapters;

namespace Caldazo.Sngpc.App.Dialogs.Import
{
    /// <summary>
    /// The movement groups of the pending import, one adapter per group, in the order purchase,
    /// sale, transfer, loss.
    /// </summary>
    class ImportConfirmationModel : IImportConfirmationModel
    {
        private readonly IImportResults _importResults;

        public ImportConfirmationModel(IImportResults importResults)
        {
            _importResults = importResults;
        }

        public IEnumerable<MovimentationGroupAdapter> GetMovimentationGroups()
        {
            // ToArray builds the adapters once per call, so every call returns new instances. The
            // presenter keeps its own array, so its ticket lookup and the view items share the
            // same references.
            return _importResults.GetGroups<PurchaseControlledLine>().Select(x => new MovimentationGroupAdapter().Import(x))
                .Concat(_importResults.GetGroups<PurchaseAntibioticLine>().Select(x => new MovimentationGroupAdapter().Import(x)))
                .Concat(_importResults.GetGroups<SellControlledLine>().Select(x => new MovimentationGroupAdapter().Import(x)))
                .Concat(_importResults.GetGroups<SellAntibioticLine>().Select(x => new MovimentationGroupAdapter().Import(x)))
                .Concat(_importResults.GetGroups<TransferControlledLine>().Select(x => new MovimentationGroupAdapter().Import(x)))
                .Concat(_importResults.GetGroups<TransferAntibioticLine>().Select(x => new MovimentationGroupAdapter().Import(x)))
                .Concat(_importResults.GetGroups<LostControlledLine>().Select(x => new MovimentationGroupAdapter().Import(x)))
                .Concat(_importResults.GetGroups<LostAntibioticLine>().Select(x => new MovimentationGroupAdapter().Import(x)))
                .ToArray();
        }

        public bool HavePendingMovimentations()
        {
            // The buffer service is resolved through the dependency holder on every call rather
            // than kept in a field.
            return new DependencyHolder<IImportBufferService>().Dependency.HavePending();
        }
    }
}
