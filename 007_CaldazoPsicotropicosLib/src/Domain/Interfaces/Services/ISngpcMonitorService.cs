/*
 * Monitor contract whose single call synchronizes a hash.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
	public interface ISngpcMonitorService
	{
		void SyncHash();
	}
}
