/*
 * Rebuilds the editable form of a stock adjustment from an operation id: the operation's inventory
 * gives every adjustment row, and the first row supplies the adjustment's date and identifiers.
 * Each row then becomes a product model carrying product, batch and, by product type, medicine or
 * chemistry details. All models are created in the update role, with each "Old" field starting
 * equal to its current value. Extract returns the adjustment model followed by the product models.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Operation
{
    using System.Collections.Generic;
    using System.Linq;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

    public class AdjustLoaderFromOperationId : IInteractionModelExtractor<long>
    {
        public IEnumerable<object> Extract(long operationId)
        {
            // InventoryId.Value throws if the operation has no inventory, and First below throws
            // if the inventory has no adjustment rows.
            var relAdjusts = RelInventoryManufactureGroup.SelectAllAdjustmentsByInventoryId(new Operation(operationId).InventoryId.Value);
            var first = relAdjusts.First();
            // OldAdjustDate and AdjustDate both start as the inventory date.
            var am = new AdjustModel(ModelRoles.Update)
            {
                OldAdjustDate = first.GetInventory().InventoryDate,
                AdjustDate = first.GetInventory().InventoryDate,
                InventoryId = first.InventoryId,
                OperationId = Operation.GetOperationByInventoryId(first.InventoryId).Id
            };

            var ps = new List<AdjustProductModel>();
            ExtractProducts(relAdjusts, ps, am);

            // Union yields the adjustment model first, then the product models in row order.
            return new object[] { am }.Union(ps);
        }

        /// <summary>
        /// Appends one product model per adjustment row to productModels, linking each to
        /// adjustModel through BuildLog.
        /// </summary>
        private void ExtractProducts(IEnumerable<RelInventoryManufactureGroup> relAdjusts, List<AdjustProductModel> productModels, AdjustModel adjustModel)
        {
            foreach (var rel in relAdjusts)
            {
                var mg = new ManufactureGroup(rel.ManufactureGroupId);
                var p = new Product(mg.ProductId);
                var apm = new AdjustProductModel
                {
                    Role = ModelRoles.Update,
                    AdjustOperation = (AdjustOperations)rel.OperationType,
                    RelManGroupId = rel.Id,
                    Justification = rel.Justify,
                    Kind = (CorrectionKinds)rel.MovimentationType,
                    ProductId = p.Id, OldProductId = p.Id,
                    ProductName = p.Name,
                    ManufactureName = p.GetManufacture().Name,
                    TherapeuticUse = (Psicotropicos.Lib.Sngpc2.Common.TherapeuticUse)p.ProductClass,
                    ManGroupId = mg.Id, OldManGroupId = mg.Id,
                    ManGroupMaturityDate = mg.MaturityDate,
                    ManGroupNumber = mg.Number, OldManGroupNumber = mg.Number,
                    OldCount = rel.ProductLength,
                    Count = System.Math.Abs(rel.ProductLength),
                    Type = (ProductTypes)p.ProductType,
                };

                // Product types other than Medicine and Chemistry get neither block of extra
                // details.
                switch (apm.Type)
                {
                    case ProductTypes.Medicine:
                        apm.MedicineRegMs = p.RegisterMS;
                        apm.MedicineMeasureUnit = (Psicotropicos.Lib.Sngpc2.Common.MedicineMeasureUnit)mg.MedicineMeasureType;
                        break;
                    case ProductTypes.Chemistry:
                        // Supplier data is read from the chemistry record of the same batch id.
                        ManufactureGroupChemistry mgc = new ManufactureGroupChemistry(mg.Id);

                        apm.SupplierId = mgc.SupplierID;
                        apm.SupplierName = mgc.GetSupplier().Name;
                        apm.ChemistryDcb = p.CodeDCB;
                        apm.ChemistryMeasureUnit = (Psicotropicos.Lib.Sngpc2.Common.ChemistryMeasureUnit)mgc.MeasureType;
                        break;
                }

                // Runs after every field, including the type-specific ones, is set.
                apm.BuildLog(adjustModel);
                productModels.Add(apm);
            }
        }
    }
}
