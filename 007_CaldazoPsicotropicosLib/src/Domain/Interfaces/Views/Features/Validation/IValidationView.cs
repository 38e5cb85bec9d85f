/*
 * Validation view that writes text lines, brackets a validation run and shows typed results,
 * returning a ViewResult.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Features.Validation
{
    using Shared;
    using Domain.Models.Features.Validation;

    public interface IValidationView<TEnum> : IWriteableView
		where TEnum : struct
    {
        void StartValidation();
        void EndValidation();
        ViewResult ShowResults(ValidationResults<TEnum> results);
    }

	/// <summary>
	/// OK is 0, so default(ViewResult) is OK.
	/// </summary>
	public enum ViewResult
	{
	    OK,
        Cancel,
        Ignore
	}
}
