/*
 * View contract for the association editor: it toggles the remove button, asks the user to pick a
 * chemistry item, fills the list, shows messages and asks whether to reset the form.
 */
namespace Caldazo.Sngpc.App.Sections.Associations.Controls
{
    public interface IAssociationsInputView
    {
        void EnableRemoveButton();
        void DisableRemoveButton();
        AssociationChemistryItem SelectChemistry();
        string AssociationName { get; set; }
        void ShowMessage(string message);
        void FillList(AssociationChemistryItem[] items);
        void ShowInfo(string message);
        void Reset();
        bool AskForResetForm();
        void FocusOnAssociationName();
    }
}
