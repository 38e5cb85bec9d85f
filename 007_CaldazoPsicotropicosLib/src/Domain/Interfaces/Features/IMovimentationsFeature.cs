/*
 * Contract for pending movement messages: create, send, resend by hash, check for one, and whether
 * aborting is allowed.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features {
    public interface IMovimentationsFeature {
        /// <summary>
        /// Sends pending message
        /// </summary>
        void SendPendingMessage();

        void NewPendingMessage();

        void ResendMessage(string hash);

        bool HasPendingMessage();

        bool CanAbort { get; }
    }
}
