/*
 * View contract that receives connection quality as a decimal, plus status updates.
 */
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;

namespace Caldazo.Sngpc.App.Sections.Sync.Section.Controls
{
	public interface IConnectionStatusView
	{
		void ChangeConnectionQuality(decimal newQuality);
		void ChangeConnectionStatus(ConnectionStatus newStatus);
	}
}
