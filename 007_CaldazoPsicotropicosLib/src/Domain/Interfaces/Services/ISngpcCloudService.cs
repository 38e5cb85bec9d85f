/*
 * Syncs cloud information and reports the outcome as a boolean.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
	public interface ISngpcCloudService
	{
		bool SyncCloudInfo();
	}
}
