/*
 * Holds the association editor's state: its name, optional id, the chemistry items and the
 * selected one, with a membership check, insert, remove and reset.
 */
using Caldazo.Sngpc.App.Sections.Associations.Items;

namespace Caldazo.Sngpc.App.Sections.Associations.Controls
{
    public interface IAssociationsInputModel
    {
        AssociationChemistryItem SelectedItem { get; set; }
        AssociationChemistryItem[] Items { get; }
        string AssociationName { get; set; }
        long? AssociationId { get; set; }

        bool ContainsItem(AssociationChemistryItem item);
        void InsertItem(AssociationChemistryItem item);
        void RemoveItem(AssociationChemistryItem item);
        void Reset();
    }
}
