using System;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation
{
	/// <summary>
	/// Validador genérico.
	/// </summary>
	/// <typeparam name="TEnum">The type of the Enum.</typeparam>
	/// <typeparam name="TContext">Tipo do Context</typeparam>
	public abstract class Validator<TEnum, TContext>
		where TEnum : struct
		where TContext : IContext
	{
		/// <summary>
		/// The list is cleared at the start of every Validate, so each run's results reflect only
		/// that run.
		/// </summary>
		private readonly List<ValidationError<TEnum>> _errorList = new List<ValidationError<TEnum>> ();
		/// <summary>
		/// Validators run in the order they were added, and the same instance cannot be added
		/// twice.
		/// </summary>
		private readonly List<IContextValidator<TEnum, TContext>> _validators = new List<IContextValidator<TEnum, TContext>> ();
		private readonly IWriteableView _writeableView;

		//*****************************************************************************
		//* Constructor
		//*****************************************************************************
		protected Validator ( IWriteableView writeableView )
		{
			_writeableView = writeableView;
		}

		//*****************************************************************************
		//* Property
		//*****************************************************************************
		public IWriteableView WriteableView
		{
			get { return _writeableView; }
		}

		//*****************************************************************************
		//* Methods
		//*****************************************************************************
		protected abstract TContext CreateContext ();
		/// <summary>
		/// Subclasses register their validators here through AddContextValidator.
		/// </summary>
		protected abstract void LoadContextValidators ();
		
		
		/// <summary>
		/// Call this only once, because a second call re-adds the same validators and makes
		/// AddContextValidator throw.
		/// </summary>
		public void Initialize ()
		{
			LoadContextValidators ();
		}


		/// <summary>
		/// Adiciona um novo validador.
		/// </summary>
		/// <param name="contextValidator">The context validator.</param>
		protected void AddContextValidator ( IContextValidator<TEnum, TContext> contextValidator )
		{
			// Contains uses Equals, so two distinct instances of one validator type both get
			// through.
			if ( _validators.Contains ( contextValidator ) )
			{
				throw new ArgumentException ( "Validador de contexto já existe." );
			}

			_validators.Add ( contextValidator );
		}

		/// <summary>
		/// Adiciona um erro encontrado nos validadores.
		/// </summary>
		/// <param name="errorType">O tipo de erro.</param>
		/// <param name="errorObject">O produto em questão.</param>
		/// <param name="description">A descrição do erro</param>
		/// <typeparam name="TErrorObject">The type of the error object.</typeparam>
		protected void AddError<TErrorObject> ( TEnum errorType, TErrorObject errorObject,
			string description )
			where TErrorObject : class
		{
			var error = new ValidationError<TEnum> ( description, errorType, errorObject );

			_errorList.Add ( error );
		}

		/// <summary>
		///     Escreve uma mensagem no log (caso houver);
		/// </summary>
		/// <param name="message">A mensagem de log.</param>
		/// <param name="args">The args.</param>
		protected void WriteLine ( string message, params object[] args )
		{
			// The writeable view is optional, and with a null view the message is simply dropped.
			if ( _writeableView != null )
			{
				_writeableView.WriteLine ( message, args );
			}
		}

		///<summary>
		///   Faz a validação das movimentações.
		///</summary>
		public ValidationResults<TEnum> Validate ()
		{
			// Each run builds a fresh context, so the period reported comes from the context and
			// not from any earlier run.
			var context = CreateContext ();

			_errorList.Clear ();

			foreach ( var validator in _validators )
			{
				// Reset comes before Validate so errors from the previous run are not copied
				// again.
				validator.Reset ();
				validator.Validate ( context );
				_errorList.AddRange ( validator.Errors );
			}

			// The results get the list instance itself, which the next Validate call clears.
			return new ValidationResults<TEnum> ( context.StartDate, context.EndDate, _errorList );
		}

		//*************************************************************************
		//* Utils
		//*************************************************************************
		/// <summary>
		/// Returns all the values of the enum.
		/// </summary>
		/// <returns>An IEnumerable filled with the enum values.</returns>
		private static IEnumerable<TEnum> GetEnumValues ()
		{
			// The constraint only guarantees a struct, so the enum check has to happen at run
			// time.
			Type enumType = typeof ( TEnum );

			if ( !enumType.IsEnum )
			{
				throw new ArgumentException ( "TEnum deve ser um enumerador" );
			}

			return Enum.GetValues ( enumType ).Cast<TEnum> ().ToArray ();
		}

		/// <summary>
		/// Checks if a given type is a IContextValidator.
		/// </summary>
		/// <param name="interfaceType">The type to be checked</param>
		/// <returns>Whether it is a IContextValidator or not.</returns>
		private static bool IsIContextValidator ( Type interfaceType )
		{
			if ( !interfaceType.IsGenericType ) return false;

			if ( interfaceType.GetGenericTypeDefinition () != typeof ( IContextValidator<,> ) )
			{
				return false;
			}

			if ( interfaceType.GetGenericArguments ()[ 0 ] != typeof ( TEnum ) ) return false;

			if ( interfaceType.GetGenericArguments ()[ 1 ] != typeof ( TContext ) ) return false;

			return true;
		}
	}
}
