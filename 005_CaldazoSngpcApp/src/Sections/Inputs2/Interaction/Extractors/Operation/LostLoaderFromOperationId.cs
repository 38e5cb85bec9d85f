/*
 * Loads a stored loss operation back into edit models: a LostModel header followed by one
 * ProductModel for each manufacture group the loss touched. Extract reads all relation rows for
 * the operation id and fills the header from the first row. It then hands the rows to
 * ExtractProducts, which loads each group and its product and passes the header to every product
 * model's BuildLog.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Operation
{
    using System.Collections.Generic;
    using System.Linq;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
    using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

    public class LostLoaderFromOperationId : IInteractionModelExtractor<long>
    {
        #region Implementation of IInteractionModelExtractor

        public IEnumerable<object> Extract(long operationId)
        {
            var relLosts = RelLostManufactureGroup.SelectAllByOperationId(operationId);
            // The header comes from the first relation row only, and First() throws
            // InvalidOperationException when the operation has no rows.
            var firstRelLost = relLosts.First();
            var lostModel = new LostModel(ModelRoles.Update)
            {
                LostId = firstRelLost.GetLost().Id,
                Motive = (LostMotive)firstRelLost.Motive
            };
            // OldLostDate and LostDate start equal, both read from the loss record of the first
            // row.
            lostModel.OldLostDate = lostModel.LostDate = firstRelLost.GetLost().LostDate;
            lostModel.OperationId = firstRelLost.OperationId;
            lostModel.Justification = firstRelLost.Justify;

            var productsModel = new List<ProductModel>();

            ExtractProducts(relLosts, productsModel, lostModel);

            // The header comes first in the result, and Union drops any item equal under Equals to
            // one already returned.
            return new object[] { lostModel }.Union(productsModel);
        }

        #endregion

        #region Private Methods

        private void ExtractProducts(IEnumerable<RelLostManufactureGroup> relLosts, List<ProductModel> products,
            LostModel lostModel)
        {
            foreach (var relLost in relLosts)
            {
                // Each row needs separate loads of its manufacture group and its product, plus its
                // chemistry record for chemistry products.
                var manGroup = new ManufactureGroup(relLost.ManufactureGroupId);
                var product = new Product(manGroup.ProductId);

                var productModel = new ProductModel
                {
                    Role = ModelRoles.Update
                };
                productModel.OldProductId = productModel.ProductId = product.Id;
                productModel.ProductName = product.Name;
                productModel.OldManGroupId = productModel.ManGroupId = manGroup.Id;
                productModel.OldManGroupNumber = productModel.ManGroupNumber = manGroup.Number;
                productModel.ManGroupMaturityDate = manGroup.MaturityDate;
                productModel.RelManGroupId = relLost.Id;
                productModel.ManufactureName = product.GetManufacture().Name;
                productModel.TherapeuticUse = (TherapeuticUse)product.ProductClass;
                // The quantity is the row's ProductLength, and OldCount and Count start equal.
                productModel.OldCount = productModel.Count = relLost.ProductLength;
                productModel.Type = (ProductTypes)(int)product.ProductType;

                // Only medicine and chemistry fill type specific fields, and any other type leaves
                // them at their defaults.
                switch (productModel.Type)
                {
                    case ProductTypes.Medicine:
                        productModel.MedicineRegMs = product.RegisterMS;
                        productModel.MedicineMeasureUnit =
                            (MedicineMeasureUnit)manGroup.MedicineMeasureType;
                        break;
                    case ProductTypes.Chemistry:
                        var manGroupChemistry = new ManufactureGroupChemistry(manGroup.Id);
                        productModel.SupplierId = manGroupChemistry.SupplierID;
                        productModel.SupplierName = manGroupChemistry.GetSupplier().Name;
                        productModel.ChemistryDcb = product.CodeDCB;
                        productModel.ChemistryMeasureUnit =
                            (ChemistryMeasureUnit)manGroupChemistry.MeasureType;
                        break;
                }

                // BuildLog runs only after every field above has been set.
                productModel.BuildLog(lostModel);

                products.Add(productModel);
            }
        }

        #endregion
    }
}
