/*
 * Exposes a connection status and a decimal quality figure, takes transaction timings and status
 * notifications, and checks a status for given login data.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
    using System;

    public interface IConnectionStatusService
    {
        ConnectionStatus Status { get; }
        decimal Quality { get; }
        void PutTransactionInterval(TimeSpan elapsedTime);
        void NotifyConnectionStatus(ConnectionStatus connectionStatus);
        ConnectionStatus CheckStatusForLogin(string email, string password, string cnpj);
    }
}
