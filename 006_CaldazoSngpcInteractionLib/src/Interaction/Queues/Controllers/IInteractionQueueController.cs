/*
 * Splits a queue editor into a controller for user commands and a status view the controller can
 * update, such as enabling removal or showing search.
 */
namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Queues.Controllers
{
    public interface IInteractionQueueController
    {
        void RemoveSelectedItem();
        void Search(string searchQuery);
        void Confirm();
        void Cancel();
        void InsertItem();
    }

    public interface IInteractionQueueStatusView
    {
        void SetRemoveButtonEnabled(bool state);
        void ShowSearch();
        void ShowSearch(string searchQuery);
    }
}
