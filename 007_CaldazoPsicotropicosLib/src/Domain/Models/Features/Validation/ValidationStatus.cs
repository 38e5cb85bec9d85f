/*
 * Validation outcome; CanceledByUser is 0 and therefore the default value.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation
{
	public enum ValidationStatus
	{
		CanceledByUser,
		IgnoredByUser,
		Success
	}
}
