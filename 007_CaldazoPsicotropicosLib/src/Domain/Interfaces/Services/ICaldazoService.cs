/*
 * Groups product lookup by registration, inventory retrieval and finalization, medicine checks,
 * browser opening and call-service messages behind one service contract.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
	using System.Collections.Generic;
	using Domain.Models.Features.Inventory;
	using Domain.Models.Services.Anvisa;
	using Domain.Models.Services.Inventory;
	using Domain.Models.Services.Caldazo;
	using CheckMedicineInfos = Domain.Models.Services.Caldazo.CheckMedicineInfos;
	using Sngpc2.Inventory;

	public interface ICaldazoService
	{
		ProductInfo FindProduct(string regMs);
		FinishInventoryInfo RetrieveFinishInventoryInfo();
		InventoryFinalizationInfo GetInventoryFinalizationInfo();
		/// <summary>
		/// Takes the same InventoryFinalizationInfo type that GetInventoryFinalizationInfo returns.
		/// </summary>
		void FinalizeInventory(InventoryFinalizationInfo invFinInfo);
		InventoryPack GetInventory();
		void OpenBrowser(string url);
		CheckMedicineInfos.Result CheckMedicineInfos(IEnumerable<CheckMedicineInfos.MedicineInfo> medicines);
		void SendCallService(string message);
	}
}
