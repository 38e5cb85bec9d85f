/*
 * Loads a stored operation into edit models by reading its type and handing the id to the matching
 * loader for purchase, sell, transfer, lost or adjust.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Operation
{
    using System;
    using System.Collections.Generic;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Sngpc.App.Sections.Timeline.Operations;
    
    public class TimelineLoaderFromOperationId : IInteractionModelExtractor<long>
    {
        #region IInteractionModelMaker Members

        /// <summary>
        /// One loader of each kind is created with the instance and reused for every call.
        /// </summary>
        private readonly IInteractionModelExtractor<long> _purchaseLoader =
            new PurchaseLoaderFromOperationId();

        private readonly IInteractionModelExtractor<long> _sellLoader =
            new SellLoaderFromOperationId();

        private readonly IInteractionModelExtractor<long> _transferLoader =
            new TransferLoaderFromOperationId();

        private readonly IInteractionModelExtractor<long> _lostLoader =
            new LostLoaderFromOperationId();

        private readonly IInteractionModelExtractor<long> _adjustLoader =
            new AdjustLoaderFromOperationId();

        public IEnumerable<object> Extract(long operationId)
        {
            var operation = new Operation(operationId);
            // Op is cast through int so that its numeric value maps onto TimelineOperations.
            var op = (TimelineOperations)(int)operation.Op;

            // Each case returns the chosen loader's result directly, and the operation record
            // loaded here is used only for its type.
            switch (op)
            {
                case TimelineOperations.Purchase:
                    return _purchaseLoader.Extract(operationId);
                case TimelineOperations.Sell:
                    return _sellLoader.Extract(operationId);
                case TimelineOperations.Transfer:
                    return _transferLoader.Extract(operationId);
                case TimelineOperations.Lost:
                    return _lostLoader.Extract(operationId);
                case TimelineOperations.Adjust:
                    return _adjustLoader.Extract(operationId);
            }

            // Reached by any type outside the five cases above.
            throw new ArgumentOutOfRangeException();
        }

        #endregion
    }
}
