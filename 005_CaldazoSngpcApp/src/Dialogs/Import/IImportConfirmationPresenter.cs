/*
 * Presenter contract for refreshing the list, selecting a group, and attempting to commit, with
 * success reported as a bool.
 */
using Caldazo.Sngpc.App.Dialogs.Import.Adapters;

namespace Caldazo.Sngpc.App.Dialogs.Import
{
    interface IImportConfirmationPresenter
    {
        void RefreshList();
        void SelectMovimentation(MovimentationGroupAdapter selMovGroupAdapter);
        bool TryApplyChanges();
    }
}
