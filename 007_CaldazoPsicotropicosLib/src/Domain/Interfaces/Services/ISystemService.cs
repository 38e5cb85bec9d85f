/*
 * Resolves an IP address, for a given hostname or through the parameterless overload.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
    public interface ISystemService
    {
        string ResolveIpAddress(string hostname);
        string ResolveIpAddress();
    }
}
