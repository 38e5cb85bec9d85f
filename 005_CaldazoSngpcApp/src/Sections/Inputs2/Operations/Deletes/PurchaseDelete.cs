/*
 * Deletes a purchase operation after checking that removing its quantities would not leave a lot
 * negative. Execute first reads the purchase's relation rows and calls
 * DataMovimentationUtils.VerifyStockChange for each row. If any check fails, it throws
 * OperationValidationException before anything is queued. Otherwise it queues a transaction step
 * that subtracts the purchased quantities from the stock count and deletes the relation, PURCHASE
 * and OPERATION rows. When logging is on, that step stores the models for the after-step that
 * writes the deletion log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Operation;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Exceptions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Queues;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.App.Sections.Timeline.Operations;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Deletes
{
    public class PurchaseDelete : OperationDeleteBase
    {
        private readonly IInteractionModelExtractor<long> _purchaseLoader = new PurchaseLoaderFromOperationId();

        private PurchaseModel _purchaseModel;
        private ProductModel[] _productModels;

        public PurchaseDelete(TransactionQueue queue, StockCountEngine countEngine) : base(queue, countEngine)
        {
            
        }

        public override void Execute(TimelineOperationItem model)
        {
            if (model.Id == null) throw new InvalidOperationException("model.Id é nulo");

            var opDate = model.Date.Value;

            // Validation runs directly through DataObjectUtils rather than inside the queued
            // transaction, so a rejected delete leaves the queue untouched.
            DataObjectUtils.ExpandoQuery(@"SELECT PROD_LENGTH, MANUFACTURE_GROUP_ID FROM REL_PURCHASE_MANUFACTURE_GROUP WHERE OPERATION_ID = ?", model.Id.Value)
                .ForEach(x =>
                {
                    // These casts unbox dynamic column values, so the columns must come back as
                    // exactly decimal and long.
                    var prodLength = (decimal)x.prod_length;
                    var manGid = (long)x.manufacture_group_id;

                    var nextBlockDate = opDate;
                    // The check window ends the day before the next inventory. For example, an
                    // operation on day D with the next inventory on day D+10 gives D+9. With no
                    // later inventory, the window ends at MaxValue minus one day.
                    var nextUnblockDate = GetNextBlockDate(nextBlockDate).AddDays(-1);

                    // nextBlockDate is passed by ref, so VerifyStockChange may change it. It is
                    // reset to opDate for every row.
                    if (!DataMovimentationUtils.VerifyStockChange(manGid, ref nextBlockDate, 0, manGid, opDate, prodLength, nextUnblockDate, null))
                    {
                        throw new OperationValidationException("Não é possível remover as entradas, porque esta operação irá causar lotes negativos");
                    }
                });

            Queue.Enqueue(trans =>
            {
                var dr = trans.ExecuteQuery(@"SELECT PROD_LENGTH, MANUFACTURE_GROUP_ID FROM REL_PURCHASE_MANUFACTURE_GROUP WHERE OPERATION_ID = ?",
                    model.Id.Value);

                if (SingletonPattern<Psicotropicos.Lib.Configurations.MainConfig>.Instance.LogEnable)
                {
                    // This runs before the deletes because the extractor reads the rows they
                    // remove.
                    ExtractProducts(model.Id.Value);
                }

                foreach (var x in dr)
                {
                    var manGid = x["MANUFACTURE_GROUP_ID"].To<long>();
                    var prodLength = x["PROD_LENGTH"].To<decimal>();
                    // The change is negative: the purchased quantity is taken back out of the
                    // manufacture group's count at opDate.
                    CountEngine.CreateHandler(trans, manGid, opDate).Change(-prodLength);
                }

                // Get IDs to delete from PURCHASE
                var purchaseIds = trans.ExecuteQuery(@"SELECT DISTINCT(PURCHASE_ID) FROM REL_PURCHASE_MANUFACTURE_GROUP WHERE OPERATION_ID = ?",
                    model.Id.Value);

                // The PURCHASE ids were read just before this line because this delete removes the
                // rows that link them to the operation.
                trans.ExecuteNonQuery("DELETE FROM REL_PURCHASE_MANUFACTURE_GROUP WHERE OPERATION_ID = ?", model.Id.Value);
                foreach (var purId in purchaseIds)
                {
                    var id = purId["PURCHASE_ID"];
                    trans.ExecuteNonQuery("DELETE FROM PURCHASE WHERE ID = ?", id);
                }

                trans.ExecuteNonQuery(@"DELETE FROM OPERATION WHERE ID = ?", model.Id.Value); // COMUM
            });

            Queue.EnqueueAfter(() =>
            {
                // _productModels is null unless ExtractProducts ran in the queued step.
                if (SingletonPattern<Psicotropicos.Lib.Configurations.MainConfig>.Instance.LogEnable && _productModels != null)
                {
                    CreateDeleteProductLog(_productModels.ToArray(), _purchaseModel, EnumOperationLogType.Purchase);
                }
            });
        }

        private void ExtractProducts(long operationId)
        {
            var items = _purchaseLoader.Extract(operationId).ToArray();
            if (items == null) throw new ArgumentNullException("items");

            // First throws if the extractor returns no PurchaseModel.
            _purchaseModel = items.OfType<PurchaseModel>().First();
            _productModels = items.OfType<ProductModel>().ToArray();
        }
    }
}
