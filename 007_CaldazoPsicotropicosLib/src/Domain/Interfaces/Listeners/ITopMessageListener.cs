using System;

using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;

namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Listeners {
    /// <summary>
    /// A TopMessage listener
    /// </summary>
    public interface ITopMessageListener {
        /// <summary>
        /// Called when an update is detected
        /// </summary>
        void Updated();

        /// <summary>
        /// Called when a message was sent to the server
        /// </summary>
        void OnSendSuccess(string hash);

        /// <summary>
        /// Called when a message send fails
        /// </summary>
        /// <param name="hash"></param>
        void OnSendFail(string hash);

        /// <summary>
        /// Called when a message is left pending.
        /// </summary>
        void OnPending(string hash);

        /// <summary>
        /// Called when a message send fails due to a connection issue
        /// </summary>
        /// <param name="hash"></param>
        /// <param name="exception"></param>
        void OnSendConnectionFail(string hash, Exception exception);

        /// <summary>
        /// Called when a message failed validation
        /// </summary>
        /// <param name="hash"></param>
        /// <param name="validationResults"></param>
        void OnValidationError(string hash, ValidationResults<MovimentationErrorTypes> validationResults);

        /// <summary>
        /// OnStartSending and OnFinishSending bracket a sending pass; OnStartValidating marks the
        /// validation step.
        /// </summary>
        void OnStartSending();

        void OnFinishSending();

        void OnStartValidating();
    }
}
