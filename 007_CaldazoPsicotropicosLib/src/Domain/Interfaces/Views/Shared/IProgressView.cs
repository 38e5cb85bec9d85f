/*
 * Progress window contract: show, close, update a decimal minimum, maximum and progress, and
 * update the message text.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared
{
    public interface IProgressView
    {
        void Show();
        void Close();
        void UpdateProgress(decimal min, decimal max, decimal progress);
        void UpdateMessage(string message);
    }
}
