/*
 * Forwards connection quality and connection status changes to listeners through the NotifyAll it
 * inherits from SimpleListener, passing each value unchanged. The attribute registers it as the
 * IConnectionStatusEvents implementation under the "caldazo.sngpc.release" setup key.
 */
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Events;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Listeners;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Patterns.Listener.Defaults;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Events
{
    [DependencyForSetup(typeof(IConnectionStatusEvents), "caldazo.sngpc.release")]
    internal class ConnectionStatusEvents : SimpleListener<IConnectionStatusListener>, IConnectionStatusEvents
    {
        /// <summary>
        /// The quality is passed on as the decimal received, with no rounding or range check here.
        /// </summary>
        public void OnQualityChanged(decimal newQuality)
        {
            var internalNewQuality = newQuality;
            NotifyAll(x => x.OnQualityChanged(internalNewQuality));
        }

        /// <summary>
        /// Each listener receives the same ConnectionStatus value that was passed in.
        /// </summary>
        public void OnStatusChanged(ConnectionStatus connectionStatus)
        {
            var internalConnectionStatus = connectionStatus;
            NotifyAll(x => x.OnStatusChanged(internalConnectionStatus));
        }
    }
}
