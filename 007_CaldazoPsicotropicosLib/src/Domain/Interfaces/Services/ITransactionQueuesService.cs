/*
 * Factory whose single method creates a new ITransactionQueue.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
    using TransactionQueues;

    public interface ITransactionQueuesService
    {
        ITransactionQueue CreateQueue();
    }
}
