/*
 * Loads a stored transfer operation back into edit models: a TransferModel header, with its ticket
 * sale and origin and destination companies, followed by one ProductModel for each manufacture
 * group moved. Extract takes the header from the first relation row and fills its ticket sale
 * part. It then maps the rows to product models, passing the header to each one's BuildLog. The
 * product models are built lazily, only when the result is enumerated.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Operation
{
    using System.Collections.Generic;
    using System.Linq;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
    using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
    using TicketSale = Caldazo.Psicotropicos.Lib.DataObjects.TicketSale;

    public class TransferLoaderFromOperationId : IInteractionModelExtractor<long>
    {
        #region Implementation of IInteractionModelMaker

        public IEnumerable<object> Extract(long operationId)
        {
            var relTransfers =
                RelTransferManufactureGroup.SelectAllByOperationId(operationId);

            // At least one transfer row is required, because First() throws
            // InvalidOperationException when the operation has none.
            var firstRelTransfer = relTransfers.First();
            var transferModel = new TransferModel(ModelRoles.Update)
            {
                TransferId = firstRelTransfer.GetTransfer().Id
            };
            transferModel.OldOperationDate = transferModel.OperationDate = firstRelTransfer.GetTransfer().TransferDate;
            transferModel.OperationId = firstRelTransfer.OperationId;

            // Ticket sale and companies are filled here, before any product model is built, since
            // the products are only built on enumeration.
            ExtractTicketSale(firstRelTransfer.GetTransfer().TicketSaleId, transferModel);

            var productsModel = ExtractProducts(relTransfers, transferModel);

            // Union<object> widens both sequences to object. Because productsModel is a lazy
            // Select, each enumeration of the result loads the groups and products again and calls
            // BuildLog again.
            return new[] { transferModel }.Union<object>(productsModel);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns a deferred query, so nothing is loaded until it is enumerated.
        /// </summary>
        private IEnumerable<ProductModel> ExtractProducts(
            IEnumerable<RelTransferManufactureGroup> relTransfers, TransferModel transferModel)
        {
            return relTransfers.Select(item =>
            {
                var manGroup = new ManufactureGroup(item.ManufactureGroupId);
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
                productModel.RelManGroupId = item.Id;
                productModel.ManufactureName = product.GetManufacture().Name;
                productModel.TherapeuticUse = (TherapeuticUse)product.ProductClass;
                productModel.OldCount = productModel.Count = item.ProductLength;
                productModel.Type = (ProductTypes)(int)product.ProductType;

                // Only medicine and chemistry fill type specific fields, and other types leave
                // them unset.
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

                productModel.BuildLog(transferModel);
                return productModel;
            });
        }

        /// <summary>
        /// Copies the ticket sale into the header, then loads the origin and destination companies
        /// by the ids stored on it.
        /// </summary>
        private void ExtractTicketSale(long ticketSaleId, TransferModel transferModel)
        {
            var ticketSale = new TicketSale(ticketSaleId);

            transferModel.TicketSale.Role = ModelRoles.Update;
            transferModel.TicketSale.Id = ticketSale.Id;
            transferModel.TicketSale.Serial = ticketSale.SerialNumber;
            // Number is cast to int, so the stored value must fit that range.
            transferModel.TicketSale.Number = (int)ticketSale.Number;
            transferModel.TicketSale.Date = ticketSale.TicketDate;

            // Origin and destination each take Id, Name and Cnpj from their own Company record.
            var originCompany = new Company(ticketSale.OriginCompanyID);
            transferModel.OriginEnterprise.Id = originCompany.Id;
            transferModel.OriginEnterprise.Name = originCompany.Name;
            transferModel.OriginEnterprise.Cnpj = originCompany.CNPJ;

            var destinyCompany = new Company(ticketSale.DestinyCompanyID);
            transferModel.DestinyEnterprise.Id = destinyCompany.Id;
            transferModel.DestinyEnterprise.Name = destinyCompany.Name;
            transferModel.DestinyEnterprise.Cnpj = destinyCompany.CNPJ;
        }
        #endregion
    }
}
