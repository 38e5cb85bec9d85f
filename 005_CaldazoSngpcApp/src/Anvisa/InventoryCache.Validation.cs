namespace Caldazo.Sngpc.App.Anvisa
{
    using System;
    using System.Collections.Generic;

    public partial class InventoryCache
    {
        /// <summary>
        /// The quantities the agency's site gives for the batches and registrations (WebAnvisa).
        /// </summary>
        private void ImportInventoryForValidation(List<string> medManGroupList, List<string> chemManGroupList, List<string> regMsList, List<string> dcbList,
            out DateTime inventoryDate, out ChemistryInfo[] chemistryInfo, out MedicineInfo[] medicineInfo)
        {
            this._mobjWebAnvisa.ImportInventoryForValidation(medManGroupList, chemManGroupList, regMsList, dcbList, out inventoryDate, out chemistryInfo, out medicineInfo);
        }
    }
}
