/*
 * Maps rel_lost_manufacture_group rows onto objects via the PsicoDataObject column indexer; each
 * row ties a lost entry (LostId) to a manufacture group with lengths, a motive, a measure type and
 * an optional correction. Besides the usual load, select-all and write methods, it reads joined
 * rows straight through DataObjectRow. SelectAndLoad and SelectChemistry fetch one relation joined
 * to its lost entry, manufacture group and product view, and can copy fields into a caller's
 * object. SelectLength sums uncorrected lengths, and UpdateStockLength writes one column without
 * loading an object. Every DataObjectRow call here runs inside a lock on DatabaseLock.SYNC_ROOT,
 * serializing it with other code that takes that lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
	[DataObject]
	public class RelLostManufactureGroup : PsicoDataObject
	{
		public RelLostManufactureGroup() : base("rel_lost_manufacture_group")
		{
		}

		public RelLostManufactureGroup(long lngID)
			: this()
		{
			SelectInternal("SELECT * FROM rel_lost_manufacture_group WHERE id=?", lngID);
		}

		public long Id
		{
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

		public long LostId
		{
			get { return Convert.ToInt64(this["LOST_ID"]); }
			set { this["LOST_ID"] = value; }
		}

		public long ManufactureGroupId
		{
			get { return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]); }
			set { this["MANUFACTURE_GROUP_ID"] = value; }
		}

		public decimal ProductLength
		{
			get { return Convert.ToDecimal(this["PROD_LENGTH"]); }
			set { this["PROD_LENGTH"] = value; }
		}

        public long MeasureType
        {
            get { return Convert.ToInt64(this["MEASURE_TYPE"]); }
            set { this["MEASURE_TYPE"] = value; }
        }

		public long Motive
		{
			get { return Convert.ToInt64(this["MOTIVE"]); }
			set { this["MOTIVE"] = value; }
		}

		public decimal StockLength
		{
			get { return Convert.ToDecimal(this["STOCK_LENGTH"]); }
			set { this["STOCK_LENGTH"] = value; }
		}

		public long? CorrectionID
		{
			// DBNull maps to null, and any other value is unboxed straight to long, so the column
			// must come back as a boxed Int64.
			get { return !Convert.IsDBNull(this["CORRECTION_ID"]) ? (long?) this["CORRECTION_ID"] : null; }
			set { this["CORRECTION_ID"] = value; }
		}

		public bool Previous
		{
			get { return Convert.ToBoolean(this["PREVIOUS"]); }
			set { this["PREVIOUS"] = value; }
		}

		public long OperationId
		{
			get { return Convert.ToInt64(this["OPERATION_ID"]); }
			set { this["OPERATION_ID"] = value; }
		}

		public string Justify
		{
			get
			{
				// Both DBNull and a plain null read as an empty string, so callers never get null
				// from Justify.
				if (this["JUSTIFY"] == DBNull.Value || this["JUSTIFY"] == null)
					return string.Empty;
				else
				{
					// The stored text is turned back into bytes with the system default code page,
					// and those bytes are decoded as UTF-8. With Windows-1252 as the default, text
					// read as "Ã©" gives bytes C3 A9 and comes back as "é", while plain ASCII
					// passes unchanged. The setter stores the value as given, with no reverse
					// conversion.
					byte[] b = Encoding.Default.GetBytes(this["justify"].ToString());
					return Encoding.UTF8.GetString(b);
				}
			}
			set { this["JUSTIFY"] = value; }
		}

		protected override string[] ReadOnlyFields
		{
			get { return new string[] { "id" }; }
		}

		protected override string[] PrimaryKeyFields
		{
			get { return new string[] { "id" }; }
		}

		public override DataObject CreateNew()
		{
			return new RelLostManufactureGroup();
		}

		/// <summary>
		/// Busca o Lancamento preenchido.
		/// </summary>
		public Lost GetLost()
		{
			// Each call constructs a new Lost from the current LostId; nothing is cached here.
			return new Lost(this.LostId);
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<RelLostManufactureGroup> SelectAll()
		{
            RelLostManufactureGroup objRelLostManufactureGroup = new RelLostManufactureGroup();
			return objRelLostManufactureGroup.SelectInternal(new List<RelLostManufactureGroup>(), "select * from REL_LOST_MANUFACTURE_GROUP") as List<RelLostManufactureGroup>;
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<RelLostManufactureGroup> SelectAllByOperationId(long operationId)
		{
            RelLostManufactureGroup objRelLostManufactureGroup = new RelLostManufactureGroup();
			// Returns all relation rows that share the given OPERATION_ID, in no order the query
			// fixes.
			return
				objRelLostManufactureGroup.SelectInternal(new List<RelLostManufactureGroup>(),
					String.Format("select * from REL_LOST_MANUFACTURE_GROUP where OPERATION_ID = {0}", operationId)) as List
					<RelLostManufactureGroup>;
		}

		[DataObjectMethod(DataObjectMethodType.Insert)]
		public static RelLostManufactureGroup Insert(RelLostManufactureGroup r)
		{
			return r.Insert() as RelLostManufactureGroup;
		}

		[DataObjectMethod(DataObjectMethodType.Update)]
		public static RelLostManufactureGroup Update(RelLostManufactureGroup r)
		{
			return r.Update() as RelLostManufactureGroup;
		}

		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static void Delete(RelLostManufactureGroup r)
		{
			r.Delete();
		}

		/// <summary>
		/// Busca a partir do ID do Manipulado e do Lancamento.
		/// </summary>
		public static RelLostManufactureGroup GetFromLostManufactureGroup(long lngManufactureGroupID, long lngLostID)
		{
			RelLostManufactureGroup objRelLostManufactureGroup = new RelLostManufactureGroup();

			// The placeholders take the manufacture group id first and the lost id second,
			// matching the argument order. Id above zero afterwards counts as a match; otherwise
			// the method gives null.
			objRelLostManufactureGroup.SelectInternal("SELECT * FROM rel_lost_manufacture_group WHERE manufacture_group_id=? and lost_id = ?", lngManufactureGroupID, lngLostID);
			if (objRelLostManufactureGroup.Id > 0)
				return objRelLostManufactureGroup;
			else
				return null;

		}

		/// <summary>
		/// Retorna um DataObjectRow a partir do ID do Manipulado_Lancamento.
		/// </summary>
		public static DataObjectRow Select(long lngTransferManufactureGroupID)
		{
			// Returns the joined row only, because passing null skips copying values into an
			// object.
			return SelectAndLoad(lngTransferManufactureGroupID, null);
		}

		/// <summary>
		/// Retorna um DataObjectRow a partir do ID do Manipulado_Lancamento e preenche o objeto passado como referencia.
		/// </summary>
		public static DataObjectRow SelectAndLoad(long lngLostManufactureGroupID, RelLostManufactureGroup objRelLostManufactureGroup)
		{

			StringBuilder strSQL = new StringBuilder();

            strSQL.Append(" SELECT ");
            strSQL.Append(" mg.number as manufacture_group_number, mg.id as manufacture_group_id, ");
            strSQL.Append(" rlmg.prod_length as product_length, l.lost_date,rlmg.motive, ");
            strSQL.Append(" prod.full_name,prod.product_id,rlmg.id,rlmg.stock_length,rlmg.lost_id");

            strSQL.Append(" FROM ");
            strSQL.Append(" rel_lost_manufacture_group rlmg  ");
            // These inner joins drop the relation when its lost entry, manufacture group, product
            // view row or manufacture is absent, so such an id yields no row even though
            // rel_lost_manufacture_group holds it. The manufacture join contributes no column and
            // only filters.
            strSQL.Append("         INNER JOIN lost l ON (rlmg.lost_id=l.id ) ");
            strSQL.Append("         INNER JOIN manufacture_group mg ON (rlmg.manufacture_group_id=mg.id ) ");
            strSQL.Append("         INNER JOIN VW_PRODUCT_MANUFACTURE prod ON (mg.product_id=prod.product_id ) ");
            strSQL.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");

			// The id is appended as a number, so the query can match only the one row with that
			// primary key.
			strSQL.Append(" WHERE rlmg.id = ").Append(lngLostManufactureGroupID);

			DataObjectRow objDataObjectRow;

			// Serializes the read with any other code that locks DatabaseLock.SYNC_ROOT.
			lock (DatabaseLock.SYNC_ROOT)
			{
				objDataObjectRow = DataObjectRow.SelectSingle(strSQL.ToString());
			}

			// With a null target only the row is returned. Otherwise the row's columns are copied
			// onto the given object's properties, which changes that object in memory without
			// calling Update.
			if (objRelLostManufactureGroup != null)
			{
				// The direct casts such as (long) and (decimal) need the provider to return
				// exactly Int64 and Decimal for these columns, whereas the Convert calls accept
				// other numeric types.
				objRelLostManufactureGroup.Id = (long)objDataObjectRow["id"];
				// Null columns other than correction_id become 0, or false for Previous.
				objRelLostManufactureGroup.CorrectionID = objDataObjectRow["correction_id"] == DBNull.Value ? (long?)null : Convert.ToInt64(objDataObjectRow["correction_id"]);
				objRelLostManufactureGroup.ManufactureGroupId = (long)objDataObjectRow["manufacture_group_id"];
				objRelLostManufactureGroup.MeasureType = objDataObjectRow["measure_type"] == DBNull.Value ? 0 : Convert.ToInt64(objDataObjectRow["measure_type"]);
				objRelLostManufactureGroup.Previous = objDataObjectRow["previous"] != DBNull.Value  && Convert.ToBoolean(objDataObjectRow["previous"]);
				objRelLostManufactureGroup.ProductLength = (decimal)objDataObjectRow["product_length"];
				objRelLostManufactureGroup.LostId = (long)objDataObjectRow["lost_id"];
                objRelLostManufactureGroup.StockLength = objDataObjectRow["stock_length"] == DBNull.Value ? 0 : (decimal)objDataObjectRow["stock_length"];
                objRelLostManufactureGroup.Motive = Convert.ToInt64(objDataObjectRow["motive"]);
			}
			return objDataObjectRow;

		}

        /// <summary>
        /// Retorna um DataObjectRow a partir do ID do Manipulado_Lancamento e preenche o objeto passado como referencia.
        /// No select da chemistry, ele busca a descrição do manipulado na propria view
        /// </summary>
        public static DataObjectRow SelectChemistry(long lngLostManufactureGroupID, RelLostManufactureGroup objRelLostManufactureGroup)
        {

            StringBuilder strSQL = new StringBuilder();

            strSQL.Append(" SELECT ");
            strSQL.Append(" mg.number as manufacture_group_number, mg.id as manufacture_group_id, ");
            strSQL.Append(" rlmg.prod_length as product_length, l.lost_date, rlmg.motive, ");
            // Unlike SelectAndLoad, this query reads the product from
            // vw_prod_chemistry_manufacture and adds the manufacture group's own full name from
            // vw_manufacture_group_chemistry, plus measure_type and correction_id.
            strSQL.Append(" mgc.full_name as manufacture_group_full_name, ");
            strSQL.Append("rlmg.measure_type as measure_type, ");
            strSQL.Append(" prod.full_name, prod.product_id, rlmg.id, rlmg.correction_id, rlmg.stock_length, rlmg.lost_id ");
            strSQL.Append(" FROM ");
            strSQL.Append(" rel_lost_manufacture_group rlmg  ");
            strSQL.Append("         INNER JOIN lost l ON (rlmg.lost_id=l.id ) ");
            strSQL.Append("         INNER JOIN vw_manufacture_group_chemistry mgc ON (rlmg.manufacture_group_id=mgc.manufacture_group_id ) ");
            strSQL.Append("         INNER JOIN manufacture_group mg ON (rlmg.manufacture_group_id=mg.id ) ");
            strSQL.Append("         INNER JOIN vw_prod_chemistry_manufacture prod ON (mg.product_id=prod.product_id ) ");
            strSQL.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");

            strSQL.Append(" WHERE rlmg.id = ").Append(lngLostManufactureGroupID);

            DataObjectRow objDataObjectRow;

            lock (DatabaseLock.SYNC_ROOT)
            {
                objDataObjectRow = DataObjectRow.SelectSingle(strSQL.ToString());
            }

            if (objRelLostManufactureGroup != null)
            {
                // Fills the same fields as SelectAndLoad except Previous, which keeps whatever
                // value the target object already had.
                objRelLostManufactureGroup.Id = (long)objDataObjectRow["id"];
                objRelLostManufactureGroup.CorrectionID = objDataObjectRow["correction_id"] == DBNull.Value ? (long?)null : Convert.ToInt64(objDataObjectRow["correction_id"]);
                objRelLostManufactureGroup.ManufactureGroupId = (long)objDataObjectRow["manufacture_group_id"];
                objRelLostManufactureGroup.MeasureType = objDataObjectRow["measure_type"] == DBNull.Value ? 0 : Convert.ToInt64(objDataObjectRow["measure_type"]);
                objRelLostManufactureGroup.ProductLength = (decimal)objDataObjectRow["product_length"];
                objRelLostManufactureGroup.LostId = (long)objDataObjectRow["lost_id"];
                objRelLostManufactureGroup.StockLength = objDataObjectRow["stock_length"] == DBNull.Value ? 0 : (decimal)objDataObjectRow["stock_length"];
                objRelLostManufactureGroup.Motive = Convert.ToInt64(objDataObjectRow["motive"]);
            }
            return objDataObjectRow;

        }

		/// <summary>
		/// Busca o tamanho total lancado no manipulado, sem correcao, em lancamentos posteriores a uma data.
		/// </summary>
		public static DataObjectRow SelectLength(long lngManufactureGroupID, DateTime dtDate)
		{

			StringBuilder strSQL = new StringBuilder();

			strSQL.Append(" SELECT ");
			// When no row passes the filters, SQL SUM returns NULL, so product_length can come
			// back as DBNull rather than 0.
			strSQL.Append(" SUM(rlmg.prod_length) as product_length");
			
			strSQL.Append(" FROM ");
			strSQL.Append(" rel_lost_manufacture_group rlmg  ");
			strSQL.Append(" INNER JOIN lost l ON (rlmg.lost_id=l.id ) ");

			strSQL.Append(" WHERE (rlmg.manufacture_group_id = ").Append(lngManufactureGroupID).Append(")");
			// Only rows without a correction count, and the lost date must be strictly later than
			// dtDate. For example, rows of 2.5 and 1.5 after the date plus a corrected 3.0 sum to
			// 4.0.
			strSQL.Append(" AND (rlmg.correction_id is null)");
			strSQL.Append(" AND (l.lost_date > ?)");

			DataObjectRow objDataObjectRow = null;

			try
			{
				lock (DatabaseLock.SYNC_ROOT)
				{
					// dtDate is the only parameter and fills the single placeholder, because the
					// group id is already in the text.
					objDataObjectRow = DataObjectRow.SelectSingle(strSQL.ToString(), dtDate);
				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
			return objDataObjectRow;

		}

		/// <summary>
		/// Atualiza o tamanho do estoque no registro em REL_LOST_MANUFACTURE_GROUP.
		/// </summary>
		public static void UpdateStockLength(long lngID, decimal decStockLength)
		{

            // The parameters go stock length first and id second, matching the placeholder order.
            string sql = "update REL_LOST_MANUFACTURE_GROUP set STOCK_LENGTH = ? where ID = ?";

            lock (DatabaseLock.SYNC_ROOT)
            {
                // Writes straight to the table, so a RelLostManufactureGroup already loaded in
                // memory keeps its old StockLength until it is reloaded.
                DataObjectRow.ExecuteNonQuery(sql, decStockLength, lngID);
            }

		}

	}
}
