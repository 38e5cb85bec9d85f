/*
 * Records a purchase invoice for a set of manufacture groups and adds the bought quantities to
 * stock. Execute checks earlier movements on the operation date at once, then queues the database
 * work: supplier defaults for substance lines, merging of lines, and checks on the invoice,
 * supplier, expiry dates and stock. It then writes the TICKET_SALE, PURCHASE and OPERATION rows in
 * that order, undoes removed lines, and for each kept line writes its manufacture group, a count
 * change and a relation row. Logging is queued after the transaction work and needs the unified
 * list that the transaction action fills.
 */
using FirebirdSql.Data.FirebirdClient;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Sngpc.App.Sections.Inputs2.Extensions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Base;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Utils;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Exceptions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.App.Singleton;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits
{
    public class PurchaseCommit : OperationCommitBase
    {
        public PurchaseCommit(TransactionQueue queue, StockCountEngine countEngine) : base(queue, countEngine)
        {
        }

        public override void Execute(IEnumerable<InteractionItem> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            var purchaseModel = items.FindModel<PurchaseModel>();
            var productModels = items.FindModels<ProductModel>();
            var deletedProductModels = items.FindDeletedModels<ProductModel>();

            if (purchaseModel != null)
            {
                // This check runs immediately, while all other validation waits for the queued
                // action.
                ValidatePreviousMovimentations(purchaseModel.OperationDate.Value);
            }

            IEnumerable<ProductModel> unifiedProducts = null;

            Queue.Enqueue(trans =>
            {
                // A substance's batch is kept with its supplier: the invoice's, when the line has none.
                foreach (var model in productModels.Where(x => x.Type == ProductTypes.Chemistry && x.SupplierId == null))
                    model.SupplierId = purchaseModel.Supplier.Id;
                // Done after the supplier fill, so the merged lines carry that supplier into the
                // checks and into the manufacture group inserts below.
                unifiedProducts = Unify(productModels);

                // With this setting on, any merged line lacking a maturity date stops the whole
                // purchase.
                if (SingletonPattern<MainConfig>.Instance.RequiredManufactureGroupExpiration)
                {
                    if (unifiedProducts.Any(x => !x.ManGroupMaturityDate.HasValue))
                    {
                        throw new OperationValidationException(
                            "Os medicamentos nesta operação devem possuir data de validade.");
                    }
                }

                // An invoice number of 0 is treated as not filled in.
                if (purchaseModel == null || purchaseModel.TicketSale.Number == 0)
                {
                    throw new OperationValidationException(
                        "Informações da Nota Fiscal não foram preenchidas.");
                }

                if (purchaseModel.Supplier == null || purchaseModel.Supplier.Id == null)
                {
                    throw new OperationValidationException(
                        "Informações do Fornecedor não foram preenchidas.");
                }

                // Checked on the raw lines; the stock checks that follow work on the merged list,
                // while the approval check uses the raw one.
                if (!productModels.Any())
                {
                    throw new OperationValidationException(
                        "É necessário cadastrar pelo menos um medicamento.");
                }

                ValidateApprovedProducts(productModels, trans);
                // Unlike the loss path, both the kept and the removed lines are checked for
                // negative stock here, with false where the loss passes true.
                ValidateNegativeProductsForChange(unifiedProducts, purchaseModel.OldOperationDate, purchaseModel.OperationDate.Value, false, trans);
                ValidateNegativeProductsForDelete(deletedProductModels, purchaseModel.OldOperationDate, purchaseModel.OperationDate.Value, false, trans);

                foreach (var model in unifiedProducts)
                {
                    CommitStockChanges(
                        trans, model,
                        purchaseModel.OldOperationDate,
                        purchaseModel.OperationDate,
                        reflectionRole: false);
                }

                // The purchase and operation statements read TicketSale.Id as their link, so the
                // ticket sale is committed before them.
                CommitTicketSale(trans, purchaseModel);
                CommitPurchase(trans, purchaseModel);
                CommitOperation(trans, purchaseModel);

                foreach (var model in deletedProductModels)
                {
                    DeleteRelPurchaseManGroup(trans, purchaseModel, model);
                }

                foreach (var model in unifiedProducts)
                {
                    // The group is written before the count change, since the handler below needs
                    // ManGroupId and the check that follows expects it to be set by now.
                    CommitPurchaseManGroup(trans, model);

                    if (model.ManGroupId == null)
                    {
                        throw new InvalidProgramException("ManGroupId a esta altura deve obter valor");
                    }

                    var handler = CountEngine.CreateHandler(trans,
                        model.ManGroupId.Value,
                        purchaseModel.OperationDate.Value);

                    // A purchase raises stock: the new quantity is added and the previous one
                    // taken back, e.g. old 10, new 12 gives +12 then -10, a net rise of 2; a new
                    // line with no OldCount only adds Count.
                    handler.Change(model.Count);

                    if (model.OldCount != null)
                    {
                        handler.Change(-model.OldCount.Value);
                    }

                    // Written for every kept line after its count change; the last argument is
                    // passed as 0.
                    CommitRelPurchaseManGroup(trans, model, purchaseModel, 0);
                }
            });

            // Runs after the transaction work, and only when logging is enabled. Removed products
            // are logged as Delete.
            Queue.EnqueueAfter(() =>
            {
                if (SingletonPattern<MainConfig>.Instance.LogEnable)
                {
                    var natureType = purchaseModel.Role == ModelRoles.Insert ?
                            EnumNatureLogType.Insert :
                            EnumNatureLogType.Update;

                    if (unifiedProducts == null)
                    {
                        throw new InvalidOperationException("unifiedProducts não pode ser nulo");
                    }

                    CreateProductLog(
                        unifiedProducts, purchaseModel,
                        EnumOperationLogType.Purchase, natureType);

                    CreateProductLog(
                        deletedProductModels, purchaseModel,
                        EnumOperationLogType.Purchase,
                        EnumNatureLogType.Delete);
                }
            });
        }

        /// <summary>
        /// Writes the line's manufacture group, and for a new substance group also its row with
        /// supplier and measure type.
        /// </summary>
        private void CommitPurchaseManGroup(FbTransaction trans, ProductModel model)
        {
            FixManGroup(trans, model);

            // Captured before the helper runs, so it is true only for a substance line whose group
            // had no id yet; a line that already has a group never gets a chemistry row here.
            var commitMedicineChemistry = model.ManGroupId.IsNull() &&
                model.Type == ProductTypes.Chemistry;

            var helper = new OperationHelper<ProductModel, long>(
                model, x => x.ManGroupId, trans);

            // An update statement is set only when the group exists and carries a real maturity
            // date; DateTime.MinValue counts as no date.
            if (model.ManGroupId != null && model.ManGroupMaturityDate != null && model.ManGroupMaturityDate != DateTime.MinValue)
            {
                helper.SetUpdateSql("UPDATE MANUFACTURE_GROUP SET MATURITY_DATE = ? WHERE ID = ?",
                    model.ManGroupMaturityDate, model.ManGroupId);
            }

            helper.SetInsertSql("INSERT INTO MANUFACTURE_GROUP (NUMBER, PRODUCT_ID, PROD_LENGTH, MATURITY_DATE, MEDICINE_MEASURE_TYPE)" +
                " VALUES (?, ?, ?, ?, ?) RETURNING ID",
                model.ManGroupNumber, model.ProductId, 0, model.ManGroupMaturityDate, (short)model.MedicineMeasureUnit);

            // Auto is passed instead of a model Role; the ManGroupId check in Execute afterwards
            // expects the id to be set once this returns.
            helper.Execute(HelperExecuteTypes.Auto);

            if (commitMedicineChemistry)
            {
                // Uses the ManGroupId read after the helper has run, and the SupplierId that
                // Execute may have filled from the invoice.
                trans.ExecuteNonQuery(
                    @"INSERT INTO MANUFACTURE_GROUP_CHEMISTRY (MANUFACTURE_GROUP_ID, SUPPLIER_COMPANY_ID, MEASURE_TYPE) VALUES (?, ?, ?)",
                    model.ManGroupId,
                    model.SupplierId,
                    (int)model.ChemistryMeasureUnit);
            }
        }

        /// <summary>
        /// Writes the invoice row with the supplier as origin company and the current drugstore's
        /// company as destination.
        /// </summary>
        private void CommitTicketSale(FbTransaction trans, PurchaseModel model)
        {
            const int Tipo = 1; // Compra

            var helper = new OperationHelper<TicketSaleModel, long>(
                model.TicketSale, x => x.Id, trans);

            helper.SetInsertSql("INSERT INTO TICKET_SALE (NUMBER, OPERATION_TYPE, TICKET_DATE, ORIGIN_COMPANY_ID, DESTINY_COMPANY_ID, SERIAL_NUMBER) " +
                "VALUES (?, ?, ?, ?, ?, ?) RETURNING ID",
                model.TicketSale.Number, Tipo, model.TicketSale.Date,
                model.Supplier.Id, CurrentDrugstore.Instance.CompanyID,
                model.TicketSale.Serial);

            // The update leaves OPERATION_TYPE unchanged, and Execute receives the ticket sale's
            // own Role, not the purchase's.
            helper.SetUpdateSql("UPDATE TICKET_SALE SET NUMBER = ?, TICKET_DATE = ?, " +
                "ORIGIN_COMPANY_ID = ?, DESTINY_COMPANY_ID = ?, SERIAL_NUMBER = ? " +
                " WHERE ID = ?", model.TicketSale.Number, model.TicketSale.Date,
                model.Supplier.Id, CurrentDrugstore.Instance.CompanyID,
                model.TicketSale.Serial, model.TicketSale.Id);

            helper.Execute(model.TicketSale.Role);
        }

        /// <summary>
        /// Links the purchase to its ticket sale only on insert; the update changes just the
        /// purchase date.
        /// </summary>
        private void CommitPurchase(FbTransaction trans, PurchaseModel model)
        {
            var helper = new OperationHelper<PurchaseModel, long>(
                model, x => x.PurchaseId, trans);

            helper.SetInsertSql("INSERT INTO PURCHASE(TICKET_SALE_ID, PURCHASE_DATE, TOP_MESSAGE_ID) VALUES (?, ?, ?)" +
                                "  RETURNING ID",
                model.TicketSale.Id, model.OperationDate, 0);

            helper.SetUpdateSql("UPDATE PURCHASE SET PURCHASE_DATE = ? WHERE ID = ?",
                model.OperationDate, model.PurchaseId);

            helper.Execute(model.Role);
        }

        /// <summary>
        /// Unlike the purchase row, the operation row's update also rewrites its ticket sale link
        /// along with the date.
        /// </summary>
        private void CommitOperation(FbTransaction trans, PurchaseModel model)
        {
            var helper = new OperationHelper<PurchaseModel, long>(
              model, x => x.OperationId, trans);

            helper.SetInsertSql("INSERT INTO OPERATION(OP, TICKET_SALE_ID, OPERATION_DATE) VALUES (?, ?, ?) RETURNING ID",
                0, model.TicketSale.Id, model.OperationDate);

            helper.SetUpdateSql("UPDATE OPERATION SET TICKET_SALE_ID = ?, OPERATION_DATE = ? WHERE ID = ?",
                model.TicketSale.Id, model.OperationDate, model.OperationId);

            helper.Execute(model.Role);
        }

        /// <summary>
        /// Works like the loss version with the sign reversed: removing a bought line takes its
        /// units back out of stock on the current operation date, e.g. OldCount 4 gives Change(-4).
        /// Lines with no relation id were never saved and are skipped, and the relation row is
        /// deleted only after the count change.
        /// </summary>
        private void DeleteRelPurchaseManGroup(FbTransaction trans, PurchaseModel purchaseModel, ProductModel model)
        {
            if (model.RelManGroupId == null)
            {
                return;
            }

            if (model.ManGroupId == null)
            {
                throw new InvalidOperationException("ManGroupId não pode ser nulo");
            }

            CountEngine.CreateHandler(trans, model.ManGroupId.Value, purchaseModel.OperationDate.Value)
                .Change(-(model.OldCount ?? model.Count));

            trans.ExecuteNonQuery(@"DELETE FROM REL_PURCHASE_MANUFACTURE_GROUP WHERE ID = ?", model.RelManGroupId);
        }
    }
}
