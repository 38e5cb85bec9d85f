/*
 * Presenter contract for the sync section: it sends movement or inventory messages, imports,
 * finalizes or saves inventory, synchronizes, and manages the selected message.
 */
using Caldazo.Sngpc.App.Sections.Sync.Items;

namespace Caldazo.Sngpc.App.Sections.Sync.Section
{
	interface ISyncSectionPresenter
	{
		void Refresh();
		void SendMovimentationMessage();
		void SendInventoryMessage();
		void ImportInventory();
		void FinalizeInventory();
		void ChangeSelectedItem(TopMessageItem selectedItem);
		void ActivateSelectedItem();
		void RemoveSelectedItem();
		void Synchronize();
		void SaveInventoryOnFile();
	}
}
