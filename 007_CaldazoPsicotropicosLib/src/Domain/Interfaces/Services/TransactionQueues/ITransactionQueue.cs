/*
 * Queues work that receives a Firebird transaction and a stock manager, parameterless work through
 * EnqueueAfter, and has an Execute call.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.TransactionQueues
{
	using System;
	using FirebirdSql.Data.FirebirdClient;
	using Stock;

	public interface ITransactionQueue
	{
		void Enqueue(Action<FbTransaction, IStockManager> action);
		void EnqueueAfter(Action action);
		void Execute();
	}
}
