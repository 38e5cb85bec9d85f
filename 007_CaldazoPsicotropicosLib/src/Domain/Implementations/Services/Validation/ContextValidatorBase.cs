/*
 * Base for validators that check one context and keep their own error list; subclasses implement
 * Validate and report through AddError.
 */
using System.Collections.Generic;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation
{
	public abstract class ContextValidatorBase<TEnum, TContext> : IContextValidator<TEnum, TContext>
		where TEnum : struct
		where TContext : IContext
	{
		private readonly List<ValidationError<TEnum>> _errorList = new List<ValidationError<TEnum>> ();

		//*************************************************************************
		//* IContextValidator
		//*************************************************************************
		#region IContextValidator Members

		public abstract void Validate ( TContext context );

		/// <summary>
		/// Returns the backing list itself, not a copy, so its contents follow later AddError and
		/// Reset calls.
		/// </summary>
		public IEnumerable<ValidationError<TEnum>> Errors
		{
			get { return _errorList; }
		}

		public void Reset ()
		{
			// Without this, calling Validate again would append to the errors of the previous run.
			_errorList.Clear ();
		}

		#endregion

		//*************************************************************************
		//* Functions
		//*************************************************************************
		protected void AddError ( TEnum @enum, object errorObject, string errorDescription )
		{
			var error = new ValidationError<TEnum> ( errorDescription, @enum, errorObject );

			_errorList.Add ( error );
		}
	}
}
