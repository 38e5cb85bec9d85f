using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Listeners;
using Caldazo.Psicotropicos.Lib.Patterns.Listener;

namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Events {
    /// <summary>
    /// Passes the progress of sending top messages on to the registered listeners.
    /// </summary>
    public interface ITopMessageEvents : ITopMessageListener, IListener<ITopMessageListener> {
    }
}
