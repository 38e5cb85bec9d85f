/*
 * Deletes a sale operation and returns the sold quantities to stock. Execute queues a transaction
 * step that reads each sold manufacture group with its product type and adds the quantity back
 * through the StockCountEngine. The same step then deletes the relation, SELL and OPERATION rows.
 * An after-step writes the deletion log, which for a sale includes its patient, customer and
 * prescription ids, when logging is on. No stock validation runs before queuing.
 */
using System;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Operation;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Exceptions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Queues;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.App.Sections.Timeline.Operations;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Deletes
{
    public class SellDelete : OperationDeleteBase
    {
        private readonly IInteractionModelExtractor<long> _sellLoader = new SellLoaderFromOperationId();

        private SellModel _sellModel;
        private ProductModel[] _productModels;

        public SellDelete(TransactionQueue queue, StockCountEngine countEngine) : base(queue, countEngine)
        {
            
        }

        public override void Execute(TimelineOperationItem model)
        {
            if (model.Id == null) throw new InvalidOperationException("model.Id é nulo");

            // This throws before queuing if the item has no date.
            var opDate = model.Date.Value;

            Queue.Enqueue(trans =>
            {
                // The joins supply PRODUCT_TYPE, which decides how the quantity is computed.
                // Because they are inner joins, only relation rows whose group and product exist
                // are counted, while the DELETE below removes every relation row of the operation.
                var dr = trans.ExecuteQuery(@"SELECT REL_SELL.ID AS REL_SELL_ID, REL_SELL.PROD_LENGTH, REL_SELL.SUB_LENGTH, REL_SELL.MANUFACTURE_GROUP_ID, PRODUCT.PRODUCT_TYPE FROM (SELECT * FROM REL_SELL_MANUFACTURE_GROUP WHERE OPERATION_ID = ?) REL_SELL INNER JOIN MANUFACTURE_GROUP MAN_GROUP ON MAN_GROUP.ID = REL_SELL.MANUFACTURE_GROUP_ID INNER JOIN PRODUCT ON PRODUCT.ID = MAN_GROUP.PRODUCT_ID",
                    model.Id.Value);

                if (SingletonPattern<Psicotropicos.Lib.Configurations.MainConfig>.Instance.LogEnable)
                {
                    // This fills _sellModel and _productModels before the rows are deleted. Both
                    // stay null when logging is off.
                    ExtractProducts(model.Id.Value);
                }

                foreach (var x in dr)
                {
                    var manGid = x["MANUFACTURE_GROUP_ID"].To<long>();
                    var type = (ProductTypes)x["PRODUCT_TYPE"].To<long>();
                    var prodLength = x["PROD_LENGTH"].To<decimal>();
                    var subLength = x["SUB_LENGTH"].To<decimal>();

                    var length = prodLength;
                    
                    if (type == ProductTypes.Chemistry)
                    {
                        // For Chemistry products the returned quantity is the product of the two
                        // lengths. For example, PROD_LENGTH 2 and SUB_LENGTH 15 give 30. Other
                        // types use PROD_LENGTH alone.
                        length = (prodLength*subLength);
                    }

                    // The change is positive: the sold quantity goes back into the group's count
                    // at opDate.
                    CountEngine.CreateHandler(trans, manGid, opDate).Change(length);
                }

                // Get IDs to delete from SELL
                var saleIds = trans.ExecuteQuery(@"SELECT DISTINCT(SELL_ID) FROM REL_SELL_MANUFACTURE_GROUP WHERE OPERATION_ID = ?",
                    model.Id.Value);

                // The SELL ids were read first because this delete removes their links to the
                // operation.
                trans.ExecuteNonQuery("DELETE FROM REL_SELL_MANUFACTURE_GROUP WHERE OPERATION_ID = ?", model.Id.Value);
                foreach (var purId in saleIds)
                {
                    var id = purId["SELL_ID"];
                    trans.ExecuteNonQuery("DELETE FROM SELL WHERE ID = ?", id);
                }

                trans.ExecuteNonQuery(@"DELETE FROM OPERATION WHERE ID = ?", model.Id.Value); // COMUM
            });

            Queue.EnqueueAfter(() =>
            {
                // The null check skips the log whenever ExtractProducts did not run.
                if (SingletonPattern<Psicotropicos.Lib.Configurations.MainConfig>.Instance.LogEnable && _productModels != null)
                {
                    CreateDeleteProductLog(_productModels.ToArray(), _sellModel, EnumOperationLogType.Sell);
                }
            });
        }

        private void ExtractProducts(long operationId)
        {
            var items = _sellLoader.Extract(operationId).ToArray();
            if (items == null) throw new ArgumentNullException("items");

            // First throws if the extractor returns no SellModel.
            _sellModel = items.OfType<SellModel>().First();
            _productModels = items.OfType<ProductModel>().ToArray();
        }
    }
}
