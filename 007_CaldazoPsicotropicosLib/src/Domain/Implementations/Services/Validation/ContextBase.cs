/*
 * Holds a validation period and an output view, all three set once at construction.
 */
using System;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation
{
	public abstract class ContextBase : IContext
	{
		protected ContextBase ( DateTime startDate, DateTime endDate, IWriteableView writeableView )
		{
			StartDate = startDate;
			EndDate = endDate;
			
			// A null view becomes EmptyWriteableView, so Writer is never null.
			Writer = writeableView ?? new EmptyWriteableView ();
		}

		#region IContext Members

		public DateTime StartDate { get; private set; }
		public DateTime EndDate { get; private set; }

		public IWriteableView Writer { get; private set; }

		#endregion
	}
}
