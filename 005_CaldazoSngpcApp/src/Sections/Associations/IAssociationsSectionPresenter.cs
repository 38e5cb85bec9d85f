/*
 * Presenter contract for the association list: refresh, optionally for a given page and query,
 * plus select, edit and remove.
 */
using Caldazo.Sngpc.App.Sections.Associations.Items;

namespace Caldazo.Sngpc.App.Sections.Associations
{
    public interface IAssociationsSectionPresenter
    {
        void Refresh();
        void ChangeSelectionItem(AssociationItem item);
        void EditSelectedItem();
        void RemoveSelectedItem();
        void Refresh(int page, string query);
    }
}
