/*
 * Validates movimentations between a start and an end date and returns results typed by
 * MovimentationErrorTypes, reached through the ValidationErrorTypes alias.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
	using System;
	using Domain.Models.Features.Validation;
	using ValidationErrorTypes = Domain.Models.Features.Validation.ErrorTypes;

	public interface IValidationService
	{
		ValidationResults<ValidationErrorTypes.MovimentationErrorTypes> ValidateMovimentations(DateTime startDate, DateTime endDate);
	}
}
