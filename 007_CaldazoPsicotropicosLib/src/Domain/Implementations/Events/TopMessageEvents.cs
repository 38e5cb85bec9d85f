/*
 * Publishes the life cycle of top messages to ITopMessageListener instances through
 * SimpleListener's NotifyAll. Some events are keyed by the message hash (success, failure,
 * pending, connection failure and validation error). Others carry no data and mark phases: a
 * general update, the start and finish of sending, and the start of validation. It is registered
 * for ITopMessageEvents under the release setup key.
 */
using System;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Events;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Listeners;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;
using Caldazo.Psicotropicos.Lib.Patterns.Listener.Defaults;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Events
{
    [DependencyForSetup(typeof(ITopMessageEvents), "caldazo.sngpc.release")]
    internal class TopMessageEvents : SimpleListener<ITopMessageListener>, ITopMessageEvents
    {
        public void Updated()
        {
            NotifyAll(x => x.Updated());
        }

        /// <summary>
        /// The hash is what lets a listener match the event to one message. The same holds for the
        /// fail, pending, connection-fail and validation-error events.
        /// </summary>
        public void OnSendSuccess(string hash)
        {
            var internalHash = hash;
            NotifyAll(x => x.OnSendSuccess(internalHash));
        }

        public void OnSendFail(string hash)
        {
            var internalHash = hash;
            NotifyAll(x => x.OnSendFail(internalHash));
        }

        public void OnPending(string hash)
        {
            var internalHash = hash;
            NotifyAll(x => x.OnPending(internalHash));
        }

        /// <summary>
        /// Sends the caught exception with the hash so listeners can show or log the cause of the
        /// connection failure.
        /// </summary>
        public void OnSendConnectionFail(string hash, Exception exception)
        {
            var internalHash = hash;
            var internalException = exception;
            NotifyAll(x => x.OnSendConnectionFail(internalHash, internalException));
        }

        /// <summary>
        /// The validation results object itself is handed to listeners, not a local copy.
        /// </summary>
        public void OnValidationError(string hash, ValidationResults<MovimentationErrorTypes> validationResults)
        {
            var internalHash = hash;
            NotifyAll(x => x.OnValidationError(internalHash, validationResults));
        }

        /// <summary>
        /// OnStartSending and OnFinishSending are meant to bracket a sending run; nothing in this
        /// class enforces that they are paired.
        /// </summary>
        public void OnStartSending()
        {
            NotifyAll(x => x.OnStartSending());
        }

        public void OnFinishSending()
        {
            NotifyAll(x => x.OnFinishSending());
        }

        public void OnStartValidating()
        {
            NotifyAll(x => x.OnStartValidating());
        }
    }
}
