using System;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Timeline.Operations;

namespace Caldazo.Sngpc.App.Sections.Timeline.Section.Models
{
    /// <summary>
    /// A operação escolhida para lançar (nenhuma: cancelado) e o modelo com que o seu lançamento
    /// começa, datado de hoje.
    /// </summary>
    public class InsertOperationResults : IInsertOperationResults
    {
        private readonly TimelineOperations? _operation;
        private object _commitModel;

        public InsertOperationResults(TimelineOperations? operation)
        {
            _operation = operation;
        }

        public bool IsCanceled
        {
            get { return _operation == null; }
        }

        public TimelineOperations Operation
        {
            get { return _operation.Value; }
        }

        public TCommitModel GetCommitModel<TCommitModel>() where TCommitModel : class
        {
            if (_commitModel == null)
            {
                switch (Operation)
                {
                    case TimelineOperations.Purchase:
                        _commitModel = new PurchaseModel { OperationDate = DateTime.Today };
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return (TCommitModel) _commitModel;
        }
    }
}
