/*
 * Presenter contract for the association editor: confirm returns a bool, plus cancel, add or
 * remove chemistry items, change selection, refresh, and load an existing association.
 */
using Caldazo.Sngpc.App.Sections.Associations.Items;

namespace Caldazo.Sngpc.App.Sections.Associations.Controls
{
    public interface IAssociationsInputPresenter
    {
        bool Confirm();
        void Cancel();
        void InsertChemistry();
        void RemoveSelectedChemistry();
        void ChangeSelectedItem(AssociationChemistryItem item);
        void Refresh();
        void LoadItem(AssociationItem selectedItem);
    }
}
