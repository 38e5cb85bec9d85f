/*
 * Exposes inventory dates through a read-only IInventoryInfo property.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
	using Domain.Models.Features.Inventory;

	public interface IInventoryService
	{
		IInventoryInfo InventoryInfo { get; }
	}
}
