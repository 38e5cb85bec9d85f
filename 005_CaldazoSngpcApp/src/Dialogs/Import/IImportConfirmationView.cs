/*
 * View contract for the import confirmation screen: it redraws the group list, shows one group or
 * an empty panel, highlights a selection and displays a commit error.
 */
using Caldazo.Sngpc.App.Dialogs.Import.Adapters;
using System.Collections.Generic;

namespace Caldazo.Sngpc.App.Dialogs.Import
{
    interface IImportConfirmationView
    {
        void RefreshMovimentationList(IEnumerable<MovimentationGroupAdapter> importMovimentationInfos);
        void ShowEmptyGroup();
        void ShowGroup(MovimentationGroupAdapter groupAdapter);
        void ShowCommitError(string errorMessage);
        void SelectGroup(MovimentationGroupAdapter movimentationGroupAdapter);
    }
}
