/*
 * Deletes a loss operation and gives its quantities back to stock. Execute queues one transaction
 * step and then an after-step. The transaction step adds each lost quantity back through the
 * StockCountEngine and deletes the relation rows, then the LOST rows, then the OPERATION row. The
 * after-step writes the deletion log. When logging is on, ExtractProducts runs inside the
 * transaction step and fills the model fields that the after-step reads. No stock validation runs
 * before queuing.
 */
using System;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Operation;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Queues;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.App.Sections.Timeline.Operations;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Deletes
{
    public class LostDelete : OperationDeleteBase
    {
        /// <summary>
        /// Loads the loss model and its product models from an operation id. It is used only when
        /// logging is enabled.
        /// </summary>
        private readonly IInteractionModelExtractor<long> _lostLoader = new LostLoaderFromOperationId();

        /// <summary>
        /// These fields are filled by ExtractProducts inside the queued step and read by the
        /// after-step. They stay null when logging is off, and the after-step's null check relies
        /// on that.
        /// </summary>
        private LostModel _lostModel;
        private ProductModel[] _productModels;

        public LostDelete(TransactionQueue queue, StockCountEngine countEngine) : base(queue, countEngine)
        {
            
        }

        public override void Execute(TimelineOperationItem model)
        {
            if (model.Id == null) throw new InvalidOperationException("model.Id é nulo");

            // This throws here, before anything is queued, if the timeline item has no date.
            var opDate = model.Date.Value;

            Queue.Enqueue(trans =>
            {
                var dr = trans.ExecuteQuery(@"SELECT PROD_LENGTH, MANUFACTURE_GROUP_ID FROM REL_LOST_MANUFACTURE_GROUP WHERE OPERATION_ID = ?",
                    model.Id.Value);

                if (SingletonPattern<Psicotropicos.Lib.Configurations.MainConfig>.Instance.LogEnable)
                {
                    // This must run before the DELETE statements below, because the extractor
                    // reads the rows they remove.
                    ExtractProducts(model.Id.Value);
                }

                foreach (var x in dr)
                {
                    var manGid = x["MANUFACTURE_GROUP_ID"].To<long>();
                    var prodLength = x["PROD_LENGTH"].To<decimal>();
                    // The change is positive: deleting a loss returns its quantity to the
                    // manufacture group's count at opDate.
                    CountEngine.CreateHandler(trans, manGid, opDate).Change(prodLength);
                }

                // Get IDs to delete from LOST
                var lostIds = trans.ExecuteQuery(@"SELECT DISTINCT(LOST_ID) FROM REL_LOST_MANUFACTURE_GROUP WHERE OPERATION_ID = ?",
                    model.Id.Value);

                // The LOST ids were read just before this line because this delete removes the
                // only rows that link them to the operation.
                trans.ExecuteNonQuery("DELETE FROM REL_LOST_MANUFACTURE_GROUP WHERE OPERATION_ID = ?", model.Id.Value);
                foreach (var lostId in lostIds)
                {
                    var id = lostId["LOST_ID"];
                    trans.ExecuteNonQuery("DELETE FROM LOST WHERE ID = ?", id);
                }

                trans.ExecuteNonQuery(@"DELETE FROM OPERATION WHERE ID = ?", model.Id.Value); // COMUM
            });

            Queue.EnqueueAfter(() =>
            {
                if (SingletonPattern<Psicotropicos.Lib.Configurations.MainConfig>.Instance.LogEnable && _productModels != null)
                {
                    CreateDeleteProductLog(_productModels.ToArray(), _lostModel, EnumOperationLogType.Lost);
                }
            });
        }

        private void ExtractProducts(long operationId)
        {
            var items = _lostLoader.Extract(operationId).ToArray();
            if (items == null) throw new ArgumentNullException("items");

            // First throws if the extractor returns no LostModel.
            _lostModel = items.OfType<LostModel>().First();
            _productModels = items.OfType<ProductModel>().ToArray();
        }
    }
}
