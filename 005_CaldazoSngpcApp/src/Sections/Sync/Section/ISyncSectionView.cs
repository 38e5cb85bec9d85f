/*
 * View contract for the sync section: it lists messages, shows or clears one message's details,
 * toggles the remove button, expands or collapses detail and error panels, and shows result popups
 * keyed by a hash.
 */
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;
using Caldazo.Sngpc.App.Sections.Sync.Items;
using System;
using System.Collections.Generic;

namespace Caldazo.Sngpc.App.Sections.Sync.Section
{
	interface ISyncSectionView
	{
		void FillMessagesList(IEnumerable<TopMessageItem> items);
		void DisableRemoveButton();
		void EnableRemoveButton();
		void ShowMessageDetails(TopMessageItemModel model);
		void EmptyMessageDetails();
		/// <summary>
		/// The ref parameter lets the caller pass a starting date and read back the chosen one,
		/// with the Boolean reporting the outcome.
		/// </summary>
		Boolean AskForInventoryDateToSend(ref DateTime inventoryDate);
		void ShowSendSuccessPopup(String hash);
		void ShowSendFailPopup(String hash);
		void ShowValidationErrorPopup(String hash, ValidationResults<MovimentationErrorTypes> validationResults);
		void ShowPendingPopup(String hash);
		void ExpandDetails();
		void ContractDetails();
		void ExpandErrors();
		void ContractErrors();
		/// <summary>
		/// The out parameter yields the chosen file name alongside the Boolean result.
		/// </summary>
		Boolean AskForFilenameToSaveInventory(out String xmlFilename);
	}
}
