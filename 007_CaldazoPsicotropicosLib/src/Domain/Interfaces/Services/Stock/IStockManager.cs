namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.Stock
{
	/// <summary>
	/// Handed to the actions of a transaction queue together with their transaction.
	/// </summary>
	public interface IStockManager
	{
	}
}
