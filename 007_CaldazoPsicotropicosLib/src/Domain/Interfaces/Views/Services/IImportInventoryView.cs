/*
 * Import inventory view that writes lines, shows errors, and asks the user how to treat a
 * registration not found or one without a type.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services
{
	public interface IImportInventoryView
	{
		void Show();
		void WriteLine(string line = null);
		void ShowSuccess();
		void Close();
		void ShowValidationError(string errorMessage);
		void ShowError(string errorMessage);
        bool AskForRegMsNotFound(string regMs);
        bool AskForRegMsWithoutType(string regMs);
		bool AskForAnvisaLogin();
	}
}
