/*
 * Notification that sends itself through a single parameterless call.
 */
namespace Caldazo.Psicotropicos.Lib.Notification
{
	public interface INotification
	{
		void Send();
	}
}
