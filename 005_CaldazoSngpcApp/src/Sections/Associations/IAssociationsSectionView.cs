/*
 * View contract for the association list: it fills items, shows or edits one, shows an empty item,
 * toggles the remove button and displays the current page out of the total.
 */
using Caldazo.Sngpc.App.Sections.Associations.Items;

namespace Caldazo.Sngpc.App.Sections.Associations
{
    public interface IAssociationsSectionView
    {
        void Fill(AssociationItem[] items);
        void ShowItem(AssociationItem selectedItem);
        void EditItem(AssociationItem selectedItem);
        void EnableRemoveButton();
        void DisableRemoveButton();
        void ShowEmptyItem();
        void ShowPage(int currentPage, int pagesCount);
    }
}
