/*
 * Relays SNGPC sync notifications, a status transition or a synced message, to ISngpcSyncListener
 * instances through SimpleListener's NotifyAll. It is registered for ISngpcSyncEvents under the
 * release setup key.
 */
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Events;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Listeners;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Patterns.Listener.Defaults;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Events
{
    [DependencyForSetup(typeof(ISngpcSyncEvents), "caldazo.sngpc.release")]
	public class SngpcSyncEvents : SimpleListener<ISngpcSyncListener>, ISngpcSyncEvents
	{
	    /// <summary>
	    /// Both the previous and the new status go to each listener, so a listener can react to the
	    /// specific transition rather than only the end state.
	    /// </summary>
	    public void OnSngpcStatusChanged(SngpcStatus oldStatus, SngpcStatus newStatus)
	    {
	        var internalOldStatus = oldStatus;
	        var internalNewStatus = newStatus;
            NotifyAll(x => x.OnSngpcStatusChanged(internalOldStatus, internalNewStatus));
	    }

        /// <summary>
        /// Carries no data about which message was synced.
        /// </summary>
        public void OnMessageSynced()
        {
            NotifyAll(x => x.OnMessageSynced());
        }
	}
}
