/*
 * Export inventory view with show and close, message lines, three kinds of error display,
 * confirmation and agreement prompts, a finalization code prompt, a login prompt and a success
 * notice.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services
{
	using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Inventory;
	using Domain.Models.Services.Anvisa;

	public interface IExportInventoryView
	{
		void Show();
		void Close();
		/// <summary>
		/// The message is optional, so WriteMessageLine() may be called with no argument.
		/// </summary>
		void WriteMessageLine(string message = "");
		void ShowError(string errorMessage);
		void ShowValidationError(string errorMessage);
		void ShowInnerProcessError(string errorMessage);
		bool AskForInventoryConfirmation(long inventoryId);
		bool AskForFinishInventoryAgreement(FinishInventoryInfo finishInventoryInfo);
		void ShowSuccess();
		bool AskForFinalizationCode(InventoryFinalizationInfo inventoryFinalizationInfo);
		bool AskForAnvisaLogin();
	}
}
