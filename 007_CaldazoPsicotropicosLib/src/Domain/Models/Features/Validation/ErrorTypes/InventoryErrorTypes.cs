namespace Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes
{
	/// <summary>
	/// Kinds of problems found while validating an inventory.
	/// </summary>
	public enum InventoryErrorTypes
	{
		InvalidInventoryDate
	}
}
