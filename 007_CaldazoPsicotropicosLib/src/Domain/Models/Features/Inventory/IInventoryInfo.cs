/*
 * Read-only pair of inventory dates: the last date allowed to send and the finalization date.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Models.Features.Inventory
{
	using System;

	public interface IInventoryInfo
	{
		DateTime LastAllowedToSendDate { get; }
		DateTime FinalizationDate { get; }
	}
}
