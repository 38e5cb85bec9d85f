/*
 * Shows a generic notification message; the options may be omitted and then default to null.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
    public interface INotificationService
    {
        void ShowGeneric(string message, Notification.GenericNotificationOptions options = null);
    }
}
