/*
 * Loads a stored purchase operation back into edit models: a PurchaseModel header, with its ticket
 * sale and supplier filled in, followed by one ProductModel for each manufacture group bought.
 * Extract reads the relation rows for the operation id, builds the header from the first row and
 * copies that purchase's ticket sale into the header. It then builds the product models, passing
 * the header to each one's BuildLog. An operation with no rows gives an empty result, with no
 * header.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Operation
{
    using System.Collections.Generic;
    using System.Linq;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using TicketSale = Caldazo.Psicotropicos.Lib.DataObjects.TicketSale;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
    using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

    public class PurchaseLoaderFromOperationId : IInteractionModelExtractor<long>
    {
        #region Implementation of IInteractionModelMaker

        public IEnumerable<object> Extract(long operationId)
        {
            var relPurchases =
                RelPurchaseManufactureGroup.SelectAllByOperationId(operationId);

            // Without this check, First() below would throw on an operation with no rows.
            if (!relPurchases.Any())
                return new object[] { };

            var firstRelPurchase = relPurchases.First();
            var purchaseModel = ExtractPurchaseModel(firstRelPurchase);

            // The ticket sale id is read from the purchase of the first row, and its data goes
            // into the header's TicketSale and Supplier.
            ExtractTicketSale(firstRelPurchase.GetPurchase().TicketSaleId, purchaseModel);

            var productsModel = new List<ProductModel>();

            ExtractProducts(relPurchases, productsModel, purchaseModel);

            return new object[] { purchaseModel }.Union(productsModel);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills the header from one relation row, and OldOperationDate and OperationDate both
        /// start as the purchase date.
        /// </summary>
        private static PurchaseModel ExtractPurchaseModel(RelPurchaseManufactureGroup relPurchase)
        {
            var purchaseModel = new PurchaseModel
            {
                Role = ModelRoles.Update,
                PurchaseId = relPurchase.GetPurchase().Id
            };
            purchaseModel.OldOperationDate = purchaseModel.OperationDate = relPurchase.GetPurchase().PurchaseDate;
            purchaseModel.OperationId = relPurchase.OperationId;
            return purchaseModel;
        }

        /// <summary>
        /// Maps each relation row to a product model and passes the purchase header to its
        /// BuildLog. Medicine rows get the registry number and medicine unit, and chemistry rows
        /// get the supplier, DCB code and chemistry unit.
        /// </summary>
        private void ExtractProducts(IEnumerable<RelPurchaseManufactureGroup> relPurchases,
            List<ProductModel> products, PurchaseModel purchaseModel)
        {
            foreach (var relPurchase in relPurchases)
            {
                var manGroup = new ManufactureGroup(relPurchase.ManufactureGroupId);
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
                productModel.RelManGroupId = relPurchase.Id;
                productModel.ManufactureName = product.GetManufacture().Name;
                productModel.TherapeuticUse = (TherapeuticUse)product.ProductClass;
                productModel.OldCount = productModel.Count = relPurchase.ProductLength;
                productModel.Type = (ProductTypes)(int)product.ProductType;

                // Types other than medicine and chemistry leave the type specific fields unset.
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

                productModel.BuildLog(purchaseModel);

                products.Add(productModel);
            }
        }

        /// <summary>
        /// Copies the ticket sale record into the header's TicketSale and marks it for update.
        /// </summary>
        private void ExtractTicketSale(long ticketSaleId, PurchaseModel purchaseModel)
        {
            var ticketSale = new TicketSale(ticketSaleId);

            purchaseModel.TicketSale.Role = ModelRoles.Update;
            purchaseModel.TicketSale.Id = ticketSale.Id;
            purchaseModel.TicketSale.Serial = ticketSale.SerialNumber;
            // Number is cast to int, so the stored value must fit that range.
            purchaseModel.TicketSale.Number = (int)ticketSale.Number;
            purchaseModel.TicketSale.Date = ticketSale.TicketDate;

            // An origin company id of 0 leaves Supplier untouched. Otherwise its id, name and CNPJ
            // come from the supplier view row for that id.
            if (ticketSale.OriginCompanyID != 0)
            {
                var companyRow = ViewSupplier.SelectRow(ticketSale.OriginCompanyID);
                purchaseModel.Supplier.Id = ticketSale.OriginCompanyID;
                purchaseModel.Supplier.Name = companyRow["NAME"].ToString();
                purchaseModel.Supplier.Cnpj = companyRow["CNPJ"].ToString();
            }
        }
        
        #endregion
    }
}
