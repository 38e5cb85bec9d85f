/*
 * Executes a commit model on a transaction queue; the in modifier lets an ICommitter of a base
 * model type serve where one for a derived type is expected.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.Operations
{
	using TransactionQueues;

	public interface ICommitter<in TCommitModel>
	{
		void Execute(TCommitModel model, ITransactionQueue queue);
	}
}
