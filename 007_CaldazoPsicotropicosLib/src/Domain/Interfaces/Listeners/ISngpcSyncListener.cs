/*
 * Receives SNGPC status transitions with old and new values, and a message-synced signal.
 */
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;

namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Listeners {
    public interface ISngpcSyncListener {
        void OnSngpcStatusChanged(SngpcStatus oldStatus, SngpcStatus newStatus);

        void OnMessageSynced();
    }
}
