/*
 * Maps rows of REL_TRANSFER_MANUFACTURE_GROUP, which tie a transfer to a manufacture group along
 * with a length, measure type and stock length, onto a PsicoDataObject. Its properties read and
 * write columns through the base indexer. Rows are loaded by the id constructor, SelectAll,
 * SelectAllByOperationId or GetFromTransferManufactureGroup, and written back through the static
 * Insert, Update and Delete wrappers. SelectAndLoad and SelectChemistry fetch one id together with
 * its transfer, ticket sale, product and origin and destiny companies; they return the raw row and
 * can also copy link columns onto a given object. SelectLength sums uncorrected transfer lengths
 * after a date and UpdateStockLength writes one stock value; those four static methods hold
 * DatabaseLock.SYNC_ROOT while querying.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
	#region Business Logic Layer

	///<summary>
	///This class is intended to encapsulate business logic associated with the
	///RelTransferManufactureGroup table.
	///</summary>
	[DataObjectAttribute()]
	public class RelTransferManufactureGroup : PsicoDataObject
	{

		///<summary>
		///Default public constructor for RelTransferManufactureGroup.
		///</summary>
		public RelTransferManufactureGroup()
			: base("REL_TRANSFER_MANUFACTURE_GROUP")
		{
		}

		public RelTransferManufactureGroup(Int64 lngRelTransferManufactureGroup)
			: this()
		{
			// Loads one row by id through the ? placeholder, after this() has given the base its
			// table name.
			SelectInternal("SELECT * FROM rel_transfer_manufacture_group WHERE id=?", lngRelTransferManufactureGroup);
		}

		#region "Convenience methods to get/set values"
		/// <summary>
		/// Each property maps to one column through the base indexer and converts with Convert, so
		/// the property type and the column's runtime type can differ.
		/// </summary>
		public Int64 Id
		{

			get
			{
				return Convert.ToInt64(this["ID"]);
			}

			set
			{
				this["ID"] = value;
			}
		}

		public Int64 TransferId
		{

			get
			{
				return Convert.ToInt64(this["TRANSFER_ID"]);
			}

			set
			{
				this["TRANSFER_ID"] = value;
			}
		}

		public Int64 ManufactureGroupId
		{

			get
			{
				return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]);
			}

			set
			{
				this["MANUFACTURE_GROUP_ID"] = value;
			}
		}

		public Decimal ProductLength
		{

			get
			{
				return Convert.ToDecimal(this["PROD_LENGTH"]);
			}

			set
			{
				this["PROD_LENGTH"] = value;
			}
		}

		public Int64 MeasureType
		{

			get
			{
				return Convert.ToInt64(this["MEASURE_TYPE"]);
			}

			set
			{
				this["MEASURE_TYPE"] = value;
			}
		}

		public Decimal StockLength
		{

			get
			{
				return Convert.ToDecimal(this["STOCK_LENGTH"]);
			}

			set
			{
				this["STOCK_LENGTH"] = value;
			}
		}

		public Nullable<Int64> CorrectionID
		{

			get
			{
				// DBNull is checked first because unboxing it to Int64? would throw; a stored
				// value is unboxed directly and must be a boxed Int64.
				return Convert.IsDBNull(this["CORRECTION_ID"]) ? (Int64?)null : (Int64?)this["CORRECTION_ID"];
			}

			set
			{
				this["CORRECTION_ID"] = value;
			}
		}

		public Boolean Previous
		{

			get
			{
				// Any non-zero numeric value reads as true, and 0 reads as false.
				return Convert.ToBoolean(this["PREVIOUS"]);
			}

			set
			{
				this["PREVIOUS"] = value;
			}
		}

		public Int64 OperationId
		{

			get
			{
				return Convert.ToInt64(this["OPERATION_ID"]);
			}

			set
			{
				this["OPERATION_ID"] = value;
			}
		}

		#endregion

		#region "Public static methods"

		protected override string[] ReadOnlyFields
		{
			// Marks id as read-only for the base class; the same column is the key below.
			get { return new string[] { "id" }; }
		}

		protected override string[] PrimaryKeyFields
		{
			get { return new string[] { "id" }; }
		}
		/// <summary>
		/// CreateNew
		/// </summary>
		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			// Supplies the base class with an empty instance of this concrete type.
			return new RelTransferManufactureGroup();
		}

		/// <summary>
		/// get a transfer object
		/// </summary>
		public Transfer GetTransfer()
		{
			// Builds a new Transfer from the current TransferId on each call; nothing is cached
			// here.
			return new Transfer(this.TransferId);
		}

		///<summary>
		///Returns a strongly typed List of all RelTransferManufactureGroup objects.
		///</summary>
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<RelTransferManufactureGroup> SelectAll()
		{
			// SelectInternal fills the given empty typed list and returns it typed as the base,
			// which the as cast undoes.
			return new RelTransferManufactureGroup().SelectInternal(new List<RelTransferManufactureGroup>(), "select * from REL_TRANSFER_MANUFACTURE_GROUP")
							   as List<RelTransferManufactureGroup>;
		}

		/// <summary>
		/// Select All rel_transfer_manufacture_group by Operation
		/// </summary>
		/// <param name="operationId">id of the operation</param>
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<RelTransferManufactureGroup> SelectAllByOperationId(long operationId)
		{
			const string QUERY = "select * from REL_TRANSFER_MANUFACTURE_GROUP where OPERATION_ID = {0}";
			// The operation id is formatted into the SQL text, e.g. 12 gives "where OPERATION_ID =
			// 12".
			return new RelTransferManufactureGroup().SelectInternal(new List<RelTransferManufactureGroup>(), string.Format(QUERY, operationId)) as List<RelTransferManufactureGroup>;
		}

		///<summary>
		///Insert a RelTransferManufactureGroup object.
		///</summary>
		/// <param name="r">a live RelTransferManufactureGroup object</param>
		[DataObjectMethod(DataObjectMethodType.Insert)]
		public static RelTransferManufactureGroup Insert(RelTransferManufactureGroup r)
		{
			// Marked as the insert method for data-source designers; it runs the instance Insert
			// and casts the result back to this type.
			return (RelTransferManufactureGroup)r.Insert();
		}

		///<summary>
		///Updates a dirty RelTransferManufactureGroup object.
		///</summary>
		/// <param name="r">a live RelTransferManufactureGroup object</param>
		[DataObjectMethod(DataObjectMethodType.Update)]
		public static RelTransferManufactureGroup Update(RelTransferManufactureGroup r)
		{
			// Runs the instance Update and casts the returned base object back to this type.
			return (RelTransferManufactureGroup)r.Update();
		}

		///<summary>
		///Delete a row from the REL_TRANSFER_MANUFACTURE_GROUP table.
		///</summary>
		///<param name="r"> object to be deleted</param>
		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static void Delete(RelTransferManufactureGroup r)
		{
			// Forwards to the instance Delete and returns nothing.
			r.Delete();
		}

		/// <summary>
		/// Ge ta RelTransferManufactureGroup if a given manufacture however is in that given transfer
		/// </summary>
		/// <param name="lngManufactureGroupID">id of the manufacture group</param>
		/// <param name="lngTransferID">id of the transfer</param>
		public static RelTransferManufactureGroup GetFromTransferManufactureGroup(Int64 lngManufactureGroupID, Int64 lngTransferID)
		{
			RelTransferManufactureGroup objRelTransferManufactureGroup = new RelTransferManufactureGroup();
			// Unlike the sell version, the placeholders are bound in parameter order here: group
			// id first, then transfer id, matching the WHERE clause.
			objRelTransferManufactureGroup.SelectInternal("SELECT * FROM rel_transfer_manufacture_group WHERE manufacture_group_id=? and transfer_id = ?", lngManufactureGroupID, lngTransferID);
			// A positive Id means a row was found; otherwise null is returned instead of an empty
			// object.
			if (objRelTransferManufactureGroup.Id > 0)
			{
				return objRelTransferManufactureGroup;
			}
			return null;
		}

		/// <summary>
		/// Select a RelTransferManufactureGroup based on primary key
		/// </summary>
		/// <param name="lngTransferManufactureGroupID">id of the row to select.</param>
		public static DataObjectRow Select(Int64 lngTransferManufactureGroupID)
		{
			// Passes null as the target, so the joined row is returned without filling any
			// instance.
			return RelTransferManufactureGroup.SelectAndLoad(lngTransferManufactureGroupID, null);
		}

		/// <summary>
		///Select a RelTransferManufactureGroup based on primary key
		/// </summary>
		/// <param name="lngTransferManufactureGroupID">id of the row to select.</param>		
		/// <param name="objRelTransferManufactureGroup">RelTransferManufactureGroup object to load</param>
		public static DataObjectRow SelectAndLoad(Int64 lngTransferManufactureGroupID, RelTransferManufactureGroup objRelTransferManufactureGroup)
		{
			DataObjectRow row = null;

			StringBuilder sb = new StringBuilder();

			// Builds one SELECT joining the link row to its transfer, ticket sale, manufacture
			// group, product view and manufacture; aliases such as prod_length as product_length
			// set the column names callers read.
			sb.Append(" SELECT ");
			sb.Append(" ts.number as ticket_sale_number, ts.ticket_date as ticket_sale_date, t.ticket_sale_id, ts.serial_number as serial_number, ");
			sb.Append(" mg.number as manufacture_group_number, rtmg.manufacture_group_id, rtmg.stock_length, ");
			sb.Append(" vw_origin.cnpj_name as ticketsale_origin, ");
			sb.Append(" vw_destiny.cnpj_name as ticketsale_destiny, ");
			sb.Append(" rtmg.prod_length as product_length, t.transfer_date, rtmg.measure_type, rtmg.correction_id, ");
			sb.Append(" prod.full_name, prod.product_id,rtmg.id, rtmg.transfer_id, rtmg.previous ");
			sb.Append(" FROM ");
			sb.Append(" rel_transfer_manufacture_group rtmg  ");
			sb.Append("         INNER JOIN transfer t ON (rtmg.transfer_id=t.id ) ");
			sb.Append("         INNER JOIN ticket_sale ts  ON (t.ticket_sale_id=ts.id ) ");
			sb.Append("         INNER JOIN manufacture_group mg ON (rtmg.manufacture_group_id=mg.id ) ");
			sb.Append("         INNER JOIN VW_PRODUCT_MANUFACTURE prod ON (mg.product_id=prod.product_id ) ");
			sb.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
			// The supplier view is joined twice under two aliases, so the origin and destiny names
			// come back as separate ticketsale_origin and ticketsale_destiny columns. All joins
			// are inner, so a missing transfer, ticket sale, group, product, manufacture, origin
			// or destiny row drops the link from the result.
			sb.Append("         INNER JOIN vw_supplier_drugstore vw_origin ON (vw_origin.id=ts.origin_company_id ) ");
            sb.Append("         INNER JOIN vw_supplier_drugstore vw_destiny ON (vw_destiny.id=ts.destiny_company_id ) ");
			// The id is appended as text, e.g. 5 gives "WHERE rtmg.id = 5".
			sb.Append(" WHERE rtmg.id = ").Append(lngTransferManufactureGroupID);

			// Takes the shared DatabaseLock.SYNC_ROOT so this query does not overlap with other
			// code holding that lock.
			lock (DatabaseLock.SYNC_ROOT)
			{
				row = DataObjectRow.SelectSingle(sb.ToString());
			}

			// When a target is given, its link columns are set through the property setters;
			// ticket sale, company and product columns stay only in the row, and OperationId is
			// not filled.
			if (objRelTransferManufactureGroup != null)
			{
				objRelTransferManufactureGroup.Id = (Int64)row["id"];
				// A NULL correction_id stays null, so after this load CorrectionID
				// reads null.
				objRelTransferManufactureGroup.CorrectionID = ((row["correction_id"] == System.DBNull.Value) ? (Int64?)null : (Int64)row["correction_id"]);
				objRelTransferManufactureGroup.ManufactureGroupId = (Int64)row["manufacture_group_id"];
				// A NULL measure_type becomes 0, a NULL stock_length becomes zero and a NULL
				// previous becomes false; id, manufacture_group_id, product_length and transfer_id
				// are cast directly and must be non-NULL.
				objRelTransferManufactureGroup.MeasureType = ((row["measure_type"] == System.DBNull.Value) ? 0 : Convert.ToInt64(row["measure_type"]));
				objRelTransferManufactureGroup.Previous = ((row["previous"] != System.DBNull.Value) && Convert.ToBoolean(row["previous"]));
				objRelTransferManufactureGroup.ProductLength = (Decimal)row["product_length"];
				objRelTransferManufactureGroup.TransferId = (Int64)row["transfer_id"];
				objRelTransferManufactureGroup.StockLength = ((row["stock_length"] == System.DBNull.Value) ? Decimal.Zero : (Decimal)row["stock_length"]);
			}
			
			return row;
		}

		/// <summary>
		///Select a RelTransferManufactureGroup of a chemistry product based on primary key
		/// </summary>
		/// <param name="lngTransferManufactureGroupID">id of the row to select.</param>		
		/// <param name="objRelTransferManufactureGroup">RelTransferManufactureGroup object to load</param>
		public static DataObjectRow SelectChemistry(Int64 lngTransferManufactureGroupID, RelTransferManufactureGroup objRelTransferManufactureGroup)
		{
			DataObjectRow row = null;

			StringBuilder sb = new StringBuilder();

			sb.Append(" SELECT ");
			sb.Append(" ts.number as ticket_sale_number, ts.ticket_date as ticket_sale_date, t.ticket_sale_id, ");
			sb.Append(" mg.number as manufacture_group_number, rtmg.manufacture_group_id, rtmg.stock_length, ");
			sb.Append(" mgc.full_name as manufacture_group_full_name, ");
			sb.Append(" vw_origin.cnpj_name as ticketsale_origin,");
			sb.Append(" vw_destiny.cnpj_name as ticketsale_destiny,");
			sb.Append(" rtmg.prod_length as product_length, t.transfer_date, rtmg.measure_type, rtmg.correction_id, ");
			// previous is not selected here, and Previous is not set in the load below, so the
			// target keeps its earlier value.
			sb.Append(" prod.product_name, prod.full_name, prod.product_id, rtmg.id, rtmg.transfer_id ");
			sb.Append(" FROM ");
			sb.Append(" rel_transfer_manufacture_group rtmg  ");
			sb.Append("         INNER JOIN transfer t ON (rtmg.transfer_id=t.id ) ");
			sb.Append("         INNER JOIN ticket_sale ts  ON (t.ticket_sale_id=ts.id ) ");
			// Uses the chemistry group and chemistry product views in place of the plain product
			// view, adding manufacture_group_full_name and product_name to the row.
			sb.Append("         INNER JOIN vw_manufacture_group_chemistry mgc ON (rtmg.manufacture_group_id=mgc.manufacture_group_id ) ");
			sb.Append("         INNER JOIN manufacture_group mg ON (rtmg.manufacture_group_id=mg.id ) ");
			sb.Append("         INNER JOIN vw_prod_chemistry_manufacture prod ON (mg.product_id=prod.product_id ) ");
			sb.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
			sb.Append("         INNER JOIN vw_supplier_drugstore vw_origin ON (vw_origin.id=ts.origin_company_id ) ");
			sb.Append("         INNER JOIN vw_supplier_drugstore vw_destiny ON (vw_destiny.id=ts.destiny_company_id ) ");
			sb.Append(" WHERE rtmg.id = ").Append(lngTransferManufactureGroupID);

			lock (DatabaseLock.SYNC_ROOT)
			{
				row = DataObjectRow.SelectSingle(sb.ToString());
			}

			if (objRelTransferManufactureGroup != null)
			{
				objRelTransferManufactureGroup.Id = (Int64)row["id"];
				objRelTransferManufactureGroup.CorrectionID = ((row["correction_id"] == System.DBNull.Value) ? (Int64?)null : (Int64)row["correction_id"]);
				objRelTransferManufactureGroup.ManufactureGroupId = (Int64)row["manufacture_group_id"];
				objRelTransferManufactureGroup.MeasureType = ((row["measure_type"] == System.DBNull.Value) ? 0 : Convert.ToInt64(row["measure_type"]));
				objRelTransferManufactureGroup.ProductLength = (Decimal)row["product_length"];
				objRelTransferManufactureGroup.TransferId = (Int64)row["transfer_id"];
				objRelTransferManufactureGroup.StockLength = ((row["stock_length"] == System.DBNull.Value) ? Decimal.Zero : (Decimal)row["stock_length"]);
			}

			return row;
		}

		/// <summary>
		/// SelectLength
		/// </summary>
		/// <param name="lngManufactureGroupID">id of the manufacture group</param>
		/// <param name="dtDate">only transfers after this date are summed</param>
		public static DataObjectRow SelectLength(Int64 lngManufactureGroupID, DateTime dtDate)
		{
			StringBuilder sb = new StringBuilder();
			// Sums prod_length over uncorrected links of this group whose transfer date is
			// strictly after dtDate. Example: links of 8 and 4 transferred after dtDate, plus a
			// corrected one of 3, give 12.
			sb.Append(" SELECT SUM(rtmg.prod_length) as product_length");
			sb.Append(" FROM ");
			sb.Append(" rel_transfer_manufacture_group rtmg  ");
			sb.Append(" INNER JOIN transfer t ON (rtmg.transfer_id=t.id ) ");
			sb.Append(" WHERE (rtmg.manufacture_group_id = ").Append(lngManufactureGroupID).Append(")");
			sb.Append(" AND (rtmg.correction_id is null)");
			sb.Append(" AND (t.transfer_date > ?)");

			try
			{
				// Returning from inside the lock still releases it, because a C# lock block exits
				// through its finally.
				lock (DatabaseLock.SYNC_ROOT)
				{
					return DataObjectRow.SelectSingle(sb.ToString(), dtDate);
				}
			}
			catch (Exception ex) { throw ex; }
		}


		/// <summary>
		/// UpdateStockLength
		/// </summary>
		/// <param name="lngID">id of the row to update</param>
		/// <param name="decStockLength">new stock length</param>
		public static void UpdateStockLength(Int64 lngID, Decimal decStockLength)
		{
			lock (DatabaseLock.SYNC_ROOT)
			{
				// Updates STOCK_LENGTH by id directly in the table; the placeholders take
				// decStockLength first and then lngID.
				DataObjectRow.ExecuteNonQuery("update REL_TRANSFER_MANUFACTURE_GROUP set STOCK_LENGTH = ? where ID = ?", decStockLength, lngID);
			}
		}

		#endregion
	}

	#endregion
}
