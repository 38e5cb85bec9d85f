using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Listeners;
using Caldazo.Psicotropicos.Lib.Patterns.Listener;

namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Events {
    /// <summary>
    /// Passes connection quality and status changes on to the registered listeners.
    /// </summary>
    public interface IConnectionStatusEvents : IConnectionStatusListener, IListener<IConnectionStatusListener> {
    }
}
