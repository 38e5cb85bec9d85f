/*
 * Maps one row of rel_inventory_manufacture_group onto a PsicoDataObject. Each row links an
 * inventory (balanço) to a manufacture group and holds a movement length, a stock length, a
 * measure type, a supplier and a justification. Properties read and write named columns through
 * the base indexer. Static methods build SQL, either as concatenated text or with positional ?
 * placeholders. They run it through a throwaway instance's
 * SelectInternal/InternalExecuteScalar/InternalExecuteNonQuery, or through the static
 * ExecuteScalar/DataSource/SelectSingle/Query helpers. Most static-helper calls run inside lock on
 * DatabaseLock.SYNC_ROOT, while the instance-based calls here do not. Inventories are filtered by
 * inventory_type: >=10 for balance lookups, and 0 for what the summaries call adjustments
 * (acertos).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// DataObject and the DataObjectMethod attributes below come from System.ComponentModel. They
    /// mark this class and its Select/Insert/Update/Delete statics for design-time data-source
    /// binding.
    /// </summary>
    [DataObject()]
    public class RelInventoryManufactureGroup: PsicoDataObject
    {

        /// <summary>
        /// The table name is handed to the base class, and every other member addresses columns of
        /// that same table.
        /// </summary>
        public RelInventoryManufactureGroup()
            : base("rel_inventory_manufacture_group")
        {
        }

        /// <summary>
        /// Fills this instance from the row with the given id through SelectInternal. The number is
        /// written directly into the SQL text.
        /// </summary>
        public RelInventoryManufactureGroup(long lngID)
            : this()
        {
            this.SelectInternal(string.Format("SELECT * FROM rel_inventory_manufacture_group where id={0}", lngID));
        }

        /// <summary>
        /// Chave primária da tabela
        /// </summary>
        public long Id
        {
            // Convert.ToInt64 maps a null reference to 0 but throws InvalidCastException on
            // DBNull.Value. So this getter, and the others without a guard, fail on a NULL column.
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }
        /// <summary>
        /// Referência à tabela de grupo de fabricação 
        /// </summary>
        public long ManufactureGroupId
        {
            get { return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]); }
            set { this["MANUFACTURE_GROUP_ID"] = value; }
        }
        /// <summary>
        /// Referência ao balanço onde este grupo foi cadastrado
        /// </summary>
        public long InventoryId
        {
            get { return Convert.ToInt64(this["INVENTORY_ID"]); }
            set { this["INVENTORY_ID"] = value; }
        }
        /// <summary>
        /// Fornecedor relacionado a este movimento
        /// </summary>
        public long SupplierId
        {
            // The property name differs from its column. It reads and writes SUPPLIER_COMPANY_ID.
            get { return Convert.ToInt64(this["SUPPLIER_COMPANY_ID"]); }
            set { this["SUPPLIER_COMPANY_ID"] = value; }
        }
        /// <summary>
        /// O estoque deste grupo de fabricação no ato do fechamento do balanco
        /// </summary>
        public decimal StockLength
        {
            get
            {
                // Both an absent value and a database NULL read as 0. A row without a stock length
                // therefore never throws here.
                if ((this["STOCK_LENGTH"] == null) || (this["STOCK_LENGTH"] == DBNull.Value))
                {
                    return 0;
                }
                return Convert.ToDecimal(this["STOCK_LENGTH"]);
            }
            set { this["STOCK_LENGTH"] = value; }
        }
        /// <summary>
        /// Tamanho da movimentação
        /// </summary>
        public decimal ProductLength
        {
            // Unlike StockLength there is no NULL guard, so a NULL PROD_LENGTH throws on read.
            get { return Convert.ToDecimal(this["PROD_LENGTH"]); }
            set { this["PROD_LENGTH"] = value; }
        }
        /// <summary>
        /// Unidade de medida desta comanda
        /// </summary>
        public long MeasureType
        {
            get 
            {
              // GetValue is given -1 as its fallback value for this column. The same fallback is
              // used for OperationType and MovimentationType.
              return GetValue<long>("MEASURE_TYPE", -1);            
            }
            set { this["MEASURE_TYPE"] = value; }
        }
        /// <summary>
        /// Justificativa de uma entrada ou saida
        /// </summary>
        public string Justify
        {
            get 
            {
                // NULL or missing text reads as string.Empty. The conversion below is skipped in
                // that case.
                if (this["JUSTIFY"] == DBNull.Value || this["JUSTIFY"] == null)
                {
                    return string.Empty;
                }
                // The stored string is turned into bytes with Encoding.Default and those bytes are
                // decoded as UTF-8. The result equals the stored text only where both encodings
                // produce the same bytes. Plain ASCII such as "ok" comes back unchanged. The
                // setter stores the value without any conversion.
                byte[] byteJustify = System.Text.Encoding.Default.GetBytes(this["justify"].ToString());
                return System.Text.Encoding.UTF8.GetString(byteJustify); 
            }
            set { this["JUSTIFY"] = value; }
        }
        /// <summary>
        /// Classificação terapêutica do produto
        /// </summary>
        public int ProductClass
        {
            // Convert.ToInt32 has the same NULL behaviour as the Int64 getters above.
            get { return Convert.ToInt32(this["PRODUCT_CLASS"]); }
            set { this["PRODUCT_CLASS"] = value; }
        }
        public long OperationType
        {
            get { return GetValue<long>("OPERATION_TYPE", -1); }
            set { this["OPERATION_TYPE"] = value; }
        }
        public long MovimentationType
        {
            get { return GetValue<long>("MOVIMENTATION_TYPE", -1); }
            set { this["MOVIMENTATION_TYPE"] = value; }
        }
        /// <summary>
        /// Tells the base class that id is not written by generated statements.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get { return new string[] { "id" }; }
        }
        /// <summary>
        /// The base class identifies a row by the single id column.
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { "id" }; }
        }

        /// <summary>
        /// Lets base-class code create empty instances of this exact type.
        /// </summary>
        public override DataObject CreateNew()
        {
            return new RelInventoryManufactureGroup();
        }

        /// <summary>
        /// Every call constructs a new Inventory loaded from the current InventoryId. Nothing is
        /// cached, so a changed InventoryId is picked up on the next call.
        /// </summary>
        public Inventory GetInventory()
        {
            return new Inventory(InventoryId);
        }

        /// <summary>
        /// Pegar o id do último balanço
        /// </summary>
        /// <returns>id do balanço</returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static long LastInventory()
        {
            StringBuilder sbSql = new StringBuilder();
            // Takes the highest id among inventories whose inventory_type is 10 or more. With no
            // such inventory MAX yields NULL, which the check below turns into 0.
            sbSql.Append("SELECT MAX(id) FROM inventory where inventory_type>=10");
            object objResult;
            lock (DatabaseLock.SYNC_ROOT)
            {
                // LastInventory is also called from inside another lock on the same object in
                // SelectTotalLengthByProduct. C# lock is re-entrant for the same thread, so the
                // nested acquire does not block.
                objResult = RelInventoryManufactureGroup.ExecuteScalar(sbSql.ToString());
            }
            if (objResult == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToInt64(objResult);
        }

        /// <summary>
        /// Pegar data o balanço pelo id
        /// </summary>
        /// <param name="lngId">id do balanço</param>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DateTime LastDateInventory(long lngId)
        {
            StringBuilder sbSql = new StringBuilder();
            // The id is concatenated into the SQL text. A NULL inventory_date is mapped to
            // DateTime.MinValue below.
            sbSql.Append("SELECT inventory_date FROM inventory where id=" + lngId);
            object objResult;
            lock (DatabaseLock.SYNC_ROOT)
            {
                objResult = RelInventoryManufactureGroup.ExecuteScalar(sbSql.ToString());
            }
            if (objResult == DBNull.Value)
            {
                return DateTime.MinValue;
            }
            return Convert.ToDateTime(objResult);
        }
        /// <summary>
        /// Consultar todas as movimentações divididas por grupos de fabricação
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind)
        {
            StringBuilder sbSql = new StringBuilder();
            // The two columns that the search text in strFind is matched against.
            string[] strFinds = { "p.name", "mg.number" };

            sbSql.Append(" SELECT ");
            // The limit and offset fragments go right after SELECT and before the column list.
            // They must stay in this position for the paging clause to be read correctly.
            sbSql.Append(SQLFormat.Limit(length));
            sbSql.Append(SQLFormat.OffSet(offset));
            sbSql.Append(" rimg.id as id,");
            sbSql.Append(" i.id as inventory_id,");
            sbSql.Append(" i.inventory_date as inventory_date,");
            sbSql.Append(" p.name as product_name,");
            sbSql.Append(" p.product_type as product_type,");
            sbSql.Append(" mg.number as number,");
            sbSql.Append(" rimg.prod_length as prod_length,");
            sbSql.Append(" rimg.measure_type as measure_type ");
            sbSql.Append(" FROM ");
            sbSql.Append(" rel_inventory_manufacture_group rimg");
            // Inner joins drop any relation row whose manufacture group, product or inventory is
            // missing.
            sbSql.Append("         INNER JOIN manufacture_group mg ON (rimg.manufacture_group_id=mg.id ) ");
            sbSql.Append("         INNER JOIN product p ON (mg.product_id=p.id ) ");
            sbSql.Append("         INNER JOIN inventory i ON (rimg.inventory_id=i.id ) ");
            // The search condition is built by SQLFormat.SuperLike from strFinds and strFind. The
            // two EnumSQLLogic values are passed in AND, OR order.
            sbSql.Append(" WHERE ").Append(SQLFormat.SuperLike(strFinds, strFind, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR));
            sbSql.Append(" ORDER BY p.name");

            lock (DatabaseLock.SYNC_ROOT)
            {
                return RelInventoryManufactureGroup.DataSource(sbSql.ToString());
            }
        }

        /// <summary>
        /// Consultar todas as movimentações divididas por grupos de fabricação
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind, long lngLastId)
        {
            // Same query as the three-argument overload, with two differences. It adds
            // mg.maturity_date to the columns. It keeps only rows of the inventory lngLastId that
            // have a positive prod_length.
            StringBuilder sbSql = new StringBuilder();
            string[] strFinds = { "p.Name", "mg.number" };

            sbSql.Append(" SELECT ");
            sbSql.Append(SQLFormat.Limit(length));
            sbSql.Append(SQLFormat.OffSet(offset));
            sbSql.Append(" rimg.id as id,");
            sbSql.Append(" i.id as inventory_id,");
            sbSql.Append(" i.inventory_date as inventory_date,");
            sbSql.Append(" p.name as product_name,");
            sbSql.Append(" p.product_type as product_type,");
            sbSql.Append(" mg.number as number,");
            sbSql.Append(" mg.maturity_date as maturity_date,");
            sbSql.Append(" rimg.prod_length as prod_length,");
            sbSql.Append(" rimg.measure_type as measure_type ");
            sbSql.Append(" FROM ");
            sbSql.Append(" rel_inventory_manufacture_group rimg");
            sbSql.Append("         INNER JOIN manufacture_group mg ON (rimg.manufacture_group_id=mg.id ) ");
            sbSql.Append("         INNER JOIN product p ON (mg.product_id=p.id ) ");
            sbSql.Append("         INNER JOIN inventory i ON (rimg.inventory_id=i.id ) ");
            // The fixed conditions come first and the SuperLike condition is joined to them with
            // AND. An id of 0 (as LastInventory returns when none exists) matches no inventory
            // row.
            sbSql.Append(" WHERE rimg.prod_length > 0 AND rimg.inventory_id = ").Append(lngLastId).Append(" AND ").Append(SQLFormat.SuperLike(strFinds, strFind, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR));
            sbSql.Append(" ORDER BY p.name");
            lock (DatabaseLock.SYNC_ROOT)
            {
                return RelInventoryManufactureGroup.DataSource(sbSql.ToString());
            }
        }

        /// <summary>
        /// Seleciona uma linha da tabela REL_INVENTORY_MANUFACTURE_GROUP pelo id
        /// </summary>
        /// <param name="objOldDataRow">this["id"]</param>
        /// <returns>DataRow(0)</returns>
        public static System.Data.DataRow SelectRow(System.Data.DataRow objOldDataRow)
        {
            // Only the id of the given row is used. The row is re-read from the database through
            // the long overload, so the result reflects stored values, not unsaved edits in
            // objOldDataRow.
            return RelInventoryManufactureGroup.SelectRow(Convert.ToInt64(objOldDataRow["id"]));
        }

        /// <summary>
        /// Seleciona uma linha da tabela REL_INVENTORY_MANUFACTURE_GROUP pelo id
        /// </summary>
        /// <param name="lngID">id da linha</param>
        /// <returns>DataRow(0)</returns>
        public static System.Data.DataRow SelectRow(long lngID)
        {
            string strSql = string.Format("SELECT * FROM rel_inventory_manufacture_group WHERE id={0}", lngID);
            DataSet dstOldDataSet;
            lock (DatabaseLock.SYNC_ROOT)
            {
                dstOldDataSet = RelInventoryManufactureGroup.DataSource(strSql);
            }

            // If no row has this id, Rows[0] throws IndexOutOfRangeException instead of returning
            // null.
            return dstOldDataSet.Tables[0].Rows[0];
        }

        /// <summary>
        /// Quantidade de registros
        /// </summary>
        public static int GetCount()
        {
            // The new instance exists only to reach the instance method InternalExecuteScalar.
            // This count is not taken under DatabaseLock.SYNC_ROOT.
            return Convert.ToInt32(new RelInventoryManufactureGroup().InternalExecuteScalar("SELECT COUNT(ID) FROM rel_inventory_manufacture_group"));
        }

        /// <summary>
        /// Quantidade de registros
        /// </summary>
        public static int GetCount(string strField, string strFindExpression)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT COUNT(ID) FROM rel_inventory_manufacture_group WHERE ");
            // The single-field SuperLike overload builds the whole WHERE condition, so the result
            // depends only on strField and strFindExpression.
            sbSql.Append(SQLFormat.SuperLike(strField, strFindExpression));

            return Convert.ToInt32(new RelInventoryManufactureGroup().InternalExecuteScalar(sbSql.ToString()));
        }

        /// <summary>
        /// Listar resultados com limitador
        /// </summary>
        public static List<RelInventoryManufactureGroup> SelectLimited(int offset, int limit)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            sbSql.Append(SQLFormat.Limit(limit));
            sbSql.Append(SQLFormat.OffSet(offset));
            // No ORDER BY is given, so which rows fall into a given offset/limit window is up to
            // the database.
            sbSql.Append("* FROM rel_inventory_manufacture_group");

            return new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(), sbSql.ToString()) as List<RelInventoryManufactureGroup>;
        }

        /// <summary>
        /// Listar resultados com restrição/offset/limit
        /// </summary>
        public static List<RelInventoryManufactureGroup> SelectWhere(string strField, string strFindExpression, int offset, int limit)
        {
            StringBuilder sbSql = new StringBuilder();
            sbSql.Append("SELECT ");
            // A space is inserted before the limit fragment here, unlike SelectLimited. The
            // generated SQL is otherwise the same shape.
            sbSql.Append(" ").Append(SQLFormat.Limit(limit));
            sbSql.Append(SQLFormat.OffSet(offset));
            sbSql.Append("* FROM rel_inventory_manufacture_group WHERE ");
            sbSql.Append(SQLFormat.SuperLike(strField, strFindExpression));

            return new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(), sbSql.ToString()) as List<RelInventoryManufactureGroup>;
        }
        /// <summary>
        /// Selecionar a quantidade de registros amparado um balanço
        /// </summary>
        /// <param name="lngInventoryId">id do balanço</param>
        public static int SelectInventoryCount(long lngInventoryId)
        {

            // Uses a ? placeholder, so lngInventoryId is bound as a parameter rather than
            // concatenated.
            string strSql = "SELECT count(id) FROM rel_inventory_manufacture_group WHERE inventory_id = ?";

            int i = Convert.ToInt32(new RelInventoryManufactureGroup().InternalExecuteScalar(strSql, lngInventoryId));
            return i;
        }
        /// <summary>
        /// Selecionar todos os produtos de um determinado balanço
        /// </summary>
        public static List<RelInventoryManufactureGroup> SelectInventory(long lngInventoryID)
        {
            StringBuilder sbsql = new StringBuilder();
            // Here the inventory id is concatenated into the text.
            // SelectAllAdjustmentsByInventoryId runs the same filter with a bound parameter.
            sbsql.Append("SELECT * FROM rel_inventory_manufacture_group WHERE inventory_id = " + lngInventoryID);
            return new RelInventoryManufactureGroup().
                SelectInternal(new List<RelInventoryManufactureGroup>(), sbsql.ToString()) as List<RelInventoryManufactureGroup>;
        }

        /// <summary>
        ///  Selecionar os lançamentos feitos neste balanço de um grupo de fabricação
        /// </summary>
        /// <param name="lngInventoryID">id do balanco</param>
        /// <param name="lngManufactureGroupId">id do grupo de fabricação</param>
        public static List<RelInventoryManufactureGroup> SelectInventory(long lngInventoryID, long lngManufactureGroupId)
        {
            StringBuilder sbsql = new StringBuilder();
            // The two placeholders are bound positionally: inventory id first, manufacture group
            // id second.
            sbsql.Append("SELECT * FROM rel_inventory_manufacture_group WHERE inventory_id = ? AND manufacture_group_id = ?");
            return new RelInventoryManufactureGroup().
                SelectInternal(new List<RelInventoryManufactureGroup>(), sbsql.ToString(), lngInventoryID, lngManufactureGroupId) as List<RelInventoryManufactureGroup>;
        }

        /// <summary>
        /// Sums prod_length of one product within one inventory, counting only inventories with
        /// inventory_type 10 or more, optionally narrowed to one manufacture group. The PROD_LENGTH
        /// alias matches the column that ProductLength reads, so the sum is read through that
        /// property. Other properties such as Id are not selected.
        /// </summary>
        public static RelInventoryManufactureGroup SelectToDetailsProduct(long lngInventoryID, long lngProductId, long lngManufactureGroupID)
        {
            StringBuilder sbsql = new StringBuilder();
            sbsql.Append("SELECT SUM(rimg.prod_length) AS PROD_LENGTH, i.inventory_date AS INVENTORY_DATE");
            sbsql.Append(" FROM rel_inventory_manufacture_group rimg");
            sbsql.Append(" INNER JOIN manufacture_group mg ON(mg.id = rimg.manufacture_group_id)");
            sbsql.Append(" INNER JOIN inventory i ON (i.id = rimg.inventory_id and i.inventory_type>=10)");
            sbsql.Append(" WHERE rimg.inventory_id = " + lngInventoryID
                                + " AND mg.product_id = " + lngProductId);
            // -1 is the value meaning "all manufacture groups of the product". Any other value,
            // including 0, adds the group condition. For example, 0 would match no group.
            if (lngManufactureGroupID != -1)
            {
                sbsql.Append(" AND mg.id = " + lngManufactureGroupID);
            }
            // All rows share one inventory and so one inventory_date. Grouping on it therefore
            // yields at most one row.
            sbsql.Append(" GROUP BY i.inventory_date");
            RelInventoryManufactureGroup objRelInventoryManufactureGroup = new RelInventoryManufactureGroup();
            objRelInventoryManufactureGroup.SelectInternal(sbsql.ToString());
            return objRelInventoryManufactureGroup;
        }

        public static DataSet SelectToProductId(long lngProductId)
        {
            // Passes -1, which the overload's > 0 test treats as no manufacture-group filter.
            return SelectToProductId(lngProductId, -1);
        }
        /// <summary>
        /// Selecionar as movimentações pelo produto de todos os balanços onde ele foi movimentado
        /// </summary>
        /// <param name="lngProductId">id do produto</param>
        /// <param name="lngManufactureGroupID">caso seja informado um grupo de fabricação especifico</param>
        public static DataSet SelectToProductId(long lngProductId, long lngManufactureGroupID)
        {
            // Returns movement-shaped rows for one product across confirmed inventories of type 10
            // or more with a positive length. Constant columns (OPERATION_TYPE 5, CORRECTION_ID 0,
            // PREVIOUS_LENGTH and CURRENT_LENGTH as DECIMAL(13,4) zero) give every row a fixed
            // column set. OPERATION carries inventory_type as text of at most two characters.
            StringBuilder sbSQL = new StringBuilder();
            List<object> lstParameters = new List<object>();
            sbSQL.Append(" SELECT");
            sbSQL.Append(" REL_INVENTORY_MANUFACTURE_GROUP.ID           AS ID,");
            sbSQL.Append(" 5                                            AS OPERATION_TYPE,");
            sbSQL.Append(" INVENTORY.INVENTORY_DATE                     AS OPERATION_DATE,");
            sbSQL.Append(" CAST(INVENTORY.INVENTORY_TYPE AS VARCHAR(2))    AS OPERATION,");
            sbSQL.Append(" MANUFACTURE_GROUP.NUMBER                     AS MANUFACTURE_GROUP_NUMBER,");
            sbSQL.Append(" REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH  AS PRODUCT_LENGTH,");
            sbSQL.Append(" MANUFACTURE_GROUP.PRODUCT_ID                 AS PRODUCT_ID,");
            sbSQL.Append(" MANUFACTURE_GROUP.ID                         AS MANUFACTURE_GROUP_ID,");
            sbSQL.Append(" 0                                            AS CORRECTION_ID,");
            sbSQL.Append(" CAST(0 AS DECIMAL(13,4))                     AS PREVIOUS_LENGTH,");
            sbSQL.Append(" CAST(0 AS DECIMAL(13,4))                     AS CURRENT_LENGTH");
            sbSQL.Append(" FROM REL_INVENTORY_MANUFACTURE_GROUP");
            sbSQL.Append(" INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_INVENTORY_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID");
            sbSQL.Append(" INNER JOIN INVENTORY ON INVENTORY.ID = REL_INVENTORY_MANUFACTURE_GROUP.INVENTORY_ID");
            sbSQL.Append(" WHERE MANUFACTURE_GROUP.PRODUCT_ID = ? AND REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH > 0 AND INVENTORY.CONFIRMED = 1 AND INVENTORY_TYPE>=10 ");
            // Parameters are added in the same order as the ? placeholders appear in the text. The
            // product id must therefore be added before the optional group id.
            lstParameters.Add(lngProductId);
            // Only a positive id adds the group filter. Both 0 and -1 return every manufacture
            // group of the product.
            if (lngManufactureGroupID > 0)
            {
                sbSQL.Append(" AND MANUFACTURE_GROUP.ID = ? ");
                lstParameters.Add(lngManufactureGroupID);
            }
            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataSource(sbSQL.ToString(), lstParameters.ToArray());
            }

        }

        /// <summary>
        /// Selecionar tudo
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelInventoryManufactureGroup> SelectAll()
        {
            // No WHERE and no ORDER BY: every relation row is loaded into memory in database
            // order.
            return new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(), "select * from rel_inventory_manufacture_group") as List<RelInventoryManufactureGroup>;
        }

        /// <summary>
        /// Selecionar tudo
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelInventoryManufactureGroup> SelectAll(long lngID)
        {
            // The list holds the single row with this id, or is empty when none exists.
            return new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(), "select * from rel_inventory_manufacture_group where id=" + lngID) as List<RelInventoryManufactureGroup>;
        }

        /// <summary>
        /// Inserir registro
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static RelInventoryManufactureGroup Insert(RelInventoryManufactureGroup r)
        {
            // Delegates to the instance Insert. The as cast yields null if the base returns an
            // object of another type.
            return r.Insert() as RelInventoryManufactureGroup;
        }

        /// <summary>
        /// Atualizar registro
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static RelInventoryManufactureGroup Update(RelInventoryManufactureGroup r)
        {
            // Same delegation and cast pattern as Insert, applied to the instance Update.
            return r.Update() as RelInventoryManufactureGroup;
        }

        /// <summary>
        /// Deletar registro
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(RelInventoryManufactureGroup r)
        {
            r.Delete();
        }

        /// <summary>
        /// Passing null makes SelectAndLoad return only the joined row without filling any object.
        /// </summary>
        public static DataObjectRow Select(long lngRelInventoryManufactureGroupID)
        {
            return SelectAndLoad(lngRelInventoryManufactureGroupID, null);
        }

        ///<summary>
        /// Selecionar um registro pelo id
        ///</summary>
        public static DataObjectRow SelectAndLoad(long lngRelInventoryManufactureGroupID, RelInventoryManufactureGroup objRelInventoryManufactureGroup)
        {
            // Reads one relation row joined with its inventory, manufacture group and the
            // VW_PRODUCT_MANUFACTURE view. Company is left-joined, so a row without a supplier is
            // still returned, with NULL supplier columns.
            StringBuilder strbSql = new StringBuilder();
            strbSql.Append(" SELECT ");
            strbSql.Append(" i.id as inventory_id, i.confirmed as confirmed, i.inventory_date as inventory_date, ");
            strbSql.Append(" prod.product_id, prod.full_name, prod.code_dcb as code_dcb, prod.product_class, ");
            strbSql.Append(" mg.number as manufacture_group_number, mg.id as manufacture_group_id, mg.maturity_date, mg.medicine_measure_type, ");
            strbSql.Append(" rimg.prod_length as product_length, rimg.measure_type, rimg.stock_length,rimg.justify, ");
            strbSql.Append(" rimg.id,rimg.movimentation_type, rimg.operation_type, ");

            strbSql.Append(" c.name as supplier_name, c.id as supplier_id ");

            strbSql.Append(" FROM ");
            strbSql.Append(" rel_inventory_manufacture_group rimg  ");
            strbSql.Append("         INNER JOIN inventory i ON (rimg.inventory_id=i.id ) ");
            strbSql.Append("         INNER JOIN manufacture_group mg ON (rimg.manufacture_group_id=mg.id ) ");
            strbSql.Append("         INNER JOIN VW_PRODUCT_MANUFACTURE prod ON (mg.product_id=prod.product_id ) ");
            strbSql.Append("         LEFT JOIN company c ON (rimg.supplier_company_id=c.id ) ");
            // The id is concatenated into the text. SelectSingle returns the one joined row for
            // it.
            strbSql.Append(" WHERE rimg.id = ").Append(lngRelInventoryManufactureGroupID);

            DataObjectRow objDataObjectRow;
            lock (DatabaseLock.SYNC_ROOT)
            {
                objDataObjectRow = SelectSingle(strbSql.ToString());
            }

            // The row's own fields are copied only when a target object is supplied. Product,
            // inventory-date and supplier-name columns stay available only in the returned row.
            if (objRelInventoryManufactureGroup != null)
            {
                // The direct (long) and (decimal) casts are unboxing conversions. They succeed
                // only when the provider returns exactly Int64 or Decimal, and throw on NULL.
                objRelInventoryManufactureGroup.Id = (long)objDataObjectRow["id"];
                objRelInventoryManufactureGroup.ManufactureGroupId = (long)objDataObjectRow["manufacture_group_id"];
                // NULL columns get explicit defaults: measure type 0, stock 0, supplier 0,
                // movement and operation type 1. These differ from the -1 that the getters fall
                // back to.
                objRelInventoryManufactureGroup.MeasureType = objDataObjectRow["measure_type"] == DBNull.Value ? 0 : Convert.ToInt64(objDataObjectRow["measure_type"]);
                objRelInventoryManufactureGroup.ProductLength = (decimal)objDataObjectRow["product_length"];
                objRelInventoryManufactureGroup.InventoryId = (long)objDataObjectRow["inventory_id"];
                objRelInventoryManufactureGroup.StockLength = objDataObjectRow["stock_length"] == DBNull.Value ? 0 : (decimal)objDataObjectRow["stock_length"];
                // supplier_id comes from the left-joined company. A supplier_company_id with no
                // matching company therefore also loads as 0.
                objRelInventoryManufactureGroup.SupplierId = objDataObjectRow["supplier_id"] == DBNull.Value ? 0 : (long)objDataObjectRow["supplier_id"];
                objRelInventoryManufactureGroup.MovimentationType = objDataObjectRow["movimentation_type"] == DBNull.Value ? 1 : Convert.ToInt64(objDataObjectRow["movimentation_type"]);
                objRelInventoryManufactureGroup.OperationType = objDataObjectRow["operation_type"] == DBNull.Value ? 1 : Convert.ToInt64(objDataObjectRow["operation_type"]);

                // The raw column text goes through the Justify setter. Reading the property back
                // applies the getter's re-encoding.
                objRelInventoryManufactureGroup.Justify = objDataObjectRow["justify"] == DBNull.Value ? string.Empty : Convert.ToString(objDataObjectRow["justify"]);
            }
            return objDataObjectRow;
        }

        ///<summary>
        /// Selecionar um registro pelo id com query para produtos quimicos
        ///</summary>
        public static DataObjectRow SelectAndLoadChemistry(long lngRelInventoryManufactureGroupID, RelInventoryManufactureGroup objRelInventoryManufactureGroup)
        {
            // Same loading pattern as SelectAndLoad, but joins vw_prod_chemistry_manufacture and
            // vw_supplier. The returned row names some columns differently: prod_length instead of
            // product_length, number instead of manufacture_group_number. It also adds
            // prod_supplier_company_id and therapeutic_use (rimg.product_class). Callers reading
            // the row must use these names.
            StringBuilder strbSql = new StringBuilder();
            strbSql.Append(" SELECT ");
            strbSql.Append(" i.id as inventory_id, i.confirmed as confirmed, i.inventory_date as inventory_date, ");
            strbSql.Append(" prod.full_name as full_name, prod.product_id, prod.product_class, ");
            strbSql.Append(" mg.number as number, mg.id as manufacture_group_id, mg.maturity_date, ");
            strbSql.Append(" rimg.supplier_company_id as prod_supplier_company_id, ");
            strbSql.Append(" rimg.prod_length as prod_length, rimg.measure_type as measure_type, rimg.stock_length, rimg.justify, ");
            strbSql.Append(" rimg.id, rimg.movimentation_type, rimg.operation_type, ");
            strbSql.Append(" rimg.product_class as therapeutic_use, ");
            strbSql.Append(" c.name_cnpj as supplier_name, c.id as supplier_id ");

            strbSql.Append(" FROM ");
            strbSql.Append(" rel_inventory_manufacture_group rimg ");
            strbSql.Append("         INNER JOIN inventory i ON ( rimg.inventory_id=i.id ) ");
            strbSql.Append("         INNER JOIN manufacture_group mg ON ( rimg.manufacture_group_id=mg.id ) ");
            strbSql.Append("         INNER JOIN vw_prod_chemistry_manufacture prod ON ( mg.product_id=prod.product_id ) ");
            strbSql.Append("         LEFT JOIN vw_supplier c ON (rimg.supplier_company_id=c.id ) ");
            strbSql.Append(" WHERE rimg.id = ").Append(lngRelInventoryManufactureGroupID);
            DataObjectRow objDataObjectRow;
            lock (DatabaseLock.SYNC_ROOT)
            {
                objDataObjectRow = SelectSingle(strbSql.ToString());
            }

            if (objRelInventoryManufactureGroup != null)
            {
                objRelInventoryManufactureGroup.Id = (long)objDataObjectRow["id"];
                objRelInventoryManufactureGroup.ManufactureGroupId = (long)objDataObjectRow["manufacture_group_id"];
                objRelInventoryManufactureGroup.MeasureType = objDataObjectRow["measure_type"] == DBNull.Value ? 0 : Convert.ToInt64(objDataObjectRow["measure_type"]);
                // Reads prod_length, the alias this query uses, rather than product_length as in
                // SelectAndLoad.
                objRelInventoryManufactureGroup.ProductLength = (decimal)objDataObjectRow["prod_length"];
                objRelInventoryManufactureGroup.InventoryId = (long)objDataObjectRow["inventory_id"];
                objRelInventoryManufactureGroup.StockLength = objDataObjectRow["stock_length"] == DBNull.Value ? 0 : (decimal)objDataObjectRow["stock_length"];
                objRelInventoryManufactureGroup.SupplierId = objDataObjectRow["supplier_id"] == DBNull.Value ? 0 : (long)objDataObjectRow["supplier_id"];
                objRelInventoryManufactureGroup.MovimentationType = objDataObjectRow["movimentation_type"] == DBNull.Value ? 1 : Convert.ToInt64(objDataObjectRow["movimentation_type"]);
                objRelInventoryManufactureGroup.OperationType = objDataObjectRow["operation_type"] == DBNull.Value ? 1 : Convert.ToInt64(objDataObjectRow["operation_type"]);

                // Justify is copied while ProductClass is not, even though the row carries it as
                // therapeutic_use.
                objRelInventoryManufactureGroup.Justify = objDataObjectRow["justify"] == DBNull.Value ? string.Empty : Convert.ToString(objDataObjectRow["justify"]);
            }
            return objDataObjectRow;
        }

        public static List<RelInventoryManufactureGroup> SelectDuplicated(long lngInventoryID)
        {
            // The subquery counts relation rows per manufacture group within this inventory, for
            // products with PRODUCT_TYPE 0 only. The outer join returns every row of groups
            // counted more than once. For example, group 7 with two rows in inventory 3 yields
            // both rows, and group 8 with one row yields none.
            return GenericSelect(@"SELECT RIMG.* FROM
   REL_INVENTORY_MANUFACTURE_GROUP RIMG
    INNER JOIN
        (SELECT REL_INVENTORY_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID, COUNT(REL_INVENTORY_MANUFACTURE_GROUP.ID) AS ID_COUNT
            FROM REL_INVENTORY_MANUFACTURE_GROUP
           INNER JOIN MANUFACTURE_GROUP ON REL_INVENTORY_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID = MANUFACTURE_GROUP.ID
           INNER JOIN PRODUCT ON MANUFACTURE_GROUP.PRODUCT_ID = PRODUCT.ID
           WHERE REL_INVENTORY_MANUFACTURE_GROUP.INVENTORY_ID = " + lngInventoryID + " AND PRODUCT.PRODUCT_TYPE = 0 " +
"GROUP BY REL_INVENTORY_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID) SEL_MG" +
"    ON (SEL_MG.MANUFACTURE_GROUP_ID = RIMG.MANUFACTURE_GROUP_ID)" +
"    AND (RIMG.INVENTORY_ID = " + lngInventoryID + ")" +
"    AND (SEL_MG.ID_COUNT > 1)");
        }
        /// <summary>
        ///  Registros com restrições do where
        /// </summary>
        public static List<RelInventoryManufactureGroup> GenericSelect(string query, params object[] args)
        {
            // args are bound to the ? placeholders of query in order. A query without placeholders
            // takes no args.
            return new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(), query, args) as List<RelInventoryManufactureGroup>;
        }

        /// <summary>
        /// Somar a movimentação total deste produto nas comandas de fabricação
        /// </summary>
        public static decimal SelectTotalLengthByProduct(long lngProductID)
        {
            // Sums movement lengths of one product over all its manufacture groups, in the latest
            // inventory of type 10 or more only.
            string strSql = "select sum(REL_INVENTORY_MANUFACTURE_GROUP.prod_length) from REL_INVENTORY_MANUFACTURE_GROUP ";
            strSql = strSql + " inner join MANUFACTURE_GROUP ";
            strSql = strSql + " on REL_INVENTORY_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID = MANUFACTURE_GROUP.ID ";
            strSql = strSql + " where MANUFACTURE_GROUP.PRODUCT_ID = ? and REL_INVENTORY_MANUFACTURE_GROUP.INVENTORY_ID = ?";
            object objResult;
            lock (DatabaseLock.SYNC_ROOT)
            {
                // LastInventory runs inside this lock. Its own lock on the same object is
                // re-entrant, so it does not deadlock. When no such inventory exists it returns 0,
                // which matches no rows.
                objResult = RelInventoryManufactureGroup.ExecuteScalar(strSql, lngProductID, LastInventory());
            }
            // SUM over no rows yields NULL, returned here as 0.
            if (objResult == DBNull.Value)
            {
                return 0;
            }
            return Convert.ToDecimal(objResult);
        }

        /// <summary>
        ///  Deleta os itens de um determinado inventário
        /// </summary>
        public static void DeleteFromInventory(long inventoryId)
        {
            // Removes every relation row of the given inventory. It is not taken under
            // DatabaseLock.SYNC_ROOT.
            new RelInventoryManufactureGroup().InternalExecuteNonQuery("DELETE FROM REL_INVENTORY_MANUFACTURE_GROUP WHERE INVENTORY_ID = ?", inventoryId);
        }

        /// <summary>
        /// Deleta os itens exceto deste inventário
        /// </summary>
        public static void DeleteFromInventoryBut(long inventoryId)
        {
            // Removes every relation row whose inventory differs from the given one, keeping only
            // that inventory's rows.
            new RelInventoryManufactureGroup().InternalExecuteNonQuery("DELETE FROM REL_INVENTORY_MANUFACTURE_GROUP WHERE INVENTORY_ID <> ?", inventoryId);
        }

        /// <summary>
        /// Seleciona todos os acertos de um determinado dia
        /// </summary>
        /// <param name="dtDate"></param>
        /// <returns>Total de acertos</returns>
        public static decimal SelectTotalAdjustmentsByDay(DateTime dtDate, long lngManufactureGroupID)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // COALESCE turns an empty sum into 0, so Convert.ToDecimal always receives a
                // number. Only inventories with inventory_type 0 dated exactly dtDate are summed.
                return Convert.ToDecimal(RelInventoryManufactureGroup.ExecuteScalar(@"  
                            select COALESCE (sum(rimg.PROD_LENGTH),0 )
                              from ( REL_INVENTORY_MANUFACTURE_GROUP rimg
                                 INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0))
                                 WHERE  rimg.MANUFACTURE_GROUP_ID = ?  and i.inventory_date = ?
                            ", lngManufactureGroupID, dtDate));
            }
        }

        /// <summary>
        /// Seleciona todos os acertos de um determinado dia
        /// </summary>
        /// <returns>Acertos do dia</returns>
        public static List<RelInventoryManufactureGroup> SelectAdjustmentsByDay(DateTime dtDate, long lngManufactureGroupID)
        {
            // Returns the rows whose lengths SelectTotalAdjustmentsByDay sums, using the same
            // filter and placeholder order.
            return new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(), @"  select rimg.* from REL_INVENTORY_MANUFACTURE_GROUP rimg
                                 INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0)
                                 WHERE  rimg.MANUFACTURE_GROUP_ID = ?  and i.inventory_date = ?", lngManufactureGroupID, dtDate) as List<RelInventoryManufactureGroup>;
        }

        /// <summary>
        /// Exclui todos os acertos de um determinado dia
        /// </summary>
        /// <param name="dtDate">Data</param>
        public static decimal DeleteAllAdjustmentsByDay(DateTime dtDate, long lngManufactureGroupID)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Deletes the group's rows whose inventory has inventory_type 0 on dtDate. The
                // statement runs through ExecuteScalar, and its result is converted to decimal and
                // returned.
                return Convert.ToDecimal(RelInventoryManufactureGroup.ExecuteScalar(@"
                            DELETE  FROM  REL_INVENTORY_MANUFACTURE_GROUP rimg
                            WHERE  rimg.MANUFACTURE_GROUP_ID = ? AND rimg.inventory_id in 
                                 (
                                 SELECT i.id FROM inventory i 
                                 WHERE  i.inventory_date = ? AND i.inventory_type=0
                                 )
                           ", lngManufactureGroupID, dtDate));
            }
        }

        /// <summary>
        /// Delete acertos em um determinado período
        /// </summary>
        /// <param name="startDate">Data de ínicio do período</param>
        /// <param name="endDate">Data final do período</param>
        /// <returns>Results of delete call</returns>
        public static bool DeleteAllAdjustmentsByPeriod(DateTime startDate, DateTime endDate)
        {
            long[] arrayResult = null;
            // Loads the matching rows first, because their ids are needed to build the delete
            // statement. Both date bounds are inclusive. This query runs outside
            // DatabaseLock.SYNC_ROOT.
            List<RelInventoryManufactureGroup> table =
                    Query<RelInventoryManufactureGroup>(@"select * FROM  REL_INVENTORY_MANUFACTURE_GROUP rimg
                                                            WHERE  rimg.inventory_id in
                                                                    (
                                                                    SELECT i.id FROM inventory i
                                                                    WHERE  i.inventory_date >= ? AND i.inventory_date <= ? AND  i.inventory_type=0
                                                                    )
                                                            ", startDate, endDate);
            // Aggregate without a seed throws on an empty sequence, so the id list is built only
            // when rows exist.
            if (table.Count > 0)
            {
                arrayResult = table.Select(x => x.Id)
                                    .ToArray();
                // Joins the ids into a comma-separated list. For example, ids 4, 9 and 12 give
                // DELETE FROM REL_INVENTORY_MANUFACTURE_GROUP WHERE ID IN (4, 9, 12).
                string strResultIds = table.Select(x => x["ID"].ToString())
                                    .Aggregate((a, b) => a + ", " + b);
                string strSql =
                        string.Format("DELETE FROM REL_INVENTORY_MANUFACTURE_GROUP WHERE ID IN ({0})", strResultIds);
                lock (DatabaseLock.SYNC_ROOT)
                {
                    ExecuteScalar(strSql);
                }
            }
            // arrayResult is assigned only inside the branch above. It stays null when no
            // adjustment fell in the period.
            return arrayResult.IsNotNull();
        }

        /// <summary>
        /// Identifica se o período selecionado teve sido feito um acerto 
        /// de balanço para remover o acerto.
        /// </summary>
        public static bool IsChangeStock(DateTime dtStartDate, DateTime dtEndDate)
        {
            #region "Verifica se foram realizados acertos no estoque"
            // Groups by rimg.id, so each group is a single row and HAVING keeps rows whose own
            // prod_length is non-zero. The method reports whether any adjustment (inventory_type
            // 0) with a non-zero length lies within the inclusive date range.
            string strSql = @"SELECT sum(prod_length),rimg.id 
                              FROM   rel_inventory_manufacture_group rimg 
                                        INNER JOIN inventory i on (i.id=rimg.inventory_id and i.inventory_type=0 )
                              WHERE  ? <= i.inventory_date AND  i.inventory_date <= ?
                              GROUP BY rimg.id
                              HAVING sum(prod_length)<>0
                ";
            try
            {
                lock (DatabaseLock.SYNC_ROOT)
                {
                    if (DataObjectRow.Select(strSql, dtStartDate, dtEndDate).Count > 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            #endregion

            return false;
        }

        public static bool HaveIncompleteJustify(DateTime initialDate)
        {
            // Looks at adjustment rows from initialDate.Date onwards, with the time part stripped,
            // whose justify is NULL or empty.
            object objResult = new RelInventoryManufactureGroup()
                .InternalExecuteScalar(@"select r.* from rel_inventory_manufacture_group r inner join inventory i on (r.inventory_id=i.id and i.inventory_type=0 )
                                         where (justify is null or justify = '') and i.inventory_date >= ?;", initialDate.Date);
            // A null scalar yields false. Otherwise the value, converted with To<int>, must exceed
            // 0.
            return objResult != null && objResult.To<int>() > 0;
        }

        public static List<RelInventoryManufactureGroup> SelectWhenNotHaveJustify()
        {
            // Unlike HaveIncompleteJustify there is no date limit. The WHERE applies to
            // adjustments of every date.
            return new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(), @"select r.* 
                              from rel_inventory_manufacture_group r inner join inventory i on (r.inventory_id=i.id and i.inventory_type=0 )
                              where justify is null or justify = '' ") as List<RelInventoryManufactureGroup>;
        }

        /// <summary>
        ///     Incrementar justificativa.
        /// </summary>
        public static void IncreaseJustify(long lngID, string strJustify)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Appends strJustify to the existing text. If justify is NULL or empty the prefix
                // is '', otherwise it is the old text plus a line break. For example, "A" followed
                // by "B" gives "A" CR LF "B", and NULL followed by "B" gives "B". The C# string
                // turns \r\n into real CR and LF characters inside the SQL literal.
                ExecuteNonQuery("UPDATE rel_inventory_manufacture_group SET justify = IIF((justify IS NULL) OR (justify=''),'',justify || '\r\n') || ? WHERE id= ?"
                    , strJustify, lngID);
            }
        }

        /// <summary>
        ///  Selecionar pelo id do produto
        /// </summary>
        public static List<RelInventoryManufactureGroup> SelectFromProdId(long lngInventoryId, long lngProductId)
        {
            // The product id is bound first because its placeholder sits in the subquery before
            // the inventory placeholder. This is the reverse of the method's parameter order.
            return new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(),
                                                                     @"SELECT REL.* FROM REL_INVENTORY_MANUFACTURE_GROUP REL INNER JOIN 
                                (SELECT * FROM MANUFACTURE_GROUP WHERE PRODUCT_ID = ?) MG ON REL.MANUFACTURE_GROUP_ID = MG.ID 
                                 WHERE REL.INVENTORY_ID = ?", lngProductId, lngInventoryId) as List<RelInventoryManufactureGroup>;
        }

        /// <summary>
        ///  Selecionar pelo id do grupo de fabricação
        /// </summary>
        public static List<RelInventoryManufactureGroup> SelectFromManGroupId(long lngInventoryId, long lngMaufactureGroupId)
        {
            // Placeholders are bound as manufacture group then inventory, again reversed relative
            // to the parameters.
            return new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(),
                                                                     @"SELECT * FROM REL_INVENTORY_MANUFACTURE_GROUP REL WHERE REL.MANUFACTURE_GROUP_ID = ? AND REL.INVENTORY_ID = ?",
                                                                     lngMaufactureGroupId, lngInventoryId) as List<RelInventoryManufactureGroup>;
        }
        /// <summary>
        ///  Verificar se o grupo selecionado é uma duplicata.
        /// </summary>
        public static bool VerifyDuplicity(long lngInventoryId, long lngRelInventoryManufactureGroupId, long lngManufactureGroupId)
        {
            // Finds other rows with a positive length for the same inventory and group. Since
            // manufacture_group_id is already required to be equal, the NOT clause reduces to
            // excluding the row with the given id. For example, rows 10 and 11 of group 5 in
            // inventory 2: checking 10 finds 11 and returns true. An id matching no row, such as 0
            // for an unsaved row, compares against all of them.
            var relInventoryManufacture = new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(),
                                                                     @"SELECT * FROM rel_inventory_manufacture_group rimg WHERE rimg.inventory_id=? AND rimg.manufacture_group_id=? AND rimg.prod_length > 0 AND NOT (rimg.id=? AND rimg.manufacture_group_id=?)",
                                                                     lngInventoryId, lngManufactureGroupId, lngRelInventoryManufactureGroupId, lngManufactureGroupId) as List<RelInventoryManufactureGroup>;
            return relInventoryManufacture != null && relInventoryManufacture.Count > 0;
        }

        /// <summary>
        /// Selecionar os lançamentos de um balanço
        /// </summary>
        public static List<RelInventoryManufactureGroup> SelectAllAdjustmentsByInventoryId(long inventoryId)
        {
            return new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(),
                                                                     @"SELECT * FROM REL_INVENTORY_MANUFACTURE_GROUP WHERE INVENTORY_ID = ?",
                                                                     inventoryId) as List<RelInventoryManufactureGroup>;
        }

        /// <summary>
        /// Busca registros semelhantes ao objeto passado como parametro
        /// </summary>
        /// <param name="objNewRelInventoryManufactureGroup">Objeto RelInventoryManufactureGroup com as informações semelhantes a serem buscadas</param>
        /// <returns>Registro RelInventoryManufactureGroup caso exista, caso contrário 'null'</returns>
        public static RelInventoryManufactureGroup SelectSimilar(RelInventoryManufactureGroup objNewRelInventoryManufactureGroup)
        {
            // Parameters are added right after each condition is appended, keeping them aligned
            // with the ? placeholders.
            List<object> parammeters = new List<object>();
            StringBuilder stbSqlBase = new StringBuilder();

            stbSqlBase.Append("SELECT rimg.* FROM REL_INVENTORY_MANUFACTURE_GROUP rimg");

            // PROD_LENGTH
            stbSqlBase.Append(" WHERE rimg.PROD_LENGTH = ? ");
            parammeters.Add(objNewRelInventoryManufactureGroup.ProductLength);

            // INVENTORY_ID
            stbSqlBase.Append(" AND rimg.inventory_id = ? ");
            parammeters.Add(objNewRelInventoryManufactureGroup.InventoryId);

            // MEASURE_TYPE
            stbSqlBase.Append(" AND rimg.MEASURE_TYPE = ? ");
            // MeasureType is read through its getter. An unset measure therefore takes GetValue's
            // fallback of -1 and is matched literally.
            parammeters.Add(objNewRelInventoryManufactureGroup.MeasureType);

            // MANUFACTURE_GROUP_ID
            stbSqlBase.Append(" AND rimg.MANUFACTURE_GROUP_ID = ? ");
            parammeters.Add(objNewRelInventoryManufactureGroup.ManufactureGroupId);

            // All four values must match exactly. Decimal equality on PROD_LENGTH means 1.5 and
            // 1.50 compare equal, but 1.5 and 1.49 do not.
            List<RelInventoryManufactureGroup> lstResults = new RelInventoryManufactureGroup().SelectInternal(new List<RelInventoryManufactureGroup>(), stbSqlBase.ToString(), parammeters.ToArray()) as List<RelInventoryManufactureGroup>;

            if ((lstResults != null) && (lstResults.Count > 0))
            {
                // With several matches and no ORDER BY, which row comes first is up to the
                // database.
                return lstResults[0];
            }

            return null;
        }
    }


}
