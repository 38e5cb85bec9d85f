/*
 * Loads a stored inventory by id and returns the models for editing it. An InventoryModel carrying
 * the inventory date comes first, followed by one ProductModel per manufacture group in that
 * inventory. Every model is created in Update role, and each product records its loaded values in
 * Old* fields beside the editable ones.
 */
#region Usings

using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System;
using System.Collections.Generic;
using System.Linq;

#endregion

namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Inventory
{
    public class FromInventoryExtractorById : IInteractionModelExtractor<long>
    {
        #region Public Methods

        public IEnumerable<object> Extract(long inventoryId)
        {
            // The scalar query reads INVENTORY_DATE for the id. .Date then drops the time part, so
            // an afternoon timestamp becomes midnight of the same day.
            var inventoryModel = new InventoryModel(ModelRoles.Update)
                                 {
                                     Date =
                                         DataObjectRow.ExecuteScalar("SELECT INVENTORY_DATE FROM INVENTORY WHERE ID = ?",
                                                                     inventoryId).To<DateTime>().Date
                                 };

            IEnumerable<ProductModel> products = LoadProductModels(inventoryId);

            // Union keeps the inventory model first and the products after it in their sorted
            // order, skipping any item that equals one already yielded. ToArray forces the product
            // query to run here.
            return new object[] {inventoryModel}.Union(products).ToArray();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns a deferred query: the rows are mapped and sorted only when enumerated, which
        /// Extract does once through ToArray.
        /// </summary>
        private IEnumerable<ProductModel> LoadProductModels(long inventoryId)
        {
            return ManufactureGroup.GetAllManufactureGroupsByInventory(inventoryId)
                                   .Select(row =>
                                           {
                                               var model = new ProductModel
                                                           {
                                                               Role = ModelRoles.Update,
                                                               Type = (ProductTypes) row["PRODUCT_TYPE"].To<int>(),
                                                               ProductName = row["PRODUCT_NAME"].To<string>()
                                                           };
                                               // Product id, batch number, batch id and count each
                                               // start with their Old* copy equal to the loaded
                                               // value. This gives a baseline the editable fields
                                               // can later diverge from.
                                               model.OldProductId = model.ProductId = row["PRODUCT_ID"].To<long?>();
                                               model.OldManGroupNumber = model.ManGroupNumber = row["NUMBER"].To<string>();
                                               model.OldManGroupId = model.ManGroupId = row["ID"].To<long?>();
                                               // Null measure-type columns fall back to enum value
                                               // 1 for both the medicine and the chemistry unit.
                                               model.MedicineMeasureUnit = (MedicineMeasureUnit) (row["MEDICINE_MEASURE_TYPE"].To<int?>() ?? 1);
                                               model.ChemistryMeasureUnit = (ChemistryMeasureUnit) (row["MEASURE_TYPE"].To<int?>() ?? 1);
                                               model.SupplierId = row["SUPPLIER_COMPANY_ID"].To<long?>();
                                               // TOTAL converts to a non-nullable decimal, unlike
                                               // the nullable id columns around it.
                                               model.OldCount = model.Count = row["TOTAL"].To<decimal>();
                                               model.ManufactureName = row["MANUFACTURE_NAME"].To<string>();
                                               model.MedicineRegMs = row["REGISTER_MS"].To<string>();
                                               model.ChemistryDcb = row["CODE_DCB"].To<string>();
                                               model.SupplierName = row["SUPPLIER_NAME"].To<string>();
                                               return model;
                                           })
                                   .OrderBy(x => x.ProductName)
                                   .ThenBy(x => x.ManGroupNumber);
        }

        #endregion
    }
}
