/*
 * Commits a stock transfer to another company. Execute validates the input models and queues one
 * action on the shared transaction that writes stock changes, the ticket sale, transfer and
 * operation rows, drops relations for products removed in the front end and rewrites the
 * manufacture-group relations. A second action is queued to run afterwards and write product logs.
 * Each private commit method builds an OperationHelper with insert and update SQL and lets a model
 * role choose which one runs. The variable unifiedProducts is filled by the transaction action and
 * read by the log action, so their order matters.
 */
using FirebirdSql.Data.FirebirdClient;
using Caldazo.Sngpc.App.Sections.Inputs2.Extensions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Exceptions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Base;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Utils;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.App.Singleton;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits
{
	/// <summary>
	/// Confirmação da transferência 
	/// </summary>
	public partial class TransferCommit : OperationCommitBase
	{
		/// <summary>
		/// Constrói objeto
		/// </summary>
		/// <param name="queue">fila de operações</param>
		/// <param name="countEngine">engine para realizar operações de contagem</param>
		public TransferCommit(TransactionQueue queue, StockCountEngine countEngine)
			: base(queue, countEngine)
		{
		}

		/// <summary>
		/// Execute only reads the models and queues work, so failures raised inside the queued
		/// actions appear when the queue runs, not during this call.
		/// </summary>
		public override void Execute(IEnumerable<InteractionItem> items)
		{
			if (items == null) throw new ArgumentNullException("items");

			var transferModel = items.FindModel<TransferModel>();
			var productModels = items.FindModels<ProductModel>();
			var deletedProductModels = items.FindDeletedModels<ProductModel>();

			// Runs immediately when Execute is called, not inside the queued transaction. Without
			// a transfer model it is skipped, so the check inside the transaction reports it.
			if (transferModel != null)
				ValidatePreviousMovimentations(transferModel.OperationDate.Value);

			IEnumerable<ProductModel> unifiedProducts = null;
			//Comandos enfileirados são executadas no contexto da mesma transação do fbTransaction
			Queue.Enqueue((trans) =>
			{
				// Unify runs inside the transaction, and its result is kept in the captured
				// variable so the later log action can read it.
				unifiedProducts = Unify(productModels);

				// A ticket sale number of 0 is treated as not filled in.
				if (transferModel == null || transferModel.TicketSale.Number == 0)
				{
					throw new OperationValidationException("Informações da Nota Fiscal não foram preenchidas.");
				}

				if (transferModel.OriginEnterprise == null || !transferModel.OriginEnterprise.Id.HasValue)
				{
					throw new OperationValidationException("Informações da Empresa de Origem não foram preenchidas.");
				}

				if (transferModel.DestinyEnterprise == null || !transferModel.DestinyEnterprise.Id.HasValue)
				{
					throw new OperationValidationException("Informações da Empresa de Destino não foram preenchidas.");
				}

				if (!productModels.Any())
				{
					throw new OperationValidationException("É necessário cadastrar pelo menos um medicamento.");
				}

				// Approval is checked on the raw product list, while the negative-stock check and
				// the stock writes use the unified list. Every check runs before the first write
				// in this action.
				ValidateApprovedProducts(productModels, trans);

				ValidateNegativeProductsForChange(unifiedProducts, transferModel.OldOperationDate, transferModel.OperationDate.Value, true, trans);

				//Persistindo as alterações no saldo
				foreach (ProductModel product in unifiedProducts)
				{
					// Each unified product is written with both the old and the new operation
					// date, so a changed date can be applied.
					CommitStockChanges(trans, product, transferModel.OldOperationDate, transferModel.OperationDate, isTransferCommit: true);
				}

				//Comita operações de banco de dados 
				CommitTicketSale(trans, transferModel);
				// The transfer and operation inserts pass model.TicketSale.Id as a parameter, so
				// the ticket sale is committed before them.
				CommitTransfer(trans, transferModel);
				CommitOperation(trans, transferModel);

				//Deletando relacionamento que foram apagados no front
				foreach (ProductModel deletedProduct in deletedProductModels)
				{
					// Relations removed in the front end are deleted before the remaining
					// relations are written again.
					DeleteRelTransferManGroup(trans, transferModel, deletedProduct);
				}

				//Persistindo relacionamentos com grupo de fabricação			
				foreach (ProductModel product in unifiedProducts)
				{
					// The relation loop needs a manufacture group for every unified product and
					// stops the whole action if one has none.
					if (!product.ManGroupId.HasValue) throw new InvalidProgramException("ManGroupId a esta altura deve obter valor");

					//Operação que efetiva novamente o saldo (Necessária pois o relacionamento atualiza o saldo)
					StockCountHandler stockCreator = CountEngine.CreateHandler(trans, product.ManGroupId.Value, transferModel.OperationDate.Value);
					// Example: with an OldCount of 5 and a Count of 3, the handler gets +5 and
					// then -3, so the net change on the operation date is -2.
					if (product.OldCount.HasValue)
					{
						stockCreator.Change(product.OldCount.Value);
					}
					stockCreator.Change(-product.Count);
					CommitRelTransferManGroup(trans, transferModel, product, 0);
				}
			});

			//Gravando logs
			Queue.EnqueueAfter(() =>
			{
				//Se tiver log
				if (SingletonPattern<MainConfig>.Instance.LogEnable)
				{
					// Any role other than Insert is logged as an Update.
					EnumNatureLogType nature = transferModel.Role == ModelRoles.Insert
						? EnumNatureLogType.Insert
						: EnumNatureLogType.Update;

					// unifiedProducts is only set when the queued transaction action has run, so
					// null here means that action never ran.
					if (unifiedProducts == null) throw new InvalidOperationException("unifiedProducts não pode ser nulo");

					CreateProductLog(unifiedProducts, transferModel, EnumOperationLogType.Transfer, nature);
					// Every deleted model is logged as a Delete, including those that had no
					// stored relation.
					CreateProductLog(deletedProductModels, transferModel, EnumOperationLogType.Transfer, EnumNatureLogType.Delete);
				}
			});
		}

		private void DeleteRelTransferManGroup(FbTransaction trans, TransferModel transferModel, ProductModel model)
		{
			// A product without a relation id has no row to delete and no saved quantity to
			// restore.
			if (!model.RelManGroupId.HasValue) return;
			if (!model.ManGroupId.HasValue) throw new InvalidOperationException("ManGroupId não pode ser nulo");

			// The quantity goes back to stock before the row is deleted. OldCount is used when
			// present, otherwise Count, so an OldCount of 4 with a Count of 6 adds 4.
			CountEngine.CreateHandler(trans, model.ManGroupId.Value, transferModel.OperationDate.Value).Change(model.OldCount ?? model.Count);

			//Deletando relacionamento
			trans.ExecuteNonQuery("DELETE FROM REL_TRANSFER_MANUFACTURE_GROUP WHERE ID = ?",
				model.RelManGroupId);
		}

		private void CommitTicketSale(FbTransaction trans, TransferModel model)
		{
			var helper = new OperationHelper<TicketSaleModel, long>(model.TicketSale, n => n.Id, trans);

			// The origin is always the current drugstore's company, and the model's
			// OriginEnterprise is only checked for presence, never written. The update leaves
			// OPERATION_TYPE unchanged.
			helper
				.SetInsertSql("INSERT INTO TICKET_SALE (NUMBER, OPERATION_TYPE, TICKET_DATE, ORIGIN_COMPANY_ID, DESTINY_COMPANY_ID, SERIAL_NUMBER) VALUES (?, ?, ?, ?, ?, ?) RETURNING ID",
					model.TicketSale.Number, TicketSaleOp.Transfer.To<int>(), model.TicketSale.Date, CurrentDrugstore.Instance.CompanyID, model.DestinyEnterprise.Id, model.TicketSale.Serial)

				.SetUpdateSql("UPDATE TICKET_SALE SET NUMBER = ?, TICKET_DATE = ?, ORIGIN_COMPANY_ID = ?, DESTINY_COMPANY_ID = ?, SERIAL_NUMBER = ?  WHERE ID = ?",
					model.TicketSale.Number, model.TicketSale.Date, CurrentDrugstore.Instance.CompanyID, model.DestinyEnterprise.Id, model.TicketSale.Serial, model.TicketSale.Id);

			// The ticket sale follows its own role, which can differ from the transfer model's
			// role.
			helper.Execute(model.TicketSale.Role);
		}

		private void CommitTransfer(FbTransaction trans, TransferModel model)
		{
			var helper = new OperationHelper<TransferModel, long>(model, x => x.TransferId, trans);

			// The insert stores TOP_MESSAGE_ID as 0. The update changes only the date and keeps
			// the existing ticket sale link.
			helper
				.SetInsertSql("INSERT INTO TRANSFER (TOP_MESSAGE_ID, TICKET_SALE_ID, TRANSFER_DATE) VALUES (?, ?, ?) RETURNING ID",
					0, model.TicketSale.Id, model.OperationDate)
				.SetUpdateSql("UPDATE TRANSFER SET TRANSFER_DATE = ? WHERE ID = ?",
					model.OperationDate, model.TransferId);

			helper.Execute(model.Role);
		}

		private void CommitOperation(FbTransaction trans, TransferModel model)
		{
			var helper = new OperationHelper<TransferModel, long>(model, x => x.OperationId, trans);

			// The insert uses a fixed OP value of 2. The update rewrites the ticket sale id and
			// the date but never OP.
			helper
				.SetInsertSql("INSERT INTO OPERATION (OP, TICKET_SALE_ID, OPERATION_DATE) VALUES (?, ?, ?) RETURNING ID",
					2, model.TicketSale.Id, model.OperationDate)
				.SetUpdateSql("UPDATE OPERATION SET TICKET_SALE_ID = ?, OPERATION_DATE = ? WHERE ID = ?",
					model.TicketSale.Id, model.OperationDate, model.OperationId);

			helper.Execute(model.Role);
		}
	}
}
