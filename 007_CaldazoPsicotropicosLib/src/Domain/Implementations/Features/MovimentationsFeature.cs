/*
 * Drives the sending of top messages: sending the pending ones, creating a new pending one,
 * putting a message back into the queue by its hash, and checking whether any are pending.
 * CanAbort exposes a flag that the CanAbortWrapper updates while a send runs.
 */
using System.Linq;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Features.Movimentations;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features;
using Caldazo.Psicotropicos.Lib.Domain.Utils.Features;
using Caldazo.Sngpc.App.Domain.Implementation.Shared;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Features
{
    [DependencyForSetup(typeof(IMovimentationsFeature), "caldazo.sngpc.release")]
    public class MovimentationsFeature : IMovimentationsFeature
    {
        public void SendPendingMessage()
        {
            // The wrapper gets a setter for _canAbort. The using block disposes it even if Execute
            // throws.
            using(new CanAbortWrapper(v => _canAbort = v))
            {
                var handler = new SendPendingMessageProcess();
                handler.Execute();
            }
        }

        public void NewPendingMessage()
        {
            var handler = new NewPendingMessageProcess();
            // Unlike sending, creating a pending message runs through UiFeatureWrapper.
            UiFeatureWrapper.Wrap(new System.Action(handler.Execute));
        }

        public void ResendMessage(string hash)
        {
            // Only the first message with this hash is used. An unknown hash does nothing.
            var message = TopMessage.SelectByHash(hash).FirstOrDefault();
            if(message != null)
            {
                // The state is reset to Pending and SendDate to DateTime.MinValue before Update
                // persists the change, so the message is queued again as never sent.
                message.State = TopMessageStates.Pending;
                message.SendDate = System.DateTime.MinValue;
                message.Update();
            }
        }

        public bool HasPendingMessage()
        {
            return TopMessage.HasPending();
        }

        /// <summary>
        /// Starts as true. It changes only through the setter given to CanAbortWrapper.
        /// </summary>
        private bool _canAbort = true;
        public bool CanAbort { get { return _canAbort; } }
    }
}
