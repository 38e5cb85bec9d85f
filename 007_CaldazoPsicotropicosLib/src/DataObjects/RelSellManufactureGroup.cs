/*
 * Maps rows of REL_SELL_MANUFACTURE_GROUP, which tie a sell and a prescription to a manufacture
 * group along with lengths, measure types and a stock length, onto a PsicoDataObject. Its typed
 * properties read and write column values through the base indexer. Instances come from the id
 * constructor, SelectAll, SelectAllByOperationId or GetFromSellManufactureGroup, and the static
 * Insert, Update and Delete call the matching base method on the object passed in. SelectAndLoad
 * and SelectChemistry run a wider joined query for one id, return the raw row, and can also copy
 * its link columns onto a given object. SelectAndLoad, SelectChemistry, SelectLength and
 * UpdateStockLength hold DatabaseLock.SYNC_ROOT while they query.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
#pragma warning disable 1591
	#region Business Logic Layer

	///<summary>
	///This class is intended to encapsulate business logic associated with the
	///RelSellManufactureGroup table.
	///</summary>
	[DataObjectAttribute()]
	public class RelSellManufactureGroup : PsicoDataObject
	{

		///<summary>
		///Default public constructor for RelSellManufactureGroup.
		///</summary>
		public RelSellManufactureGroup() : base("REL_SELL_MANUFACTURE_GROUP")
		{

		}

		/// <summary>
		/// Loads one row by primary key, binding the id to the ? placeholder; this() runs first so
		/// the base already knows the table name.
		/// </summary>
		public RelSellManufactureGroup(Int64 lngRelSellManufactureGroupID) : this()
		{
			SelectInternal("SELECT * FROM rel_sell_manufacture_group WHERE id=?", lngRelSellManufactureGroupID);
		}

		#region "Convenience methods to get/set values"
		/// <summary>
		/// Each property maps to one column through the base indexer and converts the stored object
		/// with Convert, so the column's runtime type may differ from the property type.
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
		
		public Int64 SellId
		{

			get
			{
				return Convert.ToInt64(this["SELL_ID"]);
			}

			set
			{
				this["SELL_ID"] = value;
			}
		}
		
		public Int64 PrescriptionId
		{
			
			get
			{
				return Convert.ToInt64(this["PRESCRIPTION_ID"]);
			}

			set
			{
				this["PRESCRIPTION_ID"] = value;
			}
		}

		/// <summary>
		/// Exposed as an int read with Convert.ToInt32, unlike Previous, which is read as a
		/// Boolean.
		/// </summary>
		public int IsExtendedUse
		{

			get
			{
				return Convert.ToInt32(this["IS_EXTENDED_USE"]);
			}

			set
			{
				this["IS_EXTENDED_USE"] = value;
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
		
		public Decimal ProductPrescriptionLength
		{
			
			get
			{
				return Convert.ToDecimal(this["PROD_PRESCRIPTION_LENGTH"]);
			}

			set
			{
				this["PROD_PRESCRIPTION_LENGTH"] = value;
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
		
		public Decimal ProductSubLength
		{
			
			get
			{
				return Convert.ToDecimal(this["SUB_LENGTH"]);
			}

			set
			{
				this["SUB_LENGTH"] = value;
			}
		}
		
		public Int64 SubMeasureType
		{
			
			get
			{
				return Convert.ToInt64(this["SUB_MEASURE_TYPE"]);
			}

			set
			{
				this["SUB_MEASURE_TYPE"] = value;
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
				// DBNull is tested first because unboxing DBNull to Int64? would throw; a stored
				// value is unboxed directly, so it must be a boxed Int64 rather than another
				// numeric type.
				return Convert.IsDBNull(this["CORRECTION_ID"]) ? (Int64?) null : (Int64?) this["CORRECTION_ID"];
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
				// Convert.ToBoolean maps a numeric column to true for any non-zero value, e.g. 1
				// or 2 give true and 0 gives false.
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
			// Reports id to the base class as read-only; PrimaryKeyFields below names the same
			// column as the key.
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
			// Gives the base class an empty instance of this concrete type rather than of the base
			// type.
			return new RelSellManufactureGroup();
		}

		/// <summary>
		/// get a sell object
		/// </summary>
		public Sell GetSell()
		{
			// Builds a fresh Sell from the current SellId on each call; the result is not kept on
			// this object.
			return new Sell(this.SellId);
		}

		///<summary>
		///Returns a strongly typed List of all RelSellManufactureGroup objects.
		///</summary>
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<RelSellManufactureGroup> SelectAll()
		{
			// An empty typed list goes into SelectInternal, which returns it typed as the base;
			// the as cast restores the concrete list type.
			return new RelSellManufactureGroup().SelectInternal(new List<RelSellManufactureGroup>(), "select * from REL_SELL_MANUFACTURE_GROUP") 
				               as List<RelSellManufactureGroup>;
		}

		///<summary>
		///Insert a RelSellManufactureGroup object.
		///</summary>
		/// <param name="r">a live RelSellManufactureGroup object</param>
		[DataObjectMethod(DataObjectMethodType.Insert)]
		public static RelSellManufactureGroup Insert(RelSellManufactureGroup r)
		{
			// Marked with DataObjectMethod as the insert entry for data-source designers; it runs
			// the instance Insert and casts the returned base object back to this type.
			return (RelSellManufactureGroup)r.Insert();
		}

		///<summary>
		///Updates a dirty RelSellManufactureGroup object.
		///</summary>
		/// <param name="r">a live RelSellManufactureGroup object</param>
		[DataObjectMethod(DataObjectMethodType.Update)]
		public static RelSellManufactureGroup Update(RelSellManufactureGroup r)
		{
			// Same pattern as Insert: the instance Update's result is cast back to this type.
			return (RelSellManufactureGroup)r.Update();
		}

		///<summary>
		///Delete a row from the REL_SELL_MANUFACTURE_GROUP table.
		///</summary>
		///<param name="r"> object to be deleted</param>
		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static void Delete(RelSellManufactureGroup r)
		{
			// Deletes through the instance method; nothing is returned.
			r.Delete();
		}

		/// <summary>
		/// Ge ta RelSellManufactureGroup if a given manufacture however is in that given sell
		/// </summary>
		public static RelSellManufactureGroup GetFromSellManufactureGroup(Int64 lngManGrpID, Int64 lngSellID)
		{
			RelSellManufactureGroup objRelSellManufactureGroup = new RelSellManufactureGroup();
			// Placeholders are filled in argument order, so lngSellID binds to sell_id and
			// lngManGrpID to manufacture_group_id, the reverse of the method's parameter order.
			objRelSellManufactureGroup.SelectInternal("SELECT * FROM rel_sell_manufacture_group where sell_id=? AND manufacture_group_id=?", lngSellID, lngManGrpID);
			// A positive Id signals that a matching row was loaded; otherwise the method returns
			// null, so callers test for null rather than for an empty object.
			if (objRelSellManufactureGroup.Id > 0)
			{
				return objRelSellManufactureGroup;
			}
			return null;
		}

		/// <summary>
		/// Select a RelSellManufactureGroup based on primary key
		/// </summary>
		/// <param name="lngRelSellManufactureGroupID">id of the row to select.</param>
		public static DataObjectRow Select(Int64 lngRelSellManufactureGroupID)
		{
			// Passes null as the target, so only the joined row comes back and no instance is
			// filled.
			return RelSellManufactureGroup.SelectAndLoad(lngRelSellManufactureGroupID, null);
		}

		/// <summary>
		///Select a RelSellManufactureGroup based on primary key
		/// </summary>
		/// <param name="lngRelSellManufactureGroupID">id of the row to select.</param>		
		/// <param name="objRelSellManufactureGroup">RelSellManufactureGroup object to load</param>
		public static DataObjectRow SelectAndLoad(Int64 lngRelSellManufactureGroupID, RelSellManufactureGroup objRelSellManufactureGroup)
		{
			DataObjectRow dt = null;

			StringBuilder sSQL = new StringBuilder();

			// Builds one SELECT that joins the link row to its sell, prescription, customer,
			// doctor, manufacture group and product view; columns are aliased, e.g. prod_length as
			// product_length and sub_length as product_sub_length, so callers read them by those
			// names.
			sSQL.Append (" SELECT ");
			sSQL.Append(" c.name as customer_name,c.dispatcher as customer_dispatcher,c.document_type as customer_document_type,");
			sSQL.Append(" c.document_state as customer_document_state,c.document_number as customer_document_number,c.id as customer_id, ");
			sSQL.Append(" p.number as prescription_number, p.prescription_date , p.prescription_type, p.use_type as prescription_use_type,p.id as prescription_id,p.state as prescription_state,");
			sSQL.Append(" d.full_name as doctor_name, d.id as doctor_id, ");
			sSQL.Append(" prod.product_id as product_id,mg.number as manufacture_group_number,mg.id as  manufacture_group_id,mg.maturity_date as maturity_date, ");
			sSQL.Append(" rsmg.prod_length as product_length,rsmg.prod_prescription_length as product_prescription_length, s.sell_date,rsmg.measure_type, ");
			sSQL.Append(" rsmg.sub_length as product_sub_length, rsmg.sub_measure_type,rsmg.stock_length,rsmg.correction_id,rsmg.previous,rsmg.sell_id, ");
			sSQL.Append(" prod.full_name,prod.product_id,rsmg.id,");
			sSQL.Append(" patient.id as patient_id,patient.name as patient_name,patient.address as patient_address");
			sSQL.Append(" FROM ");
			sSQL.Append(" rel_sell_manufacture_group rsmg  ");
			// Every join except the patient one is inner, so a link whose sell, prescription,
			// customer, group, product, manufacture or doctor row is missing yields no row;
			// patient is a LEFT JOIN, so patient_id, patient_name and patient_address can be NULL.
			sSQL.Append("         INNER JOIN sell s ON (rsmg.sell_id=s.id ) ");
			sSQL.Append("         INNER JOIN prescription p  ON (rsmg.prescription_id=p.id ) ");
			sSQL.Append("         INNER JOIN customer c  ON (p.customer_id=c.id ) ");
			sSQL.Append("         INNER JOIN manufacture_group mg ON (rsmg.manufacture_group_id=mg.id ) ");
			sSQL.Append("         INNER JOIN VW_PRODUCT_MANUFACTURE prod ON (mg.product_id=prod.product_id ) ");
			sSQL.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
			sSQL.Append("         INNER JOIN vw_doctor d ON (p.doctor_id=d.id ) ");
			sSQL.Append("         LEFT JOIN customer patient ON (p.patient_id=patient.id ) ");
			// The Int64 id is appended as decimal text, e.g. 42 gives "WHERE rsmg.id = 42".
			sSQL.Append(" WHERE rsmg.id = ").Append(lngRelSellManufactureGroupID);

			// Holding the shared DatabaseLock.SYNC_ROOT keeps this query from overlapping with
			// other code that takes the same lock.
			lock (DatabaseLock.SYNC_ROOT)
			{
				dt = DataObjectRow.SelectSingle(sSQL.ToString());
			}

			// Only when a target is passed are the link columns copied onto it through the
			// property setters; customer, doctor, patient and product columns stay only in the
			// returned row, and IsExtendedUse and OperationId are not filled.
			if (objRelSellManufactureGroup!= null)
			{
				objRelSellManufactureGroup.Id = (Int64)dt["id"];
				// A NULL correction_id stays null, so after this load CorrectionID
				// reads null.
				objRelSellManufactureGroup.CorrectionID	 = ((dt["correction_id"] == System.DBNull.Value) ? (Int64?)null : (Int64)dt["correction_id"]);
				objRelSellManufactureGroup.ManufactureGroupId = (Int64)dt["manufacture_group_id"];
				// A NULL measure_type or sub_measure_type becomes 0, a NULL stock_length becomes
				// zero and a NULL previous becomes false; the other columns are cast directly, so
				// they must be non-NULL.
				objRelSellManufactureGroup.MeasureType = ((dt["measure_type"] == System.DBNull.Value) ? 0 : Convert.ToInt64(dt["measure_type"]));
				// sub_measure_type is unboxed as int before it widens to Int64, so the column must
				// arrive as a boxed Int32.
				objRelSellManufactureGroup.SubMeasureType = ((dt["sub_measure_type"] == System.DBNull.Value) ? 0 : (int)(dt["sub_measure_type"]));
				objRelSellManufactureGroup.Previous = ((dt["previous"] != System.DBNull.Value) && Convert.ToBoolean(dt["previous"]));
				objRelSellManufactureGroup.ProductLength = (Decimal)dt["product_length"];
				objRelSellManufactureGroup.SellId = (Int64)dt["sell_id"];
				objRelSellManufactureGroup.StockLength = ((dt["stock_length"] == System.DBNull.Value) ? Decimal.Zero : (Decimal)dt["stock_length"]);
				objRelSellManufactureGroup.PrescriptionId = (Int64)dt["prescription_id"];
				objRelSellManufactureGroup.ProductPrescriptionLength = (Decimal)dt["product_prescription_length"];
				objRelSellManufactureGroup.ProductSubLength = (Decimal)dt["product_sub_length"];
			}
			return dt;
		}

		/// <summary>
		///Select a RelSellManufactureGroup of a chemistry product based on primary key
		/// </summary>
		/// <param name="lngSellManufactureGroupID">id of the row to select.</param>		
		/// <param name="objRelSellManufactureGroup">RelSellManufactureGroup object to load</param>
		public static DataObjectRow SelectChemistry(Int64 lngSellManufactureGroupID, RelSellManufactureGroup objRelSellManufactureGroup)
		{
			DataObjectRow dt = null;

			StringBuilder sSQL = new StringBuilder();

			sSQL.Append (" SELECT ");
			sSQL.Append (" c.name as customer_name, c.dispatcher as customer_dispatcher, c.document_type as customer_document_type, ");
			sSQL.Append (" c.document_state as customer_document_state, c.document_number as customer_document_number, c.id as customer_id, ");
			sSQL.Append (" p.number as prescription_number, p.prescription_date, p.prescription_type, p.use_type as prescription_use_type, p.id as prescription_id, p.state as prescription_state, ");
			sSQL.Append (" d.full_name as doctor_name, d.id as doctor_id, ");
			sSQL.Append (" mgc.full_name as manufacture_group_full_name, ");
			sSQL.Append (" prod.product_id as product_id, mg.number as manufacture_group_number, mg.id as manufacture_group_id, mg.maturity_date as maturity_date, ");
			sSQL.Append (" rsmg.prod_length as product_length, rsmg.prod_prescription_length as product_prescription_length, s.sell_date, rsmg.measure_type, ");
			sSQL.Append (" rsmg.sub_length as product_sub_length, rsmg.sub_measure_type, rsmg.stock_length, rsmg.correction_id, rsmg.previous, rsmg.sell_id, ");
			sSQL.Append (" prod.full_name, prod.product_id,rsmg.id, ");
			sSQL.Append (" patient.id as patient_id, patient.name as patient_name, patient.address as patient_address ");
			sSQL.Append(" FROM ");
			sSQL.Append (" rel_sell_manufacture_group rsmg ");
			sSQL.Append(" 		INNER JOIN sell s ON (rsmg.sell_id=s.id ) ");
			sSQL.Append(" 		INNER JOIN prescription p  ON (rsmg.prescription_id=p.id ) ");
			sSQL.Append(" 		INNER JOIN customer c  ON (p.customer_id=c.id ) ");
			// Same shape as SelectAndLoad but joined through the chemistry group and chemistry
			// product views, which adds manufacture_group_full_name to the row.
			sSQL.Append(" 		INNER JOIN vw_manufacture_group_chemistry mgc ON (rsmg.manufacture_group_id=mgc.manufacture_group_id ) ");
			sSQL.Append(" 		INNER JOIN manufacture_group mg ON (rsmg.manufacture_group_id=mg.id ) ");
			sSQL.Append(" 		INNER JOIN VW_PROD_CHEMISTRY_MANUFACTURE prod ON (mg.product_id=prod.product_id ) ");
			sSQL.Append(" 		INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
			sSQL.Append(" 		INNER JOIN vw_doctor d ON (p.doctor_id=d.id ) ");
			sSQL.Append(" 		LEFT JOIN customer patient ON (p.patient_id=patient.id ) ");

			sSQL.Append(" WHERE rsmg.id = ").Append(lngSellManufactureGroupID);

			lock (DatabaseLock.SYNC_ROOT)
			{
				dt = DataObjectRow.SelectSingle(sSQL.ToString());
			}

			// Unlike SelectAndLoad, Previous is not copied even though previous is selected, so
			// the target keeps the Previous value it already held.
			if (objRelSellManufactureGroup!= null)
			{
				objRelSellManufactureGroup.Id = (Int64)dt["id"];
				objRelSellManufactureGroup.CorrectionID = ((dt["correction_id"] == System.DBNull.Value) ? (Int64?)null : (Int64)dt["correction_id"]);
				objRelSellManufactureGroup.ManufactureGroupId = (Int64)dt["manufacture_group_id"];
				objRelSellManufactureGroup.MeasureType = ((dt["measure_type"] == System.DBNull.Value) ? 0 : Convert.ToInt64(dt["measure_type"]));
				objRelSellManufactureGroup.SubMeasureType = ((dt["sub_measure_type"] == System.DBNull.Value) ? 0 : (int)(dt["sub_measure_type"]));
				objRelSellManufactureGroup.ProductLength = (Decimal)dt["product_length"];
				objRelSellManufactureGroup.SellId = (Int64)dt["sell_id"];
				objRelSellManufactureGroup.StockLength = ((dt["stock_length"] == System.DBNull.Value) ? Decimal.Zero : (Decimal)dt["stock_length"]);
				objRelSellManufactureGroup.PrescriptionId = (Int64)dt["prescription_id"];
				objRelSellManufactureGroup.ProductPrescriptionLength = (Decimal)dt["product_prescription_length"];
				objRelSellManufactureGroup.ProductSubLength = (Decimal)dt["product_sub_length"];
			}
			return dt;
		}

		/// <summary>
		/// SelectLength
		/// </summary>
		/// <param name="lngManufactureGroupID">id of the manufacture group</param>
		/// <param name="dtDate">only operations after this date are summed</param>
		public static DataObjectRow SelectLength(Int64 lngManufactureGroupID, DateTime dtDate)
		{
			StringBuilder sSQL = new StringBuilder();
			// The first query reads the product_type of the group's product so the right sum can
			// be chosen.
			sSQL.Append(" SELECT p.product_type FROM product p INNER JOIN manufacture_group mg ON(mg.product_id = p.id) where mg.id = ?");
			
			DataObjectRow row = null;

			try
			{
				lock (DatabaseLock.SYNC_ROOT)
				{
					row = DataObjectRow.SelectSingle(sSQL.ToString(), lngManufactureGroupID);
				}
			}
			catch (Exception ex) { throw ex; }

			StringBuilder sSQLSum = new StringBuilder();

			// Type 0 sums uncorrected sell links (correction_id is null) whose sell date is
			// strictly after dtDate; any other type sums product_length in vw_chemistry for
			// operation_type 2 after that date. Example: two uncorrected links of prod_length 10
			// and 5 sold after dtDate give product_length 15.
			if (System.Convert.ToInt32(row["product_type"]) == 0)
			{
					sSQLSum.Append(" SELECT SUM(rsmg.prod_length) as product_length, SUM(rsmg.prod_prescription_length) as product_prescription_length, ");
					sSQLSum.Append(" SUM(rsmg.sub_length) as product_sub_length,");
					// measure_type is summed as well, so it is a total across rows rather than one
					// row's code.
					sSQLSum.Append(" SUM(rsmg.measure_type) as measure_type");
					sSQLSum.Append(" FROM ");
					sSQLSum.Append(" rel_sell_manufacture_group rsmg  ");
					sSQLSum.Append(" INNER JOIN sell s ON (rsmg.sell_id=s.id ) ");
					sSQLSum.Append(" WHERE (rsmg.manufacture_group_id = ").Append(lngManufactureGroupID).Append(")");
					sSQLSum.Append(" AND (rsmg.correction_id is null)");
					sSQLSum.Append(" AND (s.sell_date > ?)");
			}
			else
			{
				// This branch returns only a product_length column, so the other sums exist only
				// for product type 0.
				sSQLSum.Append(" SELECT SUM(product_length) as product_length");
				sSQLSum.Append(" FROM ");
				sSQLSum.Append(" vw_chemistry ");
				sSQLSum.Append(" WHERE (manufacture_group_id = ").Append(lngManufactureGroupID).Append(")");
				sSQLSum.Append(" AND (operation_date > ?) AND (operation_type = 2)");
			}

			// row is cleared before reuse, so afterwards it holds only the sum result.
			row = null;
			
			try
			{
				lock (DatabaseLock.SYNC_ROOT)
				{
					row = DataObjectRow.SelectSingle(sSQLSum.ToString(), dtDate);
				}
			}
			catch (Exception ex) { throw ex; }

			// In SQL, SUM over no matching rows yields NULL, so the returned columns can be DBNull
			// when nothing qualifies.
			return row;
		}

		/// <summary>
		/// UpdateStockLength
		/// </summary>
		/// <param name="lngID">id of the row to update</param>
		/// <param name="decStockLength">new stock length</param>
		public static void UpdateStockLength(Int64 lngID, Decimal decStockLength)
		{
			// Writes STOCK_LENGTH straight to the table by id without loading an object; the
			// placeholders take decStockLength and then lngID, in that order.
			string sSQL = "update REL_SELL_MANUFACTURE_GROUP set STOCK_LENGTH = ? where ID = ?";

			lock (DatabaseLock.SYNC_ROOT)
			{
				DataObjectRow.ExecuteNonQuery(sSQL, decStockLength, lngID);
			}
		}

		/// <summary>
		/// Select All rel_sell_manufacture_group by Operation
		/// </summary>
		/// <param name="operationId">id of the operation</param>
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<RelSellManufactureGroup> SelectAllByOperationId(long operationId)
		{
			const string QUERY = "select * from REL_SELL_MANUFACTURE_GROUP where OPERATION_ID = {0}";
			// The long is formatted into the text, e.g. 7 gives "where OPERATION_ID = 7"; as in
			// SelectAll, the as cast restores the list type.
			return new RelSellManufactureGroup().SelectInternal(new List<RelSellManufactureGroup>(), string.Format(QUERY, operationId)) as List<RelSellManufactureGroup>;
		}

		#endregion
	}

	#endregion
#pragma warning restore 1591
}
