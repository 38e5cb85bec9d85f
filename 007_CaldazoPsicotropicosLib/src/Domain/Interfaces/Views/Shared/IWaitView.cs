/*
 * Wait indicator with start, text update and end calls.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared
{
	public interface IWaitView
	{
		void StartWait();
		void SetText(string text);
		void EndWait();
	}
}
