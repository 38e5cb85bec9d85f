/*
 * Carries the outcome of choosing an operation to launch: either canceled, or an operation plus
 * the model its entry screen opens with. That model is built on the first GetCommitModel call and
 * dated today. Later calls return the same instance, so edits made to it are kept.
 */
using System;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Timeline.Operations;
using Caldazo.Sngpc.App.Singleton;

namespace Caldazo.Sngpc.App.Sections.Timeline.Section.Models
{
    /// <summary>
    /// A operação escolhida para lançar (nenhuma: cancelado) e o modelo com que o seu lançamento
    /// começa, datado de hoje.
    /// </summary>
    public class InsertOperationResults : IInsertOperationResults
    {
        /// <summary>
        /// Null means the choice was canceled.
        /// </summary>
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
            // Reading this on a canceled result throws InvalidOperationException, so check
            // IsCanceled first.
            get { return _operation.Value; }
        }

        /// <summary>
        /// This is a direct cast, so TCommitModel must fit the type built for the operation or
        /// InvalidCastException is thrown. Asking for object always works.
        /// </summary>
        public TCommitModel GetCommitModel<TCommitModel>() where TCommitModel : class
        {
            if (_commitModel == null)
            {
                switch (Operation)
                {
                    case TimelineOperations.Purchase:
                        _commitModel = new PurchaseModel { OperationDate = DateTime.Today };
                        break;
                    case TimelineOperations.Sell:
                        _commitModel = new SellModel { SellDate = DateTime.Today };
                        break;
                    case TimelineOperations.Transfer:
                        // A new transfer leaves this drugstore.
                        var transferModel = new TransferModel { OperationDate = DateTime.Today };
                        transferModel.TicketSale.Date = DateTime.Today;
                        // A new transfer's origin company is filled from the CurrentDrugstore
                        // singleton at the moment the model is built.
                        transferModel.OriginEnterprise.Id = CurrentDrugstore.Instance.CompanyID;
                        transferModel.OriginEnterprise.Name = CurrentDrugstore.Instance.CompanyName;
                        transferModel.OriginEnterprise.Cnpj = CurrentDrugstore.Instance.CompanyCNPJ;
                        _commitModel = transferModel;
                        break;
                    case TimelineOperations.Lost:
                        _commitModel = new LostModel { LostDate = DateTime.Today };
                        break;
                    default:
                        // Reached for any operation without an entry screen, such as Inventory or
                        // Adjust.
                        throw new ArgumentOutOfRangeException();
                }
            }
            return (TCommitModel) _commitModel;
        }
    }
}
