using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation
{
	/// <summary>
	/// Writer that drops everything, used when a context is given no view.
	/// </summary>
	public class EmptyWriteableView : IWriteableView
	{
		public void WriteLine ( string message, params object[] args )
		{
		}

		public void ClearTexts ()
		{
		}
	}
}
