/*
 * Base class for deleting timeline operations. It holds the TransactionQueue (through
 * QueuedOperationBase) and the StockCountEngine that subclasses use in their queued steps. Its
 * constructor has an ILogService injected into it. It also offers two helpers: one finds the next
 * inventory date, and the other writes one log entry per medicine product of a deleted operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Utils;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using IoC;
using IoC.Attributes;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Queues;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.App.Sections.Timeline.Operations;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Deletes
{
    public abstract class OperationDeleteBase : QueuedOperationBase, IOperation<TimelineOperationItem>
    {
        private readonly StockCountEngine _countEngine;

        /// <summary>
        /// This is set by the IoC.I.Solve call in the constructor. CreateDeleteProductLog is the
        /// only method here that uses it.
        /// </summary>
        [InjectAttribute]
        private ILogService _logService;

        public abstract void Execute(TimelineOperationItem model);

        protected OperationDeleteBase(TransactionQueue queue, StockCountEngine countEngine) : base(queue)
        {
            // base(queue) has already run when this check happens.
            if (countEngine == null) throw new ArgumentNullException("countEngine");

            _countEngine = countEngine;

            // This fills the fields marked InjectAttribute, here _logService.
            IoC.I.Solve(this, true, false); // Inject dependencies
        }


        public StockCountEngine CountEngine
        {
            get { return _countEngine; }
        }

        /// <summary>
        /// The date of the first inventory after the given date (the stock is counted again there);
        /// DateTime.MaxValue when there is none.
        /// </summary>
        protected DateTime GetNextBlockDate(DateTime date)
        {
            object nextDate;
            // The scalar query runs under the shared DatabaseLock.SYNC_ROOT, so it does not
            // interleave with other code that holds that lock.
            lock (DatabaseLock.SYNC_ROOT)
            {
                nextDate = DataObjectRow.ExecuteScalar("SELECT MIN(INVENTORY_DATE) FROM INVENTORY WHERE INVENTORY_DATE > ?", date);
            }
            // MIN over no rows yields NULL, which is read as DBNull, hence the MaxValue fallback.
            return nextDate == DBNull.Value ? DateTime.MaxValue : nextDate.To<DateTime>();
        }

        protected void CreateDeleteProductLog(IEnumerable<ProductModel> productModels, InputModel inputModel, EnumOperationLogType operationLogType)
        {
            // Products of any other type are skipped and get no log entry.
            foreach (var productModel in productModels.Where(x=>x.Type == ProductTypes.Medicine))
            {
                long? prodGid = null;
                long? cliGid = null;
                long? patGid = null;
                long? preGid = null;

                // Obtém o id do produto a partir do código DCB
                var product = Product.SelectByCodeDCB(productModel.ChemistryDcb);
                // prodGid stays null when no product has that DCB code.
                if (product != null) prodGid = product.Id;

                // The log is read before and after BuildLog(inputModel), so the entry records both
                // the stored log and the one rebuilt from the operation's model.
                var logExisting = productModel.Log;
                productModel.BuildLog(inputModel);
                var log = productModel.Log;

                // Only sales supply patient, customer and prescription ids. For any other model
                // these three stay null.
                if (inputModel is SellModel)
                {
                    var x = (SellModel)inputModel;
                    patGid = x.Patient.Id;
                    cliGid = x.Customer.Id;
                    preGid = x.Prescription.Id;
                }

                _logService.WriteLog(EnumNatureLogType.Other, operationLogType,
                    DateTime.Now, prodGid, productModel.ProductId,
                    productModel.ManGroupId, patGid, cliGid, preGid,
                    logExisting, log);
            }
        }
    }
}
