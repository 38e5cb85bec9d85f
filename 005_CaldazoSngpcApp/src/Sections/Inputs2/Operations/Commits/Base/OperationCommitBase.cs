using System;
using System.Collections.Generic;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Exceptions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Queues;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using IoC;
using IoC.Attributes;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Base
{
    /// <summary>
    /// Base of the commits of the operation cards: Execute enqueues the operation's work on Queue
    /// and its stock changes on CountEngine; the helpers below are the steps the operations share.
    /// </summary>
    public abstract class OperationCommitBase : QueuedOperationBase
    {
        private readonly StockCountEngine _countEngine;

        [Inject]
        private ISngpcSyncService _sngpcSyncService;

        [Inject]
        private ILogService _logService;

        protected OperationCommitBase(TransactionQueue queue, StockCountEngine countEngine) : base(queue)
        {
            if (countEngine == null) throw new ArgumentNullException("countEngine");

            _countEngine = countEngine;

            I.Solve(this, true);
        }

        public StockCountEngine CountEngine
        {
            get { return _countEngine; }
        }

        public abstract void Execute(IEnumerable<InteractionItem> items);

        /// <summary>
        /// Joins the lines of one product and batch into one model (a clone) holding the summed
        /// counts; a line alone is kept as it is.
        /// </summary>
        protected IEnumerable<ProductModel> Unify(IEnumerable<ProductModel> productModels)
        {
            return productModels
                .GroupBy(x => new { x.ProductId, Number = (x.ManGroupNumber ?? string.Empty).Trim().ToUpper(), x.SupplierId })
                .Select(group =>
                {
                    if (group.Count() == 1)
                        return group.First();

                    var model = (ProductModel)group.First().Clone();
                    model.Count = group.Sum(x => x.Count);
                    model.OldCount = group.Any(x => x.OldCount != null) ? group.Sum(x => x.OldCount ?? 0) : (decimal?)null;
                    return model;
                })
                .ToArray();
        }

        /// <summary>
        /// Unify for the lines of a sale, whose batch is chosen among the stored ones: the lines of
        /// one batch become one, the sold and prescribed counts summed.
        /// </summary>
        protected IEnumerable<ProductModel> UnifySellProducts(IEnumerable<ProductModel> productModels)
        {
            return productModels
                .GroupBy(x => new { x.ProductId, x.ManGroupId })
                .Select(group =>
                {
                    if (group.Count() == 1)
                        return group.First();

                    var model = (ProductModel)group.First().Clone();
                    model.Count = group.Sum(x => x.Count);
                    model.PrescriptionCount = group.Sum(x => x.PrescriptionCount);
                    model.OldCount = group.Any(x => x.OldCount != null) ? group.Sum(x => x.OldCount ?? 0) : (decimal?)null;
                    return model;
                })
                .ToArray();
        }

        /// <summary>
        /// Movements dated on or before the blocked date can't be entered.
        /// </summary>
        protected void ValidatePreviousMovimentations(DateTime operationDate)
        {
            var blockedDate = _sngpcSyncService.GetBlockedDate();

            if (operationDate.Date <= blockedDate.Date)
                throw new OperationValidationException(string.Format(
                    "Não é possível lançar movimentações com data igual ou anterior a {0:dd/MM/yyyy}, pois este período está bloqueado.",
                    blockedDate));
        }

        /// <summary>
        /// Where the configuration asks for it, products not yet approved (PRODUCT.IS_APPROVED)
        /// can't be moved; they go back to the user in ProductsNotApprovedException.
        /// </summary>
        protected void ValidateApprovedProducts(IEnumerable<ProductModel> productModels, FbTransaction trans)
        {
            if (!SingletonPattern<MainConfig>.Instance.NeedsToValidateProductsApproval)
                return;

            var notApproved = productModels
                .Where(x => x.ProductId != null &&
                            trans.ExecuteScalar<int?>("SELECT IS_APPROVED FROM PRODUCT WHERE ID = ?", x.ProductId) != 1)
                .ToArray();

            if (notApproved.Any())
                throw new ProductsNotApprovedException(notApproved);
        }

        /// <summary>
        /// Refuses the operation when the new counts would leave a batch negative, on the operation
        /// date or today. isOutput: the operation takes stock out (sale, loss, transfer).
        /// </summary>
        protected void ValidateNegativeProductsForChange(IEnumerable<ProductModel> productModels, DateTime? oldDate, DateTime date, bool isOutput, FbTransaction trans)
        {
            foreach (var model in productModels)
            {
                var diff = model.Count - (model.OldCount ?? 0);

                ValidateNegativeStock(model, oldDate ?? date, date, isOutput ? -diff : diff, trans);
            }
        }

        /// <summary>
        /// Same check for the lines removed from the operation: their counts are taken back.
        /// </summary>
        protected void ValidateNegativeProductsForDelete(IEnumerable<ProductModel> productModels, DateTime? oldDate, DateTime date, bool isOutput, FbTransaction trans)
        {
            foreach (var model in productModels)
            {
                var count = model.OldCount ?? model.Count;

                ValidateNegativeStock(model, oldDate ?? date, date, isOutput ? count : -count, trans);
            }
        }

        private static void ValidateNegativeStock(ProductModel model, DateTime oldDate, DateTime date, decimal diff, FbTransaction trans)
        {
            if (diff >= 0 || model.ManGroupId == null)
                return;

            var fromDate = oldDate < date ? oldDate : date;

            if (ManufactureGroup.GetCountFromDate(model.ManGroupId.Value, fromDate, trans) + diff < 0 ||
                trans.ExecuteScalar<decimal>("SELECT PROD_LENGTH FROM MANUFACTURE_GROUP WHERE ID = ?", model.ManGroupId) + diff < 0)
                throw new OperationValidationException(string.Format(
                    "O lote {0} de {1} ficaria com saldo negativo.", model.ManGroupNumber, model.ProductName));
        }

        /// <summary>
        /// A line loaded from the database whose batch or date changed gives its old count back
        /// where it was; the caller then enters the whole new count, so OldCount is cleared.
        /// reflectionRole (and a transfer): the operation took stock out.
        /// </summary>
        protected void CommitStockChanges(FbTransaction trans, ProductModel model, DateTime? oldDate, DateTime? newDate,
            bool reflectionRole = false, bool isTransferCommit = false)
        {
            if (model.OldCount == null || model.OldManGroupId == null || oldDate == null)
                return;

            if (oldDate == newDate && model.OldManGroupId == model.ManGroupId &&
                model.OldProductId == model.ProductId && model.OldManGroupNumber == model.ManGroupNumber)
                return;

            var oldCount = model.OldCount.Value;

            CountEngine.CreateHandler(trans, model.OldManGroupId.Value, oldDate.Value)
                .Change(reflectionRole || isTransferCommit ? oldCount : -oldCount);

            model.OldCount = null;
        }

        /// <summary>
        /// Finds the batch of the model's product with its number (and, for chemistry, its
        /// supplier); ManGroupId is null when there is none yet.
        /// </summary>
        protected void FixManGroup(FbTransaction trans, ProductModel model)
        {
            if (model.Type == ProductTypes.Chemistry)
                model.ManGroupId = trans.ExecuteScalar<long?>(
                    "SELECT FIRST 1 MG.ID FROM MANUFACTURE_GROUP MG " +
                    "INNER JOIN MANUFACTURE_GROUP_CHEMISTRY MGC ON MGC.MANUFACTURE_GROUP_ID = MG.ID " +
                    "WHERE MG.PRODUCT_ID = ? AND UPPER(MG.NUMBER) = ? AND MGC.SUPPLIER_COMPANY_ID = ?",
                    model.ProductId, (model.ManGroupNumber ?? string.Empty).Trim().ToUpper(), model.SupplierId);
            else
                model.ManGroupId = trans.ExecuteScalar<long?>(
                    "SELECT FIRST 1 ID FROM MANUFACTURE_GROUP WHERE PRODUCT_ID = ? AND UPPER(NUMBER) = ?",
                    model.ProductId, (model.ManGroupNumber ?? string.Empty).Trim().ToUpper());
        }

        /// <summary>
        /// The batch of the model's product and number (FixManGroup); a batch not stored yet is
        /// inserted empty (the stock comes with the counts), with its chemistry row.
        /// </summary>
        protected void CommitManGroup(FbTransaction trans, ProductModel model, HelperExecuteTypes executeType)
        {
            FixManGroup(trans, model);

            var isNewChemistry = model.ManGroupId == null && model.Type == ProductTypes.Chemistry;

            var helper = new Utils.OperationHelper<ProductModel, long>(model, x => x.ManGroupId, trans);
            helper.SetInsertSql("INSERT INTO MANUFACTURE_GROUP (NUMBER, PRODUCT_ID, PROD_LENGTH, MATURITY_DATE, MEDICINE_MEASURE_TYPE) VALUES (?, ?, 0, ?, ?) RETURNING ID",
                model.ManGroupNumber, model.ProductId, model.ManGroupMaturityDate, (short)model.MedicineMeasureUnit);
            helper.Execute(executeType);

            if (isNewChemistry)
                trans.ExecuteNonQuery("INSERT INTO MANUFACTURE_GROUP_CHEMISTRY (MANUFACTURE_GROUP_ID, SUPPLIER_COMPANY_ID, MEASURE_TYPE) VALUES (?, ?, ?)",
                    model.ManGroupId, model.SupplierId, (int)model.ChemistryMeasureUnit);
        }

        /// <summary>
        /// The stock change of the batch on the date, given to CountEngine.
        /// </summary>
        protected void ChangeStockCount(FbTransaction trans, long? manGroupId, DateTime date, Action<StockCountHandler> change)
        {
            change(CountEngine.CreateHandler(trans, manGroupId.Value, date));
        }

        /// <summary>
        /// The line of a purchase: inserted with the purchase and operation ids, or updated when
        /// it was loaded from the database.
        /// </summary>
        protected void CommitRelPurchaseManGroup(FbTransaction trans, ProductModel model, PurchaseModel purchaseModel, decimal stockCount)
        {
            var helper = new Utils.OperationHelper<ProductModel, long>(model, x => x.RelManGroupId, trans);

            helper.SetInsertSql("INSERT INTO REL_PURCHASE_MANUFACTURE_GROUP (PURCHASE_ID, MANUFACTURE_GROUP_ID, PROD_LENGTH, STOCK_LENGTH, PREVIOUS, MEASURE_TYPE, OPERATION_ID) " +
                "VALUES (?, ?, ?, ?, 0, ?, ?) RETURNING ID",
                purchaseModel.PurchaseId, model.ManGroupId, model.Count, stockCount, GetMeasureType(model), purchaseModel.OperationId);

            helper.SetUpdateSql("UPDATE REL_PURCHASE_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ?, PROD_LENGTH = ?, STOCK_LENGTH = ?, MEASURE_TYPE = ? WHERE ID = ?",
                model.ManGroupId, model.Count, stockCount, GetMeasureType(model), model.RelManGroupId);

            helper.Execute(HelperExecuteTypes.Auto);
        }

        /// <summary>
        /// The line of a loss, with the loss's motive and justification.
        /// </summary>
        protected void CommitRelLostManGroup(FbTransaction trans, LostModel lostModel, ProductModel model, decimal stockCount)
        {
            var helper = new Utils.OperationHelper<ProductModel, long>(model, x => x.RelManGroupId, trans);

            helper.SetInsertSql("INSERT INTO REL_LOST_MANUFACTURE_GROUP (LOST_ID, MANUFACTURE_GROUP_ID, PROD_LENGTH, STOCK_LENGTH, PREVIOUS, MEASURE_TYPE, MOTIVE, OPERATION_ID, JUSTIFY) " +
                "VALUES (?, ?, ?, ?, 0, ?, ?, ?, ?) RETURNING ID",
                lostModel.LostId, model.ManGroupId, model.Count, stockCount, GetMeasureType(model), (int?)lostModel.Motive, lostModel.OperationId, lostModel.Justification);

            helper.SetUpdateSql("UPDATE REL_LOST_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ?, PROD_LENGTH = ?, STOCK_LENGTH = ?, MEASURE_TYPE = ?, MOTIVE = ?, JUSTIFY = ? WHERE ID = ?",
                model.ManGroupId, model.Count, stockCount, GetMeasureType(model), (int?)lostModel.Motive, lostModel.Justification, model.RelManGroupId);

            helper.Execute(HelperExecuteTypes.Auto);
        }

        /// <summary>
        /// The line of a transfer.
        /// </summary>
        protected void CommitRelTransferManGroup(FbTransaction trans, TransferModel transferModel, ProductModel model, decimal stockCount)
        {
            var helper = new Utils.OperationHelper<ProductModel, long>(model, x => x.RelManGroupId, trans);

            helper.SetInsertSql("INSERT INTO REL_TRANSFER_MANUFACTURE_GROUP (TRANSFER_ID, MANUFACTURE_GROUP_ID, PROD_LENGTH, STOCK_LENGTH, PREVIOUS, MEASURE_TYPE, OPERATION_ID) " +
                "VALUES (?, ?, ?, ?, 0, ?, ?) RETURNING ID",
                transferModel.TransferId, model.ManGroupId, model.Count, stockCount, GetMeasureType(model), transferModel.OperationId);

            helper.SetUpdateSql("UPDATE REL_TRANSFER_MANUFACTURE_GROUP SET MANUFACTURE_GROUP_ID = ?, PROD_LENGTH = ?, STOCK_LENGTH = ?, MEASURE_TYPE = ? WHERE ID = ?",
                model.ManGroupId, model.Count, stockCount, GetMeasureType(model), model.RelManGroupId);

            helper.Execute(HelperExecuteTypes.Auto);
        }

        private static int GetMeasureType(ProductModel model)
        {
            return model.Type == ProductTypes.Chemistry ? (int)model.ChemistryMeasureUnit : (int)model.MedicineMeasureUnit;
        }

        /// <summary>
        /// One LOG row per medicine line, with the line as the book shows it (ProductModel.BuildLog).
        /// </summary>
        protected void CreateProductLog(IEnumerable<ProductModel> productModels, InputModel inputModel,
            EnumOperationLogType operationLogType, EnumNatureLogType natureLogType)
        {
            foreach (var productModel in productModels.Where(x => x.Type == ProductTypes.Medicine))
            {
                var logExisting = productModel.Log;
                productModel.BuildLog(inputModel);

                _logService.WriteLog(natureLogType, operationLogType, DateTime.Now, null, productModel.ProductId,
                    productModel.ManGroupId, null, null, null, logExisting, productModel.Log);
            }
        }
    }
}
