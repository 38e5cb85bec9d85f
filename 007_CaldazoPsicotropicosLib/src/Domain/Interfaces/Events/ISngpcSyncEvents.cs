using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Listeners;
using Caldazo.Psicotropicos.Lib.Patterns.Listener;

namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Events {
    /// <summary>
    /// Passes SNGPC status changes and synced messages on to the registered listeners.
    /// </summary>
    public interface ISngpcSyncEvents : ISngpcSyncListener, IListener<ISngpcSyncListener> {
    }
}
