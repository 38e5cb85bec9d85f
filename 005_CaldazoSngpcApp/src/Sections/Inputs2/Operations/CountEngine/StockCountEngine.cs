/*
 * Collects stock count differences for each manufacture group and date, then writes them to the
 * database inside a Firebird transaction. Callers get a handler from CreateHandler and add amounts
 * to it; CommitCounts later groups each group's handlers by the blocked date the sync service
 * reports for their date. Sums with no blocked date are added straight to
 * MANUFACTURE_GROUP.PROD_LENGTH. Sums with a blocked date become one correction line in a
 * confirmed correction inventory on that date, which is created along with its operation row when
 * none exists. Handlers stay in the map after CommitCounts.
 */
namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	using FirebirdSql.Data.FirebirdClient;
	using IoC;
	using IoC.Attributes;
	using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
	using Caldazo.Psicotropicos.Lib.Extensions;
	using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
	using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;

	public class StockCountEngine
	{
		[Inject]
		private ISngpcSyncService _sngpcSyncService;

		/// <summary>
		/// Keyed by manufacture group id, then by date, so each pair maps to exactly one handler
		/// and repeated changes add up on it.
		/// </summary>
		private readonly Dictionary<long, Dictionary<DateTime, StockCountHandler>> _countHandlers =
			new Dictionary<long, Dictionary<DateTime, StockCountHandler>>();

		public StockCountEngine(TransactionQueue queue)
		{
			if (queue == null)
			{
				throw new ArgumentNullException("queue");
			}
			
			I.Solve(this);
		}

		/// <summary>
		/// Returns the existing handler for the group and date, or creates and stores one; for
		/// example, two calls for group 5 on the same date return the same handler, so Change(2)
		/// then Change(3) leave Diff at 5.
		/// </summary>
		public StockCountHandler CreateHandler(FbTransaction transaction, long manGroupId, DateTime date)
		{
			if (!_countHandlers.ContainsKey(manGroupId))
			{
				_countHandlers[manGroupId] = new Dictionary<DateTime, StockCountHandler>();
			}
			
			if (!_countHandlers[manGroupId].ContainsKey(date))
			{
				_countHandlers[manGroupId][date] = new StockCountHandler(manGroupId, date);
			}

			return _countHandlers[manGroupId][date];
		}

		public void CommitCounts(FbTransaction trans)
		{
			foreach (var manGroupId in _countHandlers.Keys)
			{
				// The sync service is called once per handler; handlers whose dates map to the
				// same blocked date, or to none (null key), end up in one group and are summed
				// together.
				var items =
					_countHandlers[manGroupId].Values.ToLookup(
						x => this._sngpcSyncService.GetMovimentationBlockedDate(x.Date, trans));

				// Ordena as contagens por data, pois um resultado pode
				// estar inventariado, é bom fazer da menor para a maior, para contabilizar
				// alguma diferença que tenha acontecido em um inventário anterior
				foreach (var item in items.OrderBy(x => x.Key))
				{
					// For example, handlers with Diff 2 and -5 under the same key give a diff of
					// -3.
					var diff = item.Sum(x => x.Diff);
					// Null keys sort first under OrderBy, so the unblocked update runs before any
					// adjustment, and blocked dates follow in ascending order.
					var date = item.Key;

					if (date == null)
					{
						// Não faz nada a não ser a atualização, pois não está bloqueado
						UpdateManufactureGroup(trans, manGroupId, diff);
					}
					else
					{
						// Se está bloqueado, vai antes do período bloquado e gera um inventário numa data anterior
						// e adiciona o resultado ao inventário. Dessa forma o resultado atual não é afetado
						GenerateAdjustments(trans, date.Value, manGroupId, diff);
					}
				}
			}
		}

		/// <summary>
		/// Removes the inventory and its operation when no lines are left in it, so an inventory
		/// created for an adjustment that added nothing does not remain.
		/// </summary>
		private void Cleanup(FbTransaction trans, long inventoryId)
		{
			var items =
				trans.ExecuteScalar<long>(
					"SELECT COUNT(ID) AS C FROM REL_INVENTORY_MANUFACTURE_GROUP WHERE INVENTORY_ID = ?",
					inventoryId);

			if (items == 0)
			{
				trans.ExecuteNonQuery("DELETE FROM INVENTORY WHERE ID = ?", inventoryId);
				trans.ExecuteNonQuery("DELETE FROM OPERATION WHERE INVENTORY_ID = ?", inventoryId);
			}
		}

		/// <summary>
		/// Reads the current length, treating a null result as 0, adds the diff and writes it back;
		/// for example, 10 with a diff of -3 is stored as 7.
		/// </summary>
		private static void UpdateManufactureGroup(FbTransaction trans, long manGroupId, decimal diff)
		{
			var cur = trans.ExecuteScalar<decimal?>(
				"SELECT PROD_LENGTH FROM MANUFACTURE_GROUP WHERE ID = ?",
				manGroupId) ?? 0.0m;

			cur += diff;

			trans.ExecuteNonQuery(
				"UPDATE MANUFACTURE_GROUP SET PROD_LENGTH = ? WHERE ID = ?",
				cur,
				manGroupId);
		}
		
		/// <summary>
		/// Reuses the first correction inventory of type 0 on the given date; otherwise inserts a
		/// confirmed one plus an operation row pointing to it, and returns the new inventory id.
		/// </summary>
		private long CreateInventoryForAdjustments(FbTransaction trans, DateTime stockDate)
		{
			var query = trans.ExecuteScalar<long?>(
				"SELECT FIRST 1 ID FROM INVENTORY WHERE (INVENTORY_TYPE = 0) AND "
				+ "(INVENTORY_SUB_TYPE = ?) AND (INVENTORY_DATE = ?)",
				(short)InventoryTypes.Correction,
				stockDate);

			if (query != null)
			{
				return query.Value;
			}

			query =
				trans.ExecuteScalar<long?>(
					"INSERT INTO INVENTORY "
					+ "(INVENTORY_DATE, CONFIRMED, INVENTORY_TYPE, INVENTORY_SUB_TYPE) "
					+ "VALUES (?, 1, 0, ?) RETURNING ID",
					stockDate,
					(short)InventoryTypes.Correction);


			trans.ExecuteScalar<long?>(
				"INSERT INTO OPERATION "
				+ "(OP, OPERATION_DATE, INVENTORY_ID) VALUES (?, ?, ?) RETURNING ID",
				(int)EnumOperation.Correction,
				stockDate,
				query);

			return query.Value;
		}

		private void CommitAdjustments(FbTransaction trans, long inventoryId, long manGroupId, decimal diff)
		{
			try
			{
				// The stored correction has the opposite sign of the accumulated difference.
				diff = -diff;

				// Returning here still runs Cleanup in the finally block.
				if (diff == 0.0m)
				{
					return;
				}

				decimal correction = diff;
				var items = Enumerable.Empty<IDictionary<string, object>>();

				//Verifica se o grupo é controlado pela chemistry, para pegar o id do fornecedor
				dynamic query = trans
					.ExecuteExpandoQuery(
						"SELECT PRODUCT.PRODUCT_TYPE, MAN_GROUP_CHEM.SUPPLIER_COMPANY_ID "
						+ "FROM MANUFACTURE_GROUP MAN_GROUP "
						+ "LEFT JOIN PRODUCT ON PRODUCT.ID = MAN_GROUP.PRODUCT_ID "
						+ "LEFT JOIN MANUFACTURE_GROUP_CHEMISTRY MAN_GROUP_CHEM "
						+ "ON MAN_GROUP_CHEM.MANUFACTURE_GROUP_ID = MAN_GROUP.ID "
						+ "WHERE MAN_GROUP.ID = ?",
						manGroupId)
					.FirstOrDefault();

				long? supplierId = null;

				// For product type 0 the lines are matched without a supplier and supplierId stays
				// null; otherwise the supplier comes from the chemistry join and also filters the
				// lines.
				if (query.PRODUCT_TYPE == (short)0)
				{
					items = trans.ExecuteQuery(
						"SELECT ID, PROD_LENGTH, JUSTIFY "
						+ "FROM REL_INVENTORY_MANUFACTURE_GROUP "
						+ "WHERE (INVENTORY_ID = ?) "
						+ "AND (MANUFACTURE_GROUP_ID = ?)",
						inventoryId,
						manGroupId);
				}
				else
				{
					supplierId = query.SUPPLIER_COMPANY_ID;

					items = trans.ExecuteQuery(
						"SELECT ID, PROD_LENGTH, JUSTIFY "
						+ "FROM REL_INVENTORY_MANUFACTURE_GROUP "
						+ "WHERE (INVENTORY_ID = ?) "
						+ "AND (MANUFACTURE_GROUP_ID = ?) "
						+ "AND (SUPPLIER_COMPANY_ID = ?)",
						inventoryId,
						manGroupId,
						supplierId);
				}

				var sb = string.Empty;

				// Folds every existing line for this group into the new correction: their lengths
				// are added, their justifications joined, and the rows deleted. For example, a
				// diff of 3 becomes -3, and an existing line of 5 yields a correction of 2.
				foreach (var item in items)
				{
					correction += item["PROD_LENGTH"].To<decimal>();

					var id = item["ID"].To<long>();

					sb += item["JUSTIFY"].To<string>() + "\r\n\r\n";

					trans.ExecuteNonQuery(
						"DELETE FROM REL_INVENTORY_MANUFACTURE_GROUP WHERE ID = ?",
						id);
				}

				// Strips the separator left after the last justification.
				sb = sb.Trim('\r', '\n', ' ', '\t');

				// If the merged total cancels to zero, no line is inserted and Cleanup may then
				// drop the inventory.
				if (correction != 0.0m)
				{
					// A negative correction gives kind 2, anything else gives kind 1; for a
					// correction of 2 that is kind 1.
					var corrType = (CorrectionKinds)((correction < 0.0m ? 2 : 1));

					trans.ExecuteNonQuery(
						"INSERT INTO REL_INVENTORY_MANUFACTURE_GROUP "
						+ "(INVENTORY_ID,MANUFACTURE_GROUP_ID,PROD_LENGTH,SUPPLIER_COMPANY_ID,PREVIOUS,JUSTIFY,OPERATION_TYPE,MOVIMENTATION_TYPE) "
						+ "VALUES (?, ?, ?, ?, ?, ?, ?, ?) RETURNING ID",
						inventoryId,
						manGroupId,
						correction,
						supplierId,
						0,
						sb,
						2,
						(int)corrType);
				}
			}
			finally
			{
				Cleanup(trans, inventoryId);
			}
		}

		/// <summary>
		/// Finds or creates the correction inventory for the blocked date, then merges the
		/// difference into it.
		/// </summary>
		private void GenerateAdjustments(FbTransaction trans, DateTime blockedDate, long manGroupId, decimal diff)
		{
			long inventoryId = CreateInventoryForAdjustments(trans, blockedDate);

			CommitAdjustments(trans, inventoryId, manGroupId, diff);
		}
	}
}
