/*
 * Error types for empty justifications, numbered implicitly from 0.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes
{
	public enum CovisaErrorTypes
	{
		EmptyJustifyForInventoryCorrection,
		EmptyJustifyForAdjust
	}
}
