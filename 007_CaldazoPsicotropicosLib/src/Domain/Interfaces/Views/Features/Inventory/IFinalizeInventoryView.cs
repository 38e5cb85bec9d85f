/*
 * Inventory finalization view that adds finalization code, login and message prompts to the start,
 * text and end calls inherited from IWaitView.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Features.Inventory
{
	using Shared;
	using Domain.Models.Services.Anvisa;

	public interface IFinalizeInventoryView : IWaitView
	{
		bool AskForFinalizationCode(InventoryFinalizationInfo invFinInfo);
		void ShowError(string message);
		void ShowMessage(string message);
		bool AskForAnvisaLogin();
	}
}
