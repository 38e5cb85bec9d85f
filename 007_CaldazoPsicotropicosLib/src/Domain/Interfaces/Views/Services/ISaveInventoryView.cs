/*
 * View that shows progress, errors and a conclusion while saving an inventory.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services
{
	public interface ISaveInventoryView
	{
		void ShowProgress();
		void CloseProgress();
		void ShowError(string errorMessage);
		void ShowConclusion();
	}
}
