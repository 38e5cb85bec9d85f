/*
 * Exposes the inventory operations (export, import, confirmation, finalization and saving to an
 * XML file) by delegating each to a dedicated process object. The export and finalize processes
 * are created once per feature instance and reused across calls. Import and save build a new
 * process on every call. Finalize and save run inside UiFeatureWrapper.Wrap, while export, import
 * and confirmation call their process directly.
 */
using System;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Features.InventoryHelpers;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Inventory;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Inventory;
using Caldazo.Psicotropicos.Lib.Domain.Utils.Features;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Features
{
    [DependencyForSetup(typeof(IInventoryFeature), "caldazo.sngpc.release")]
    public class InventoryFeature : IInventoryFeature
    {
        /// <summary>
        /// Both processes live as long as this feature, so any state they keep carries over between
        /// calls on the same instance.
        /// </summary>
        private readonly ExportInventoryProcess _exportInventoryProcess = new ExportInventoryProcess();
        private readonly FinalizeInventoryProcess _finalizeInventoryProcess = new FinalizeInventoryProcess();
        
        public void StartExportInventory(DateTime inventoryDate, bool ignoreSngpcStatus, Action<ExportInventoryResults> action = null)
        {
            _exportInventoryProcess.StartExportInventory(inventoryDate, ignoreSngpcStatus, action);
        }

        /// <summary>
        /// Same as the overload above, but also passes an explicit inventory id through to the
        /// export process.
        /// </summary>
        public void StartExportInventory(DateTime inventoryDate, long inventoryId, bool ignoreSngpcStatus, Action<ExportInventoryResults> action = null)
        {
            _exportInventoryProcess.StartExportInventory(inventoryDate, inventoryId, ignoreSngpcStatus, action);
        }

        /// <summary>
        /// A fresh ImportInventoryProcess per call, so no import state is shared between calls.
        /// </summary>
        public void StartImportInventory(System.Action<ImportInventoryResultsModel> action = null)
        {
            var process = new ImportInventoryProcess();
            process.StartImportInventory(action);
        }

        public void ConfirmInventory(Inventory inventory)
        {
            // A static member of InventoryProcessBase, so confirmation does not use either process
            // field.
            InventoryProcessBase.ConfirmInventory(inventory);
        }

        public bool FinalizeInventory()
        {
            // The bool result of FinalizeInventory is returned through the wrapper's generic
            // overload.
            return UiFeatureWrapper.Wrap(() => _finalizeInventoryProcess.FinalizeInventory());
        }

        public void SaveInventory(DateTime inventoryDate, string xmlFilename)
        {
            // The date and file name go to the constructor, so each save is a separate process
            // object.
            var process = new SaveInventoryProcess(inventoryDate, xmlFilename);
            UiFeatureWrapper.Wrap(() => process.Execute());
        }
    }
}
