/*
 * Asks the user a yes or no question and returns the answer as a boolean.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
	public interface IUiMessageService
	{
		bool AskYesNo(string message);
	}
}
