/*
 * Deletes a transfer operation by queueing work on the transaction queue. Inside the queued
 * transaction it reads each linked manufacture-group row and adds its PROD_LENGTH to the count
 * engine handler for that group at the operation date. It then deletes the link rows, the transfer
 * rows and the operation row. When logging is enabled, the transfer and product models are loaded
 * before the deletes, and an EnqueueAfter callback writes a delete log from them.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Deletes
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using FirebirdSql.Data.FirebirdClient;

	using Caldazo.Psicotropicos.Lib.Configurations;
	using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
	using Caldazo.Psicotropicos.Lib.Extensions;
	using Caldazo.Psicotropicos.Lib.Patterns.Singleton;
	using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors;
	using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Extractors.Operation;
	using Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine;
	using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
	using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
	using Caldazo.Sngpc.App.Sections.Timeline.Operations;
	
	public class TransferDelete : OperationDeleteBase
	{
		/// <summary>
		/// Set by ExtractProducts inside the queued action and read by the after-callback; they
		/// stay null when logging is off, so no log is written.
		/// </summary>
		TransferModel _transferModel;
		
		ProductModel[] _productModels;

		private readonly IInteractionModelExtractor<long> _transferLoader =
			new TransferLoaderFromOperationId();

		public TransferDelete(TransactionQueue queue, StockCountEngine countEngine)
			: base(queue, countEngine)
		{
		}

		public override void Execute(TimelineOperationItem model)
		{
			// A missing id throws before anything is queued; a null Date throws on .Value for the
			// same reason.
			if (model.Id == null)
			{
				throw new InvalidOperationException("model.Id é nulo");
			}

			DateTime opDate = model.Date.Value;
	
			Queue.Enqueue(trans =>
				{
					var query = trans.ExecuteQuery(
						"SELECT PROD_LENGTH, MANUFACTURE_GROUP_ID "
						+ "FROM REL_TRANSFER_MANUFACTURE_GROUP WHERE OPERATION_ID = ?",
						model.Id.Value);

					// Runs before the deletes in the same queued action, so the models are loaded
					// while the rows still exist.
					if (SingletonPattern<MainConfig>.Instance.LogEnable)
					{
						//Consulta os produtos para utilizar no log, pegando todos os produtos 
						ExtractProducts(model.Id.Value);
					}
					
					foreach (var item in query)
					{
						var manGroupId = item["MANUFACTURE_GROUP_ID"].To<long>();
						var length = item["PROD_LENGTH"].To<decimal>();
						
						CountEngine.CreateHandler(trans, manGroupId, opDate).Change(length);
					}

					// Transfer ids are read before the link rows are deleted, because afterwards
					// this query would return nothing.
					var transferIds =
						trans.ExecuteQuery(
							"SELECT DISTINCT(TRANSFER_ID) FROM REL_TRANSFER_MANUFACTURE_GROUP WHERE OPERATION_ID = ?",
							model.Id.Value);

					trans.ExecuteNonQuery(
						"DELETE FROM REL_TRANSFER_MANUFACTURE_GROUP WHERE OPERATION_ID = ?",
						model.Id.Value);
					
					foreach (var item in transferIds)
					{
						var id = item["TRANSFER_ID"];

						trans.ExecuteNonQuery("DELETE FROM TRANSFER WHERE ID = ?", id);
					}

					// The operation row is removed last, after its dependent rows.
					trans.ExecuteNonQuery("DELETE FROM OPERATION WHERE ID = ?", model.Id.Value);
				});

			this.Queue.EnqueueAfter(
				() =>
					{
						if (SingletonPattern<MainConfig>.Instance.LogEnable)
						{
							if (_productModels != null)
							{
								CreateDeleteProductLog(_productModels.ToArray(), _transferModel, EnumOperationLogType.Transfer);
							}
						}
					});
		}

		private void ExtractProducts(long operationId)
		{
			var items = this._transferLoader.Extract(operationId).ToArray();
			
			if (items == null)
			{
				throw new ArgumentNullException("items");
			}
			
			// First throws if the loader returns no TransferModel.
			this._transferModel = items.OfType<TransferModel>().First();
			this._productModels = items.OfType<ProductModel>().ToArray();
		}
	}
}
