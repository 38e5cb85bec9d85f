/*
 * Callbacks for connection changes: a new decimal quality value or a new ConnectionStatus.
 */
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;

namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Listeners {
    public interface IConnectionStatusListener {
        void OnQualityChanged(decimal newQuality);

        void OnStatusChanged(ConnectionStatus connectionStatus);
    }
}
