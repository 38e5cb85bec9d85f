using System;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Queues
{
    /// <summary>
    /// An operation that does its database work by enqueueing it on a TransactionQueue; the caller
    /// runs the queue.
    /// </summary>
    public abstract class QueuedOperationBase
    {
        private readonly TransactionQueue _queue;

        protected QueuedOperationBase(TransactionQueue queue)
        {
            if (queue == null) throw new ArgumentNullException("queue");

            _queue = queue;
        }

        public TransactionQueue Queue
        {
            get { return _queue; }
        }
    }
}
