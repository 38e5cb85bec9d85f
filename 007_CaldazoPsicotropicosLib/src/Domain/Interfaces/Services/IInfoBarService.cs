/*
 * Single call that shows a task message string in the info bar.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
	public interface IInfoBarService
	{
		void ShowTaskMessage(string message);
	}
}
