/*
 * Text output view; the params array lets WriteLine take any number of extra arguments.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared
{
	public interface IWriteableView
	{
		void WriteLine(string message, params object[] args);
		void ClearTexts();
	}
}
