/*
 * Read-only data object over the VW_CHEMISTRY view, with typed accessors for its columns and
 * static query methods for grid pages, page counts, detail listings, correction lists and
 * validation lookups. SelectToGridView and GetPagesCount both build their SQL through
 * MakeSqlToGridView. Grid results and page counts are memoized in two static dictionaries keyed by
 * a string of the call's parameters and guarded by mobjSyncObject. Cached values are returned
 * until ResetSelectToGridViewCache clears both. Most database calls run inside
 * DatabaseLock.SYNC_ROOT, so queries from different threads are serialized.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib;
using System.Diagnostics;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
   /// <summary>
   /// Binds to the VW_CHEMISTRY view through the base constructor; it declares no primary-key or
   /// read-only fields, and every column property only has a getter.
   /// </summary>
   [DataObject]
   public class ViewChemistry : PsicoDataObject
   {
       #region Constructor
       /// <summary>
       /// Default constructor
       /// </summary>
       public ViewChemistry()
           : base("VW_CHEMISTRY")
       {
       }
       #endregion

       #region Fields
       /// <summary>
       /// Field Id
       /// </summary>
       public Int64 Id
       {
           // Unlike CorrectionId, these accessors do not special-case DBNull; Convert.ToInt64 and
           // Convert.ToDateTime throw InvalidCastException on a DBNull column value.
           get { return Convert.ToInt64(this["ID"]); }
       }
       
       public Int64 TopMessageID
       {
           get { return Convert.ToInt64(this["top_message_id"]); }
       }
       
       public Int16 OperationType
       {
           get { return this["OPERATION_TYPE"].To<Int16>(); }
       }
       
       /// <summary>
       /// Field OperationDate
       /// </summary>
       public DateTime OperationDate
       {
           get { return Convert.ToDateTime(this["OPERATION_DATE"]); }
       }
       /// <summary>
       /// Field ProductId
       /// </summary>
       public Int64 ProductId
       {
           get { return Convert.ToInt64(this["PRODUCT_ID"]); }
       }
       /// <summary>
       /// Property Operation
       /// </summary>
       /// <remarks>Table: Movimentações [OPERATION] </remarks>
       public String Operation
       {
           get { return Convert.ToString(this["OPERATION"]); }
       }

       public Int64 DocumentNumber
       {
           get { return Convert.ToInt64(this["DOCUMENT_NUMBER"]); }
       }

       /// <summary>
       /// Property ProductName
       /// </summary>
       /// <remarks>Table: Produtos [PRODUCT_NAME] </remarks>
       public String ProductName
       {
           get { return Convert.ToString(this["PRODUCT_NAME"]); }
       }
       /// <summary>
       /// Propert ManufactureGroupNumber
       /// </summary>
       public String ManufactureGroupNumber
       {
           get { return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER"]); }
       }
       /// <summary>
       /// Porpert ProductLength
       /// </summary>
       public Decimal ProductLength
       {
           get { return Convert.ToDecimal(this["PRODUCT_LENGTH"]); }
       }
       /// <summary>
       /// Porpert ManufactureGroupId
       /// </summary>
       public Int64 ManufactureGroupID
       {
           get { return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]); }
       }
       /// <summary>
       /// Porpert CorrectionId
       /// </summary>
       public Int64 CorrectionId
       {
           // A NULL CORRECTION_ID is reported as 0, so 0 stands for a row without a correction.
           get { return (this["CORRECTION_ID"] == DBNull.Value) ? 0 : Convert.ToInt64(this["CORRECTION_ID"]); }
       }
       protected override string[] ReadOnlyFields
       {
           // Empty array: no column is flagged as read-only.
           get { return new string[] { }; }
       }
       protected override string[] PrimaryKeyFields
       {
           // Empty array: no primary-key columns are declared for the view.
           get { return new string[]{}; }
       }
       #endregion


       #region overrides
       /// <summary>
       /// Creates new instance of data object
       /// </summary>
       /// <returns>New instance of data object</returns>
       public override DataObject CreateNew()
       {
           return new ViewChemistry();
       }

       /// <summary>
       /// Keyed by the formatted parameter string; the stored DataSet reference itself is handed
       /// back, so callers with equal keys share one DataSet object. SelectToGridView and
       /// SelectToGridViewCorrection both write here.
       /// </summary>
       static readonly Dictionary<string, DataSet> mobjSelectToGridViewCache = new Dictionary<string, DataSet>();
       /// <summary>
       /// Page counts keyed by rows per page, filter, date ticks and the 30-day flag; offset and
       /// length are not part of this key.
       /// </summary>
       static readonly Dictionary<string, int> mobjGetPagesCountCache = new Dictionary<string, int>();

       [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
       public static DataSet SelectToGridView(int offset, int length, string strFind, DateTime startDate, DateTime endDate, bool isShownMovimentationsWithMore30Days)
       {
           string strSql;
           List<object> objParams;
           // Example: offset 20, length 10, find "abc" and the flag false give
           // "20_10_abc_<startTicks>_<endTicks>_False"; a null find formats as an empty segment.
           string key = string.Format("{0}_{1}_{2}_{3}_{4}_{5}", offset, length, strFind, startDate.Ticks, endDate.Ticks, isShownMovimentationsWithMore30Days);
           // Lookup and store use separate lock sections, so two threads missing the same key both
           // run the query; the later store simply overwrites through the indexer.
           lock (mobjSyncObject)
           {
               if (mobjSelectToGridViewCache.ContainsKey(key))
               {
                   return mobjSelectToGridViewCache[key];
               }
           }

           strSql = string.Empty;
           objParams = new List<object>();
           // With offset and length both 0 the helper builds a count query instead of a page, so
           // SelectToGridView(0, 0, ...) returns a one-value count DataSet.
           MakeSqlToGridView(ref strSql, ref objParams, strFind, startDate, endDate, isShownMovimentationsWithMore30Days, offset, length);

           DataSet result;
           lock (DatabaseLock.SYNC_ROOT)
           {
               result = DataObjectRow.DataSource(strSql, objParams.ToArray());
           }

           lock (mobjSyncObject)
           {
               // The indexer is used rather than Add, so a concurrent insert of the same key does
               // not throw.
               mobjSelectToGridViewCache[key] = result;
           }
           return result;
       }

       public static List<ViewChemistry> SelectAll()
       {
           ViewChemistry objDataObject = new ViewChemistry();
           // The as cast yields null if SelectInternal returns another type; this method passes
           // that null straight to the caller.
           return objDataObject.SelectInternal(new List<ViewChemistry>(), "SELECT * FROM VW_CHEMISTRY") as List<ViewChemistry>;
       }

       [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
       public static List<ViewChemistry> SelectByMessageId(long messageId)
       {
           ViewChemistry objDataObject = new ViewChemistry();
           return objDataObject.SelectInternal(new List<ViewChemistry>(), "SELECT * FROM VW_CHEMISTRY WHERE top_message_id = ?", messageId) as List<ViewChemistry>;
       }

       [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
       public static List<ViewChemistry> SelectByInterval(DateTime startDate, DateTime endDate)
       {
           ViewChemistry objDataObject = new ViewChemistry();
           // Both bounds are inclusive; rows come ordered by date, then operation type.
           var enumerable = objDataObject.SelectInternal(new List<ViewChemistry>(), "SELECT * FROM VW_CHEMISTRY WHERE ((OPERATION_DATE >= ?) AND (OPERATION_DATE <= ?)) ORDER BY OPERATION_DATE, OPERATION_TYPE", startDate, endDate) as List<ViewChemistry>;
           var lista = new List<ViewChemistry>();
           // A null result from the as cast becomes an empty list, so callers never get null here.
           if (enumerable != null)
           {
               lista.AddRange(enumerable);
           }
           return lista;
       }

       /// <summary>
       /// Recupera a quantidade de páginas que será mostrada
       /// </summary>
       /// <param name="rowsPerPage">Número de linhas que terá por página</param>
       /// <returns>Número de páginas calculadas a partir do filtro</returns>
       public static int GetPagesCount(int rowsPerPage, string filter, DateTime startDate, DateTime endDate, bool isShownMovimentationsWithMore30Days)
       {

           // Key contains a combination of the parameters
           string key = string.Format(
               "{0}_{1}_{2}_{3}_{4}",
               rowsPerPage,
               filter,
               startDate.Ticks,
               endDate.Ticks,
               isShownMovimentationsWithMore30Days);

           // Counts are cached separately from grid pages, but both are cleared together by
           // ResetSelectToGridViewCache.
           lock (mobjSyncObject)
           {
               if (mobjGetPagesCountCache.ContainsKey(key))
               {
                   return mobjGetPagesCountCache[key];
               }
           }

           ViewChemistry objViewChemistry = new ViewChemistry();
           string strSql = string.Empty;
           List<object> objParams = new List<object>();
           // Offset and length of 0 make the helper emit count(vw.id) with no ORDER BY, so the
           // scalar is the number of matching rows.
           MakeSqlToGridView(ref strSql, ref objParams, filter, startDate, endDate, isShownMovimentationsWithMore30Days, 0, 0);

           // The scalar row count is converted to int and turned into a page count for rowsPerPage
           // by DataObjectUtils.
           var result = (int)DataObjectUtils.CalculatePagesCount(Convert.ToInt32(objViewChemistry.InternalExecuteScalar(strSql, objParams.ToArray())), rowsPerPage);

           lock (mobjSyncObject)
           {
               mobjGetPagesCountCache[key] = result;
           }

           return result;
       }

       /// <summary>
       /// Retorna a menor data de movimentação ,faz esta consulta depois que abrem uma nova janela em busca de lançamentos no passado
       /// </summary>
       /// <returns>Data do primeiro lançamento</returns>
       public static DateTime GetFistMovimentationDate()
       {
           object objValue;
           lock (DatabaseLock.SYNC_ROOT)
           {
               // MIN over an empty view yields NULL, which arrives as DBNull and becomes
               // DateTime.MinValue below.
               objValue = DataObjectRow.ExecuteScalar("SELECT MIN(operation_date) FROM VW_CHEMISTRY");
           }

           if (objValue == null || objValue == DBNull.Value)
               return DateTime.MinValue;

           Debug.Assert(objValue != null);
           return Convert.ToDateTime(objValue);
       }

       [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
       public static DataSet SelectToGridViewCorrection(int offset, int length, string strFind, DateTime startDate, DateTime endDate, int intMovimentationType)
       {
           // This key formats the dates with their default string form and adds the movimentation
           // type; it lands in the same dictionary as SelectToGridView keys.
           string key = string.Format("{0}_{1}_{2}_{3}_{4}_{5}", offset, length, strFind, startDate, endDate, intMovimentationType);
           lock (mobjSyncObject)
           {
               if (mobjSelectToGridViewCache.ContainsKey(key))
               {
                   return mobjSelectToGridViewCache[key];
               }
           }

           //Monta a lógica de filtro
           StringBuilder strSqlBuilder = new StringBuilder();
           // Columns matched against the search text, the same set MakeSqlToGridView uses.
           string[] vstrCamposLike = { "OPERATION", "PRODUCT_NAME", "MANUFACTURE_GROUP_NUMBER", "DOCUMENT_NUMBER" };

           strSqlBuilder.Append(" SELECT ");
           // Limit and offset are always emitted here, even when zero, unlike MakeSqlToGridView
           // which switches to a count query.
           strSqlBuilder.Append(SQLFormat.Limit(length));
           strSqlBuilder.Append(SQLFormat.OffSet(offset));
           strSqlBuilder.Append(" * FROM VW_CHEMISTRY ");
           strSqlBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(vstrCamposLike, strFind,
                                                                      SQLFormat.EnumSQLLogic.OR,
                                                                      SQLFormat.EnumSQLLogic.AND)).Append(" AND ");
           // These two placeholders, and the OPERATION_TYPE one after them, take in order the
           // startDate, endDate and intMovimentationType arguments bound at the DataSource call.
           strSqlBuilder.Append(" OPERATION_DATE >= ? AND OPERATION_DATE <= ?");
           // Only rows that have a correction are listed. The third parameter is compared with
           // OPERATION_TYPE.
           strSqlBuilder.Append(" AND OPERATION_TYPE = ? AND CORRECTION_ID IS NOT NULL");
           // Newest first; ID breaks ties between rows with equal dates.
           strSqlBuilder.Append(" ORDER BY OPERATION_DATE DESC, ID DESC");

           string strSql = strSqlBuilder.ToString();
           DataSet result;
           lock (DatabaseLock.SYNC_ROOT)
           {
               result = DataObjectRow.DataSource(strSql, startDate, endDate, intMovimentationType);
           }

           lock (mobjSyncObject)
           {
               mobjSelectToGridViewCache[key] = result;
           }
           return result;
       }

       /// <summary>
       /// Both caches are cleared under one lock so a page list and its page count are reset
       /// together.
       /// </summary>
       public static void ResetSelectToGridViewCache()
       {
           lock (mobjSyncObject)
           {
               mobjSelectToGridViewCache.Clear();
               mobjGetPagesCountCache.Clear();
           }
       }

       [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
       public static DataSet SelectToDetailsAbove(long lngProductId, DateTime startDate, long lngManufactureGroupID)
       {
           StringBuilder strSqlBuilder = new StringBuilder();

           strSqlBuilder.Append(" SELECT ");
           strSqlBuilder.Append(" * FROM VW_CHEMISTRY ");
           // Strictly after startDate; the product id is written into the SQL text as a number,
           // while the date is bound as a parameter.
           strSqlBuilder.Append(" WHERE OPERATION_DATE > ? AND PRODUCT_ID = " + lngProductId);

           //para mostrar em ordem crescente mostra incluindo o grupo anterior
           if (lngManufactureGroupID != -1 && lngManufactureGroupID != -2)
           {
               strSqlBuilder.Append(" AND MANUFACTURE_GROUP_ID = " + lngManufactureGroupID);
           }

           // With -2 rows are grouped by MANUFACTURE_GROUP_ID descending before date; every other
           // value sorts by date and ID only.
           strSqlBuilder.Append((lngManufactureGroupID != -2) ? " ORDER BY OPERATION_DATE DESC, ID DESC" : " ORDER BY MANUFACTURE_GROUP_ID DESC, OPERATION_DATE DESC, ID DESC");

           string strSql = strSqlBuilder.ToString();

           lock (DatabaseLock.SYNC_ROOT)
           {
               return DataObjectRow.DataSource(strSql, startDate);
           }
       }

       [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
       public static DataSet SelectToDetailsBelow(long lngProductId, DateTime startDate)
       {
           StringBuilder strSqlBuilder = new StringBuilder();

           strSqlBuilder.Append(" SELECT ");
           strSqlBuilder.Append(" * FROM VW_CHEMISTRY ");
           // On or before startDate, the complement of the strictly-after condition in
           // SelectToDetailsAbove.
           strSqlBuilder.Append(" WHERE OPERATION_DATE <= ? AND PRODUCT_ID = " + lngProductId);

           strSqlBuilder.Append(" ORDER BY OPERATION_DATE DESC, ID DESC");

           string strSql = strSqlBuilder.ToString();

           lock (DatabaseLock.SYNC_ROOT)
           {
               return DataObjectRow.DataSource(strSql, startDate);
           }
       }

       [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
       public static DataSet SelectToDetailsBelow(long lngProductId, DateTime startDate, long lngManufactureGroupID)
       {
           StringBuilder strSqlBuilder = new StringBuilder();

           strSqlBuilder.Append(" SELECT ");
           strSqlBuilder.Append(" * FROM VW_CHEMISTRY ");
           strSqlBuilder.Append(" WHERE OPERATION_DATE <= ? AND PRODUCT_ID = " + lngProductId);

           // Only -1 drops the group filter here; -2 is treated as a real group id.
           if (lngManufactureGroupID != -1)
           {
               strSqlBuilder.Append(" AND MANUFACTURE_GROUP_ID = " + lngManufactureGroupID);
           }

           // Dates run ascending while ID runs descending, unlike the other detail queries.
           strSqlBuilder.Append(" ORDER BY OPERATION_DATE ASC, ID DESC");

           string strSql = strSqlBuilder.ToString();

           lock (DatabaseLock.SYNC_ROOT)
           {
               return DataObjectRow.DataSource(strSql, startDate);
           }
       }

       /// <summary>
       /// Retorna os lançamentos do produto e os critérios de lançamentos do mesmo
       /// </summary>
       /// <param name="lngProductId">Id do Produto pesquisado</param>
       /// <param name="lngManufactureGroupID">Id do grupo de fabricação</param>
       /// <returns>DataSet com os lançamentos do produto</returns>
       public static DataSet SelectToProductId(long lngProductId, long lngManufactureGroupID)
       {
           List<object> objParams = new List<object>();
           StringBuilder sql = new StringBuilder();

           sql.Append(" SELECT ");
           sql.Append(" ID,");
           sql.Append(" OPERATION_TYPE,");
           sql.Append(" OPERATION_DATE,");
           sql.Append(" OPERATION,");
           sql.Append(" MANUFACTURE_GROUP_NUMBER,");
           sql.Append(" PRODUCT_LENGTH,");
           sql.Append(" PRODUCT_ID,");
           sql.Append(" MANUFACTURE_GROUP_ID,");
           sql.Append(" CORRECTION_ID,");
           // PREVIOUS_LENGTH and CURRENT_LENGTH come back as zero in every row; the SQL only
           // creates them as DECIMAL(13,4) columns in the result.
           sql.Append(" CAST(0 AS DECIMAL(13,4)) AS PREVIOUS_LENGTH,");
           sql.Append(" CAST(0 AS DECIMAL(13,4)) AS CURRENT_LENGTH");
           sql.Append(" FROM VW_CHEMISTRY ");
           sql.Append(" WHERE PRODUCT_ID = ?");
           objParams.Add(lngProductId);

           // Only a positive group id filters; 0 or any negative value returns all groups of the
           // product.
           if (lngManufactureGroupID > 0)
           {
               sql.Append(" AND  MANUFACTURE_GROUP_ID=?  ");
               objParams.Add(lngManufactureGroupID);
           }
           sql.Append(" ORDER BY OPERATION_DATE DESC, ID DESC");

           lock (DatabaseLock.SYNC_ROOT)
           {
               return DataObjectRow.DataSource(sql.ToString(), objParams.ToArray());
           }
       }


       /// <summary>
       /// Recupera a linha com o informado
       /// </summary>
       /// <param name="objOldDataRow">Datarow com os dados a ser recuperado do banco de dados</param>
       /// <returns>Datarow com os dados do banco de dados</returns>
       public static DataRow SelectRow(DataRow objOldDataRow)
       {
           DataSet objDataSet;
           lock (DatabaseLock.SYNC_ROOT)
           {
               // Rows are looked up by the pair ID and operation_type; Rows[0] throws
               // IndexOutOfRangeException when no row matches.
               objDataSet = DataObjectRow.DataSource("SELECT * FROM VW_CHEMISTRY WHERE ID = ? AND operation_type = ?", objOldDataRow["id"], objOldDataRow["operation_type"]);
           }
           return objDataSet.Tables[0].Rows[0];
       }

       /// <summary>
       /// METODO TEMPORARIO
       /// </summary>
       /// <param name="id"></param>
       /// <param name="opType"></param>
       /// <returns></returns>
       public static DataRow SelectRow(long id, string opType)
       {
           DataSet objDataSet;
           lock (DatabaseLock.SYNC_ROOT)
           {
               // Same lookup as the DataRow overload, with the operation type passed as a string
               // parameter.
               objDataSet = DataObjectRow.DataSource("SELECT * FROM VW_CHEMISTRY WHERE ID = ? AND operation_type = ?", id, opType);
           }
           return objDataSet.Tables[0].Rows[0];
       }

       /// <summary>
       /// Retorna a ultima data de movimentação
       /// </summary>
       /// <returns>Data do ultimo lançamento</returns>
       public static DateTime GetLastOperationDate()
       {

           // Returns the OPERATION_DATE of the newest row, using FIRST 1 with a descending sort.
           return Convert.ToDateTime(
               new ViewChemistry().InternalExecuteScalar("SELECT FIRST 1 OPERATION_DATE FROM VW_CHEMISTRY ORDER BY OPERATION_DATE DESC")
               );
       }

       /// <summary>
       /// Método responsável por retornar os dados das entradas, usado pela alteração de compras, onde precisa verificar 
       /// se os valores alterados podem causar saldo negativo
       /// </summary>
       /// <param name="manGroupId"></param>
       /// <param name="prodId"></param>
       /// <param name="initialDate"></param>
       /// <returns></returns>
       public static List<DataObjectRow> SelectForValidationAlterPurchase(long manGroupId, long prodId, DateTime initialDate)
       {
           lock (DatabaseLock.SYNC_ROOT)
           {
               // Returns rows of one product and group strictly after initialDate, in
               // chronological order with ID as tie-break.
               return DataObjectRow.Select(
                   "SELECT * FROM VW_CHEMISTRY WHERE ( MANUFACTURE_GROUP_ID = ? AND PRODUCT_ID = ? AND OPERATION_DATE > ? ) ORDER BY OPERATION_DATE ASC, ID;",
                   manGroupId, prodId, initialDate
                   );
           }
       }

       /// <summary>
       /// Writes the finished SQL into strSQL and appends parameters to objParams without clearing
       /// it, so the caller passes a fresh list; parameters are added in placeholder order: start
       /// date, end date, then the optional cutoff.
       /// </summary>
       private static void MakeSqlToGridView(ref string strSQL, ref List<object> objParams, string strFind, DateTime startDate, DateTime endDate, bool isShownMovimentationsWithMore30Days, int offset, int length)
       {
           StringBuilder strSqlBuilder = new StringBuilder();

           string[] vstrCamposLike = { "OPERATION", "PRODUCT_NAME", "MANUFACTURE_GROUP_NUMBER", "DOCUMENT_NUMBER" };
           strSqlBuilder.Append(" SELECT ");

           // A positive length or offset selects a page of full rows; both zero selects only the
           // row count.
           if (length > 0 || offset > 0)
           {
               strSqlBuilder.Append(SQLFormat.Limit((long)length));
               strSqlBuilder.Append(SQLFormat.OffSet((long)offset));
               strSqlBuilder.Append(" vw.* ");
           }
           else
           {
               strSqlBuilder.Append(" count(vw.id) ");
           }

           strSqlBuilder.Append("FROM VW_CHEMISTRY vw  ");
           strSqlBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(vstrCamposLike, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND)).Append(" AND ");
           strSqlBuilder.Append(" OPERATION_DATE >= ?  AND OPERATION_DATE <= ? ");

           objParams.Add(startDate);
           objParams.Add(endDate);

           // When the flag is false a third lower bound of 31 days before today at midnight is
           // added, so the effective start is the later of startDate and that cutoff. DateTime.Now
           // is not in either cache key, so a cached result keeps the cutoff from when it was
           // built.
           if (isShownMovimentationsWithMore30Days == false)
           {
               strSqlBuilder.Append(" AND  OPERATION_DATE >= ? ");
               objParams.Add(DateTime.Now.AddDays(-31).Date);

           }

           // Only the paged form is ordered; a count query needs no ORDER BY.
           if (length > 0 || offset > 0)
           {
               strSqlBuilder.Append(" ORDER BY OPERATION_DATE DESC, OPERATION_TYPE DESC, ID DESC");
           }

           string strSql = strSqlBuilder.ToString();
           strSQL = strSql;
       }
       #endregion
       #region locks
       /// <summary>
       /// Guards both static caches; it is separate from DatabaseLock.SYNC_ROOT, so cache lookups
       /// do not wait on running queries.
       /// </summary>
       private static readonly object mobjSyncObject = new object();
       #endregion

   }
}
