/*
 * Single call that sets up external NAT through UPnP.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
	public interface IUpnpService
	{
		void SetupExternalNat();
	}
}
