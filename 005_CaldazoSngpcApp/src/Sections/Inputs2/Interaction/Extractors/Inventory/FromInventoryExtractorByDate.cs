/*
 * Builds the edit models for an inventory on one day: one InventoryModel header followed by one
 * ProductModel for each manufacture group stock row at that date. Extract creates the header and
 * LoadProductModels turns each stock row into a model marked for update. The two are then joined
 * into one array, with the header first.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Inventory
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
    using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

    public class FromInventoryExtractorByDate : IInteractionModelExtractor<DateTime>
    {
        #region Implementation of IInteractionModelMaker

        public IEnumerable<object> Extract(DateTime date)
        {
            // Date keeps only the day part, so 2021-03-05 14:30 becomes 2021-03-05 00:00, while
            // the full date and time still goes to the stock query below.
            var inventoryModel = new InventoryModel(ModelRoles.Update) { Date = date.Date };

            var productModels = LoadProductModels(date);

            // Union drops any item equal under Equals to one already returned. ToArray runs the
            // lazy product query here, so the stock rows are read once, when Extract is called.
            return new object[] { inventoryModel }.Union(productModels).ToArray();
        }
        
        #endregion

        #region Private Methods
        
        private IEnumerable<ProductModel> LoadProductModels(DateTime date)
        {
            // Rows become models in query order and are then sorted by product name, and within
            // one product by manufacture group number.
            return
                ManufactureGroup.GetAllManufactureGroupsStockByDate(date, true)
                    .Select(row =>
                    {
                        var productModel = new ProductModel
                        {
                            Role = ModelRoles.Update,
                            Type = (ProductTypes)row["PRODUCT_TYPE"].To<int>(),
                            ProductName = row["PRODUCT_NAME"].To<string>()
                        };
                        // Each Old field starts with the same value as its current field, both
                        // read from the same column of the row.
                        productModel.OldProductId = productModel.ProductId = row["PRODUCT_ID"].To<long?>();
                        productModel.OldManGroupNumber = productModel.ManGroupNumber = row["NUMBER"].To<string>();
                        productModel.OldManGroupId = productModel.ManGroupId = row["ID"].To<long?>();
                        // A null measure column falls back to unit value 1, for the medicine unit
                        // here and for the chemistry unit below.
                        productModel.MedicineMeasureUnit =
                            (MedicineMeasureUnit)row["MEDICINE_MEASURE_TYPE"].To<int?>().GetValueOrDefault(1);
                        productModel.ChemistryMeasureUnit =
                            (ChemistryMeasureUnit)row["MEASURE_TYPE"].To<int?>().GetValueOrDefault(1);
                        productModel.SupplierId = row["SUPPLIER_COMPANY_ID"].To<long?>();
                        productModel.OldCount = productModel.Count = row["TOTAL"].To<decimal>();
                        productModel.ManufactureName = row["MANUFACTURE_NAME"].To<string>();
                        productModel.MedicineRegMs = row["REGISTER_MS"].To<string>();
                        productModel.ChemistryDcb = row["CODE_DCB"].To<string>();
                        productModel.SupplierName = row["SUPPLIER_NAME"].To<string>();
                        return productModel;
                    })
                    .OrderBy(x => x.ProductName)
                    .ThenBy(x => x.ManGroupNumber);
        }
        
        #endregion
    }
}
