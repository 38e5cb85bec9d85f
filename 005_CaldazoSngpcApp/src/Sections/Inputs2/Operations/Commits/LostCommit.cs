/*
 * Records a stock loss for a set of manufacture groups and takes the lost quantities out of stock
 * counts. Execute reads the loss header, the current product lines and the removed lines from the
 * interaction items, and checks earlier movements at once. It then queues the database work:
 * validation, stock-change commits, the LOST and OPERATION rows, undoing of removed lines, and for
 * each kept line a count change and a relation row. A second queued action writes product logs
 * from the unified product list that the first action fills, so it depends on the queue running
 * the transaction work first.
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
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits
{
    public class LostCommit : OperationCommitBase
    {
        public LostCommit(TransactionQueue queue, StockCountEngine countEngine) : base(queue, countEngine)
        {
        }

        public override void Execute(IEnumerable<InteractionItem> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            var lostModel = items.FindModel<LostModel>();
            var productModels = items.FindModels<ProductModel>();
            var deletedProductModels = items.FindDeletedModels<ProductModel>();

            if (lostModel != null)
            {
                // Only this check runs during Execute itself; all other validation is deferred to
                // the queued action, so a missing loss header is reported there rather than here.
                ValidatePreviousMovimentations(lostModel.LostDate.Value);
            }

            // Assigned inside the queued transaction action and read by the after action; it stays
            // null if the transaction action never reaches Unify.
            IEnumerable<ProductModel> unifiedProducts = null;

            Queue.Enqueue(trans =>
            {
                // Merging comes first, so the negative-stock check, the stock commits and the
                // count loop below all work on the merged lines, while the approval check still
                // gets the raw ones.
                unifiedProducts = Unify(productModels);

                if (lostModel == null || lostModel.Motive == null)
                {
                    throw new OperationValidationException("Informações do motivo da perda não foram preenchidos.");
                }

                if (!productModels.Any())
                {
                    throw new OperationValidationException("É necessário cadastrar pelo menos um medicamento.");
                }

                ValidateApprovedProducts(productModels, trans);
                // Passed true here and to reflectionRole below, where the purchase path passes
                // false; the check is given both the old and the new loss date.
                ValidateNegativeProductsForChange(unifiedProducts, lostModel.OldLostDate, lostModel.LostDate.Value, true, trans);

                foreach (var model in unifiedProducts)
                {
                    CommitStockChanges(
                        trans, model,
                        lostModel.OldLostDate,
                        lostModel.LostDate,
                        reflectionRole: true);
                }

                // The loss row is written before the operation row, and both helpers are driven by
                // the same loss Role.
                CommitLost(trans, lostModel);
                CommitOperation(trans, lostModel);

                // Removed lines are undone before the kept lines are counted, each one giving its
                // units back to stock.
                foreach (var model in deletedProductModels)
                {
                    DeleteRelLostManGroup(trans, lostModel, model);
                }

                foreach (var model in unifiedProducts)
                {
                    if (model.ManGroupId == null)
                    {
                        throw new InvalidProgramException("ManGroupId a esta altura deve obter valor");
                    }

                    if (lostModel.LostDate == null)
                    {
                        throw new InvalidProgramException("ManGroupId a esta altura deve obter valor");
                    }

                    var handler = CountEngine.CreateHandler(trans, model.ManGroupId.Value, lostModel.LostDate.Value);

                    // A loss lowers stock, so an edited line first gives back its previous
                    // quantity and then takes the new one: old 5, new 3 gives +5 then -3, a net
                    // rise of 2, while a new line with no OldCount only takes -Count.
                    if (model.OldCount != null)
                    {
                        handler.Change(model.OldCount.Value);
                    }

                    handler.Change(-model.Count);

                    // Written for every kept line, new or edited, after its count change; the last
                    // argument is passed as 0.
                    CommitRelLostManGroup(trans, lostModel, model, 0);
                }
            });

            Queue.EnqueueAfter(() =>
            {
                if (SingletonPattern<MainConfig>.Instance.LogEnable)
                {
                    var natureType = lostModel.Role == ModelRoles.Insert ?
                            EnumNatureLogType.Insert :
                            EnumNatureLogType.Update;

                    if (unifiedProducts == null)
                    {
                        throw new InvalidOperationException("unifiedProducts não pode ser nulo");
                    }

                    CreateProductLog(
                        unifiedProducts, lostModel,
                        EnumOperationLogType.Lost, natureType);

                    CreateProductLog(
                        deletedProductModels, lostModel,
                        EnumOperationLogType.Lost,
                        EnumNatureLogType.Delete);
                }
            });
        }

        /// <summary>
        /// Lines with no relation id were never saved, so there is nothing to undo. Otherwise the
        /// saved quantity, OldCount when present or else Count, goes back to stock on the current
        /// loss date before the relation row is deleted, e.g. OldCount 4 gives Change(+4).
        /// </summary>
        private void DeleteRelLostManGroup(FbTransaction trans, LostModel lostMotiveModel, ProductModel model)
        {
            if (model.RelManGroupId == null)
            {
                return;
            }

            if (model.ManGroupId == null)
            {
                throw new InvalidOperationException("ManGroupId não pode ser nulo");
            }

            CountEngine.CreateHandler(trans, model.ManGroupId.Value, lostMotiveModel.LostDate.Value)
                .Change(model.OldCount ?? model.Count);

            trans.ExecuteNonQuery(@"DELETE FROM REL_LOST_MANUFACTURE_GROUP WHERE ID = ?", model.RelManGroupId);
        }

        /// <summary>
        /// Both statements are built and the loss Role is passed to Execute; the selector names
        /// LostId as the row's id, which the update's WHERE also uses.
        /// </summary>
        private void CommitLost(FbTransaction trans, LostModel lostModel)
        {
            var helper = new OperationHelper<LostModel, long>(
                lostModel, x => x.LostId, trans);

            helper.SetInsertSql(
                "INSERT INTO LOST (TOP_MESSAGE_ID, LOST_DATE) VALUES (?, ?) RETURNING ID",
                0,
                lostModel.LostDate);

            helper.SetUpdateSql(
                "UPDATE LOST SET LOST_DATE = ? WHERE ID = ?",
                lostModel.LostDate, lostModel.LostId);

            helper.Execute(lostModel.Role);
        }

        private void CommitOperation(FbTransaction trans, LostModel lostModel)
        {
            var helper = new OperationHelper<LostModel, long>(
                lostModel, x => x.OperationId, trans);

            helper.SetInsertSql("INSERT INTO OPERATION (OP, OPERATION_DATE) VALUES (?, ?) RETURNING ID",
                3, lostModel.LostDate);

            helper.SetUpdateSql("UPDATE OPERATION SET OPERATION_DATE = ? WHERE ID = ?",
                lostModel.LostDate, lostModel.OperationId);

            helper.Execute(lostModel.Role);
        }
    }
}
