/*
 * Three icon kinds for messages: information, warning and error.
 */
namespace Caldazo.Sngpc.App.Messages
{
    public enum MessageIcon
    {
        Information,
        Warning,
        Error
    }
}
