using System;

using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Inventory;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Inventory;

namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features {
    /// <summary>
    /// Handles inventory features
    /// </summary>
    public interface IInventoryFeature {
        /// <summary>
        /// Starts the inventory validation and file generation
        /// </summary>
        /// <param name="inventoryDate"></param>
        /// <param name="ignoreSngpcStatus"></param>
        /// <param name="action"></param>
        void StartExportInventory(DateTime inventoryDate, bool ignoreSngpcStatus, Action<ExportInventoryResults> action = null);

        /// <summary>
        /// Starts the inventory validation and file generation
        /// </summary>
        /// <param name="inventoryDate"></param>
        /// <param name="inventoryId"></param>
        /// <param name="ignoreSngpcStatus"></param>
        /// <param name="action"></param>
        void StartExportInventory(
            DateTime inventoryDate, long inventoryId, bool ignoreSngpcStatus, Action<ExportInventoryResults> action = null);

        /// <summary>
        /// Starts loading the inventory
        /// </summary>
        void StartImportInventory(Action<ImportInventoryResultsModel> action = null);

        /// <summary>
        /// Confirms an existing inventory
        /// </summary>
        /// <param name="inventory"></param>
        void ConfirmInventory(Inventory inventory);

        /// <summary>
        /// Finalizes the inventory generation
        /// </summary>
        bool FinalizeInventory();

        /// <summary>
        /// Saves an inventory
        /// </summary>
        /// <param name="inventoryDate"></param>
        /// <param name="xmlFilename"></param>
        void SaveInventory(DateTime inventoryDate, string xmlFilename);
    }
}
