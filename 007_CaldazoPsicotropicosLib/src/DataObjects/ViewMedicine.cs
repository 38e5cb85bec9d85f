/*
 * Reads stock movements from the VW_MEDICINE view: each row wraps one movement, and static methods
 * run parameterised SQL for grid pages, page counts, per-product detail lists and single rows. The
 * grid queries and both GetPagesCount overloads keep their results in two static dictionaries
 * keyed by their arguments; entries stay until ResetSelectToGridViewCache clears both. Cache reads
 * and writes lock mobjSyncObject, and most database calls lock DatabaseLock.SYNC_ROOT. A cache
 * miss checks under one lock, queries outside it and stores under a second lock, so two threads
 * can run the same query and the later result replaces the earlier one. ViewMedicineCreated only
 * builds a four-branch UNION ALL query as a string and returns it without running it.
 */
using System;
using System.Collections.Generic;

using System.Text;
using System.Data;

using System.ComponentModel;

using Bridevan.Biblioteca.DatabaseLib.DataObject;


namespace Caldazo.Psicotropicos.Lib.DataObjects
{

    /// <summary>
    /// Marked with the System.ComponentModel DataObject attribute, and its select methods carry
    /// DataObjectMethod, so data-source designers can list them; instances are built by the base
    /// class from VW_MEDICINE rows.
    /// </summary>
    [DataObject]
    public class ViewMedicine : PsicoDataObject
    {
        /// <summary>
        /// Holds the DataSets returned by SelectToGridView and SelectToGridViewCorrection, keyed by
        /// each call's formatted arguments; both methods share it, and entries are removed only by
        /// ResetSelectToGridViewCache.
        /// </summary>
        private static readonly Dictionary<string, DataSet> mobjSelectToGridViewCache = new Dictionary<string, DataSet>();
        /// <summary>
        /// Holds the page counts computed by both GetPagesCount overloads, keyed by their formatted
        /// arguments; it is cleared together with the grid cache.
        /// </summary>
        private static readonly Dictionary<string, int> mobjGetPagesCountCache = new Dictionary<string, int>();
        /// <summary>
        /// Guards only the two cache dictionaries; database access is serialised separately through
        /// DatabaseLock.SYNC_ROOT.
        /// </summary>
        private static readonly object mobjSyncObject = new object();

        /// <summary>
        /// Passes the view name to the base class, which the inherited InternalExecuteScalar and
        /// SelectInternal calls then run against.
        /// </summary>
        public ViewMedicine()
            : base("VW_MEDICINE")
        {
        }

        #region Public Properties

        public Int64 Id
        {
            // Convert.ToInt64 throws on DBNull, so this and the other non-string getters need a
            // value in their column; the Convert.ToString getters return an empty string instead.
            get { return Convert.ToInt64(this["ID"]); }
        }

        public Int64 TopMessageId
        {
            get { return Convert.ToInt64(this["top_message_id"]); }
        }

        public Int16 OperationType
        {
            get { return this["OPERATION_TYPE"].To<Int16>(); }
        }

        public DateTime OperationDate
        {
            get { return Convert.ToDateTime(this["OPERATION_DATE"]); }
        }

        public String Operation
        {
            get { return Convert.ToString(this["OPERATION"]); }
        }

        public Int64 DocumentNumber
        {
            get { return Convert.ToInt64(this["DOCUMENT_NUMBER"]); }
        }

        public String ProductName
        {
            get { return Convert.ToString(this["PRODUCT_NAME"]); }
        }

        public Int64 ProductId
        {
            get { return Convert.ToInt64(this["PRODUCT_ID"]); }
        }

        public String ManufactureGroupNumber
        {
            get { return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER"]); }
        }

        public Int64 ManufactureGroupId
        {
            get { return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]); }
        }

        public Decimal ProductLength
        {
            get { return Convert.ToDecimal(this["PRODUCT_LENGTH"]); }
        }
        /// <summary>
        /// Unlike the other getters, this one maps a missing correction to 0, so callers can't tell
        /// a NULL CORRECTION_ID from a stored 0.
        /// </summary>
        public Int64 CorrectionId
        {
            get
            {

                // The DBNull check has to come first because Convert.ToInt64(DBNull.Value) throws
                // InvalidCastException.
                if (this["CORRECTION_ID"] == DBNull.Value)
                    return 0;
                return Convert.ToInt64(this["CORRECTION_ID"]);
            }
        }

        #endregion


        #region Public Static Methods

        /// <summary>
        /// Returns one page of rows that have a correction, within an inclusive date range and of
        /// one OPERATION_TYPE, and caches the DataSet under all six arguments.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridViewCorrection(int offset, int length, String strFind, DateTime startDate, DateTime endDate, Int32 intMovimentationType)
        {
            // The dates go into the key through their default string form, not through Ticks as in
            // SelectToGridView, so two dates that format the same text share a cache entry.
            String strStatementKey = String.Format("{0}_{1}_{2}_{3}_{4}_{5}", offset, length, strFind, startDate, endDate, intMovimentationType);
            // A hit returns the same DataSet object that was cached, so any change a caller makes
            // to it is seen by later callers with the same key.
            lock (mobjSyncObject)
            {
                if (mobjSelectToGridViewCache.ContainsKey(strStatementKey))
                    return mobjSelectToGridViewCache[strStatementKey];
            }


            StringBuilder sbSQL = new StringBuilder();

            // These four columns are the ones searched for strFind.
            String[] strArryColumns = { "OPERATION", "PRODUCT_NAME", "MANUFACTURE_GROUP_NUMBER", "DOCUMENT_NUMBER" };

            sbSQL.Append(" SELECT ");
            // The limit and offset fragments go straight after SELECT and before the column list.
            sbSQL.Append(SQLFormat.Limit(length));
            sbSQL.Append(SQLFormat.OffSet(offset));
            sbSQL.Append(" * FROM VW_MEDICINE ");

            // The filter expression is followed by AND. The date and type placeholders come after
            // anything SuperLike adds, and their values are passed in that order.
            sbSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(strArryColumns, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND)).Append(" AND ");
            // Both date bounds are inclusive; startDate and endDate fill these placeholders in
            // that order.
            sbSQL.Append(" OPERATION_DATE >= ? AND OPERATION_DATE <= ?");
            // Here intMovimentationType is compared with OPERATION_TYPE, while SelectToGridView
            // binds the same-named argument to PRODUCT_CLASS.
            sbSQL.Append(" AND OPERATION_TYPE = ? AND CORRECTION_ID IS NOT NULL");
            sbSQL.Append(" ORDER BY OPERATION_DATE DESC, ID DESC");

            string strSQL = sbSQL.ToString();
            DataSet objDataSet;

            // The parameters are passed positionally as startDate, endDate, intMovimentationType,
            // matching the three placeholders in order.
            lock (DatabaseLock.SYNC_ROOT)
            {
                objDataSet = DataObjectRow.DataSource(strSQL, startDate, endDate, intMovimentationType);
            }

            // Only a successful query reaches this store; if DataSource throws, nothing is cached
            // and the next call queries again.
            lock (mobjSyncObject)
            {
                mobjSelectToGridViewCache[strStatementKey] = objDataSet;
            }

            return objDataSet;
        }

        /// <summary>
        /// Counts the rows SelectToGridView would list for the same filter, dates, product class
        /// and 30-day setting, and turns that count into a page count for rowsPerPage, caching the
        /// result.
        /// </summary>
        public static int GetPagesCount(int rowsPerPage, String filter, DateTime startDate,
                                         DateTime endDate, bool blnPrevious, Int32 intMovimentationType
                                         , bool isShownMovimentationsWithMore30Days)
        {
            // The key uses Ticks for the dates and has seven parts, while the other GetPagesCount
            // overload builds a five-part key in the same dictionary.
            String strStatementKey = String.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}", rowsPerPage, filter,
                                                    startDate.Ticks, endDate.Ticks, blnPrevious,
                                                    intMovimentationType, isShownMovimentationsWithMore30Days);
            lock (mobjSyncObject)
            {
                if (mobjGetPagesCountCache.ContainsKey(strStatementKey))
                    return mobjGetPagesCountCache[strStatementKey];
            }

            // The instance exists only to reach the inherited InternalExecuteScalar; it holds no
            // row.
            ViewMedicine objViewMedicine = new ViewMedicine();

            String strSQL = String.Empty;
            List<Object> objParamsList = new List<Object>();

            // Offset 0 and length 0 make MakeSqlToGridView build its count(vw.id) form instead of
            // a page select, with the same WHERE clause and parameters as the grid.
            MakeSqlToGridView(ref strSQL, ref objParamsList, filter, startDate, endDate, blnPrevious, intMovimentationType, isShownMovimentationsWithMore30Days, 0, 0, rowsPerPage);

            object[] objParams = objParamsList.ToArray();

            // The scalar count goes through Convert.ToInt32 and then
            // DataObjectUtils.CalculatePagesCount with rowsPerPage; the result is cast to int
            // before caching.
            int result = (int)DataObjectUtils.CalculatePagesCount(Convert.ToInt32(objViewMedicine.InternalExecuteScalar(strSQL, objParams)), rowsPerPage);

            lock (mobjSyncObject)
            {
                mobjGetPagesCountCache[strStatementKey] = result;
            }
            return result;

        }

        /// <summary>
        /// Returns one page of grid rows for a text filter, an inclusive date range, a
        /// PRODUCT_CLASS value and the 30-day setting; offset and length select the page, and the
        /// DataSet is cached under all eight arguments.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, String strFind,
                                                DateTime startDate, DateTime endDate, bool blnPrevious, int intMovimentationType
                                                , bool isShownMovimentationsWithMore30Days)
        {
            // Every argument that changes the SQL or its parameters is in the key, so changing any
            // of them, for example the page offset, gives a separate cache entry.
            String strStatementKey = String.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}_{7}", offset, length, strFind,
                                                    startDate.Ticks, endDate.Ticks, blnPrevious, intMovimentationType
                                                    , isShownMovimentationsWithMore30Days);
            lock (mobjSyncObject)
            {
                if (mobjSelectToGridViewCache.ContainsKey(strStatementKey))
                    return mobjSelectToGridViewCache[strStatementKey];
            }

            // MakeSqlToGridView assigns strSQL and appends the parameters to this list, in the
            // same order as its placeholders.
            String strSQL = String.Empty;
            List<Object> objParamsList = new List<Object>();

            // A positive offset or length selects the page form with ORDER BY; a call with both 0
            // would get the count query instead, so page requests need length > 0.
            MakeSqlToGridView(ref strSQL, ref objParamsList, strFind, startDate, endDate, blnPrevious, intMovimentationType, isShownMovimentationsWithMore30Days, offset, length, 0);

            object[] objParams = objParamsList.ToArray();

            DataSet objDataSet;

            // The DataSet comes back while the shared database lock is held and is cached only
            // after the lock is released.
            lock (DatabaseLock.SYNC_ROOT)
            {
                objDataSet = DataObjectRow.DataSource(strSQL, objParams);
            }

            lock (mobjSyncObject)
            {
                mobjSelectToGridViewCache[strStatementKey] = objDataSet;
            }

            return objDataSet;
        }

        /// <summary>
        /// Empties both caches at once, so pages and page counts can't come from different reads;
        /// after data changes it must be called or cached results keep being returned.
        /// </summary>
        public static void ResetSelectToGridViewCache()
        {
            lock (mobjSyncObject)
            {
                mobjSelectToGridViewCache.Clear();
                mobjGetPagesCountCache.Clear();
            }
        }

        /// <summary>
        /// Lists movements of one product strictly after startDate; together with
        /// SelectToDetailsBelow, which takes dates up to and including startDate, each row falls on
        /// exactly one side.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToDetailsAbove(Int64 lngProductId, DateTime startDate, Int64 lngManufactureGroupID)
        {
            StringBuilder sbSQL = new StringBuilder();
            List<Object> objParamsList = new List<Object>();

            sbSQL.Append(" SELECT ");
            sbSQL.Append(" * FROM VW_MEDICINE ");
            // startDate and lngProductId are added to the parameter list in the same order as
            // these two placeholders.
            sbSQL.Append(" WHERE OPERATION_DATE > ? AND PRODUCT_ID = ?");
            objParamsList.Add(startDate);
            objParamsList.Add(lngProductId);

            // Both -1 and -2 mean all manufacture groups; any other value, 0 included, filters on
            // that exact MANUFACTURE_GROUP_ID.
            if (lngManufactureGroupID != -1 && lngManufactureGroupID != -2)
            {
                sbSQL.Append(" AND MANUFACTURE_GROUP_ID = ?");
                objParamsList.Add(lngManufactureGroupID);
            }

            // With -2 the rows are grouped by descending MANUFACTURE_GROUP_ID before the date
            // order; otherwise newest first, with ties broken by higher ID.
            sbSQL.Append(lngManufactureGroupID != -2 ? " ORDER BY OPERATION_DATE DESC, ID DESC" : " ORDER BY MANUFACTURE_GROUP_ID DESC, OPERATION_DATE DESC , ID DESC");

            string strSQL = sbSQL.ToString();

            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(strSQL, objParamsList.ToArray());
            }
        }

        /// <summary>
        /// Lists movements of one product on or before startDate in ascending date order, the
        /// counterpart of SelectToDetailsAbove.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToDetailsBelow(Int64 lngProductId, DateTime startDate, Int64 lngManufactureGroupID)
        {
            StringBuilder sbSQL = new StringBuilder();
            List<Object> objParamsList = new List<Object>();

            sbSQL.Append(" SELECT ");
            sbSQL.Append(" * FROM VW_MEDICINE ");
            // The upper bound is inclusive here, while the Above query uses a strict greater-than,
            // so a row dated exactly startDate appears only in this list.
            sbSQL.Append(" WHERE OPERATION_DATE <= ? AND PRODUCT_ID = ?");
            objParamsList.Add(startDate);
            objParamsList.Add(lngProductId);

            // Only -1 skips the group filter here; -2 is treated as a real group id, unlike in
            // SelectToDetailsAbove.
            if (lngManufactureGroupID != -1)
            {
                sbSQL.Append(" AND MANUFACTURE_GROUP_ID = ?");
                objParamsList.Add(lngManufactureGroupID);
            }

            // Dates ascend but ties on the same date still put the higher ID first.
            sbSQL.Append(" ORDER BY OPERATION_DATE ASC, ID DESC");

            string strSQL = sbSQL.ToString();

            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(strSQL, objParamsList.ToArray());
            }

        }

        /// <summary>
        /// Group 0 means no group filter, because the overload below adds one only for ids above
        /// zero.
        /// </summary>
        public static DataSet SelectToProductId(Int64 lngProductId)
        {
            return SelectToProductId(lngProductId, 0);
        }

        /// <summary>
        /// Returns a fixed column list for one product, newest first, with an optional
        /// manufacture-group filter.
        /// </summary>
        public static DataSet SelectToProductId(Int64 lngProductId, Int64 lngManufactureGroupID)
        {
            List<Object> objParamsList = new List<object>();

            StringBuilder sbSQL = new StringBuilder();

            sbSQL.Append(" SELECT ");
            sbSQL.Append(" ID,");
            sbSQL.Append(" OPERATION_TYPE,");
            sbSQL.Append(" OPERATION_DATE,");
            sbSQL.Append(" OPERATION,");
            sbSQL.Append(" MANUFACTURE_GROUP_NUMBER,");
            sbSQL.Append(" PRODUCT_LENGTH,");
            sbSQL.Append(" PRODUCT_ID,");
            sbSQL.Append(" MANUFACTURE_GROUP_ID,");
            sbSQL.Append(" CORRECTION_ID,");
            // PREVIOUS_LENGTH and CURRENT_LENGTH don't exist in the view; they are constant 0
            // columns, so the returned table already has both names.
            sbSQL.Append(" 0 AS PREVIOUS_LENGTH,");
            sbSQL.Append(" 0 AS CURRENT_LENGTH");
            sbSQL.Append(" FROM VW_MEDICINE ");
            sbSQL.Append(" WHERE PRODUCT_ID = ?");

            objParamsList.Add(lngProductId);

            // Any group id of 0 or below, including -1, returns every group of the product.
            if (lngManufactureGroupID > 0)
            {
                sbSQL.Append(" AND  MANUFACTURE_GROUP_ID=?  ");

                objParamsList.Add(lngManufactureGroupID);
            }

            sbSQL.Append(" ORDER BY OPERATION_DATE DESC, ID DESC");

            string strSQL = sbSQL.ToString();



            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(strSQL, objParamsList.ToArray());
            }
        }

        #endregion
        #region Public Methods


        /// <summary>
        /// True when the page count for this previous flag and product class is positive, using 50
        /// rows per page and an empty filter.
        /// </summary>
        public static bool HasMovimentations(bool isPrev, Int32 movType)
        {
            // isPrev is passed both as blnPrevious and as isBlockedShown, so asking about previous
            // movements also counts blocked ones.
            return GetPagesCount(50, "", isPrev, movType, isPrev) > 0;
        }

        /// <summary>
        /// Counts pages of movements whose PREVIOUS flag matches, of one PRODUCT_CLASS and dated no
        /// later than the first inventory, optionally leaving out messages that are validated or
        /// accepted.
        /// </summary>
        public static int GetPagesCount(int rowsPerPage, String filter,
                                                  bool blnPrevious, Int32 intMovimentationType
                                                  , bool isBlockedShown)
        {

            // The first inventory date is read from the database on every call, even when the
            // count then comes from the cache.
            DateTime objInitialDate = Inventory.SelectDateFromFirstInventory();
            // Five-part key without dates; it shares mobjGetPagesCountCache with the seven-part
            // overload above.
            String strStatementKey = String.Format("{0}_{1}_{2}_{3}_{4}", rowsPerPage, filter,
                                     blnPrevious, intMovimentationType, isBlockedShown);

            lock (mobjSyncObject)
            {
                if (mobjGetPagesCountCache.ContainsKey(strStatementKey))
                    return mobjGetPagesCountCache[strStatementKey];
            }

            var objViewMedicine = new ViewMedicine();

            var sbSql = new StringBuilder();
            // The filter columns differ from the grid's: TOP_MESSAGE_ID replaces
            // MANUFACTURE_GROUP_NUMBER.
            String[] strArryColumns = { "TOP_MESSAGE_ID", "OPERATION", "PRODUCT_NAME", "DOCUMENT_NUMBER" };
            sbSql.Append(" SELECT COUNT(ID) FROM VW_MEDICINE ");
            sbSql.Append(" WHERE ").Append(SQLFormat.SuperLike(strArryColumns, filter, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND)).Append(" AND ");
            // Placeholders in order: PREVIOUS, PRODUCT_CLASS, then the upper date bound, which is
            // inclusive of the first inventory date.
            sbSql.Append(" PREVIOUS = ? AND PRODUCT_CLASS = ? AND OPERATION_DATE <= ?");
            // When blocked rows are hidden, a row is counted if both flags are NULL or both differ
            // from 1; a row with only one of the flags NULL matches neither branch, since
            // comparing NULL with 1 is not true.
            if (!isBlockedShown)
                sbSql.Append(" AND ((VALIDATED IS NULL AND ACCEPTED IS NULL) OR (VALIDATED <> 1 AND ACCEPTED <> 1))");

            var strSql = sbSql.ToString();

            // Convert.ToInt16 maps the bool to 1 or 0 for the PREVIOUS column; the three values
            // are passed in placeholder order.
            var intResult = (int)DataObjectUtils.CalculatePagesCount(Convert.ToInt32(
                objViewMedicine.InternalExecuteScalar(strSql, Convert.ToInt16(blnPrevious), intMovimentationType, objInitialDate))
                , rowsPerPage);

            lock (mobjSyncObject)
            {
                mobjGetPagesCountCache[strStatementKey] = intResult;
            }

            return intResult;
        }


        /// <summary>
        /// Reads every row of the view without order or filter; the as cast gives null if
        /// SelectInternal returns anything other than a List&lt;ViewMedicine&gt;.
        /// </summary>
        public static List<ViewMedicine> SelectAll()
        {
            return new ViewMedicine().SelectInternal(new List<ViewMedicine>(), "SELECT * FROM VW_MEDICINE") as List<ViewMedicine>;
        }

        /// <summary>
        /// Matches top_message_id exactly; as with SelectAll, the result can be null if the
        /// returned object isn't a List&lt;ViewMedicine&gt;.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ViewMedicine> SelectByMessageId(long messageId)
        {
            return new ViewMedicine().SelectInternal(new List<ViewMedicine>(), "SELECT * FROM VW_MEDICINE WHERE top_message_id = ?", messageId) as List<ViewMedicine>;
        }
        /// <summary>
        /// Returns movements with both date bounds inclusive, ordered by date and then operation
        /// type.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ViewMedicine> SelectByInterval(DateTime startDate, DateTime endDate)
        {
            // The query result is copied into a new list so that this method returns an empty
            // list, never null, when the cast fails.
            var lst = new ViewMedicine().SelectInternal(new List<ViewMedicine>(), "SELECT * FROM VW_MEDICINE WHERE ((OPERATION_DATE >= ?) AND (OPERATION_DATE <= ?)) ORDER BY OPERATION_DATE, OPERATION_TYPE", startDate, endDate) as List<ViewMedicine>;
            var result = new List<ViewMedicine>();
            if (lst != null)
                result.AddRange(lst);
            return result;
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Builds the grid SQL into strSQL and appends its values to objParams in placeholder
        /// order: startDate, endDate, intMovimentationType and, when older movements are hidden, a
        /// cutoff date.
        /// </summary>
        private static void MakeSqlToGridView(ref String strSQL, ref List<Object> objParams,
                                             String strFind, DateTime startDate, DateTime endDate, bool blnPrevious,
                                             int intMovimentationType, bool isShownMovimentationsWithMore30Days,
                                             int offset, int length, int rowsPerPage)
        {
            var sbSQL = new StringBuilder();
            var strArryColumns = new[] { "OPERATION", "PRODUCT_NAME", "MANUFACTURE_GROUP_NUMBER", "DOCUMENT_NUMBER" };

            sbSQL.Append(" SELECT ");
            // A positive length or offset gives the paged row select; both at zero give
            // count(vw.id), which is how GetPagesCount shares this builder.
            if (length > 0 || offset > 0)
            {
                sbSQL.Append(SQLFormat.Limit(length));
                sbSQL.Append(SQLFormat.OffSet(offset));

                sbSQL.Append(" vw.* ");
            }
            else
                sbSQL.Append(" count(vw.id) ");

            sbSQL.Append("FROM VW_MEDICINE vw  ");
            sbSQL.Append(" WHERE ").Append(SQLFormat.SuperLike(strArryColumns, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND)).Append(" AND ");
            // Both bounds inclusive; startDate then endDate are appended to match.
            sbSQL.Append(" OPERATION_DATE >= ?  AND OPERATION_DATE <= ? ");
            objParams.Add(startDate);
            objParams.Add(endDate);

            // The value called intMovimentationType is matched against PRODUCT_CLASS, not
            // OPERATION_TYPE.
            sbSQL.Append(" AND  PRODUCT_CLASS = ?");
            objParams.Add(intMovimentationType);

            // When false, a second lower date bound is added, and the later of the two bounds is
            // the one that takes effect.
            if (!isShownMovimentationsWithMore30Days)
            {
                sbSQL.Append(" AND  OPERATION_DATE >= ? ");
                // Uses local midnight 31 days back: called at 15:00 on the 31st of a month, the
                // cutoff is the very start of the 30th of the month before.
                objParams.Add(DateTime.Now.AddDays(-31).Date);
            }
            // The count form has no ORDER BY; pages sort newest first, then by OPERATION_TYPE and
            // ID descending.
            if (length > 0 || offset > 0)
                sbSQL.Append(" ORDER BY OPERATION_DATE DESC,OPERATION_TYPE DESC, ID DESC");

            var str = sbSQL.ToString();
            // strSQL is set only at the end, so it keeps its earlier value if building the string
            // throws.
            strSQL = str;
        }
        #endregion

        #region Propriedades Abstratas
        /// <summary>
        /// A fresh empty array on each read: the base class is given no read-only fields for this
        /// view.
        /// </summary>
        override protected string[] ReadOnlyFields
        {
            get { return new string[0]; }
        }

        /// <summary>
        /// A fresh empty array on each read: no primary key field is declared for this view.
        /// </summary>
        override protected string[] PrimaryKeyFields
        {
            get { return new string[0]; }
        }
        #endregion

        /// <summary>
        /// Factory used by the base class to create one object per row it loads.
        /// </summary>
        public override DataObject CreateNew()
        {
            return new ViewMedicine();
        }

        /// <summary>
        /// Reads a single view row by ID and operation type; Rows[0] throws
        /// IndexOutOfRangeException when no row matches.
        /// </summary>
        public static DataRow SelectRow(Int64 id, string opType)
        {
            DataSet objDataSet;
            lock (DatabaseLock.SYNC_ROOT)
            {
                objDataSet = DataObjectRow.DataSource("SELECT * FROM VW_MEDICINE WHERE ID = ? AND operation_type = ?", id, opType);
            }


            // If several rows match, only the first one returned is used.
            return objDataSet.Tables[0].Rows[0];
        }

        /// <summary>
        /// Re-reads the current view row for a DataRow already held, using its id and
        /// operation_type values.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            DataSet objDataSet;
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Both values are passed as objects taken from the old row, so their types follow
                // that row's columns.
                objDataSet = DataObjectRow.DataSource("SELECT * FROM VW_MEDICINE WHERE ID = ? AND operation_type = ?",
                    objOldDataRow["id"], objOldDataRow["operation_type"]);
            }


            return objDataSet.Tables[0].Rows[0];
        }

        /// <summary>
        /// Reads the newest OPERATION_DATE in the view; Convert.ToDateTime throws on DBNull and
        /// gives DateTime.MinValue for null.
        /// </summary>
        public static DateTime GetLastOperationDate()
        {
            return Convert.ToDateTime(new ViewMedicine().InternalExecuteScalar("SELECT FIRST 1 OPERATION_DATE FROM VW_MEDICINE ORDER BY OPERATION_DATE DESC"));
        }

        /// <summary>
        /// Despite the name, returns the stock_length decimal of the product's latest movement
        /// strictly before the given date, or 0 when there is none.
        /// </summary>
        public static decimal GetLastStockInDate(object objProductID, object objOperationDate)
        {
            object objResult;
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Ties on operation_date are broken by the higher id, so the last-inserted
                // movement of that moment wins.
                objResult = DataObjectRow.ExecuteScalar(
                 @"SELECT FIRST 1 stock_length
                                  FROM vw_medicine 
                                  WHERE operation_date < ? and product_id = ?
                                  ORDER BY operation_date desc, id desc;", objOperationDate, objProductID);
            }
            // Both null and DBNull become 0, so a product with no earlier movement is treated as
            // having zero stock.
            return (objResult != null && objResult != DBNull.Value ? Convert.ToDecimal(objResult) : 0);
        }

        /// <summary>
        /// Lists a product's movements from the inventory date inclusive, oldest first, fetching
        /// only five columns.
        /// </summary>
        public static List<ViewMedicine> GetMovimentationStockAfterInventory(object objProductID, object objInventoryDate)
        {
            // Among the properties, only Id, OperationDate, OperationType and ProductLength have
            // their columns in this result.
            return new ViewMedicine().SelectInternal(
                new List<ViewMedicine>(),
                @"SELECT id, operation_date, operation_type, stock_length, product_length 
                              FROM vw_medicine 
                              WHERE product_id = ? and operation_date >= ?
                              ORDER BY operation_date, product_id, id;", objProductID, objInventoryDate) as List<ViewMedicine>;
        }

        /// <summary>
        /// Earliest operation_date across the whole view, with DateTime.MinValue when the view has
        /// no rows.
        /// </summary>
        public static DateTime GetFistMovimentationDate()
        {
            object objResult;
            lock (DatabaseLock.SYNC_ROOT)
            {
                objResult = DataObjectRow.ExecuteScalar(@"SELECT MIN(operation_date) FROM VW_MEDICINE");
            }
            // MIN over an empty set gives NULL, which is the case the DBNull test covers.
            return (objResult != null && objResult != DBNull.Value ? Convert.ToDateTime(objResult) : DateTime.MinValue);
        }

        /// <summary>
        /// Returns SQL text only; the caller runs it and must pass parameters matching the date
        /// placeholders, which are added per branch.
        /// </summary>
        public static string ViewMedicineCreated(int offset, int length, String strFind,
                                                DateTime startDate, DateTime endDate, bool isCount)
        {

            String[] strArryColumns = {"TOP_MESSAGE_ID", "OPERATION", "PRODUCT_NAME", "MANUFACTURE_GROUP_NUMBER",
                                        "DOCUMENT_NUMBER"};

            // DateTime.MinValue and DateTime.MaxValue mean an open bound; each bound that isn't
            // open adds one placeholder to each of the four branches.
            bool isInitialDateMin = startDate == DateTime.MinValue;
            bool isEndDateMax = endDate == DateTime.MaxValue;
            // An empty or null strFind leaves out the outer WHERE completely.
            bool bln = string.IsNullOrEmpty(strFind);

            StringBuilder sbSQL = new StringBuilder();

            sbSQL.Append(" SELECT ");
            // The count form selects COUNT(ID) over the union and adds no limit, offset or ORDER
            // BY anywhere.
            if (isCount)
                sbSQL.Append(" COUNT(ID) ");
            else
            {
                sbSQL.Append(SQLFormat.Limit(length));
                sbSQL.Append(SQLFormat.OffSet(offset));
                sbSQL.Append(" * ");
            }
            // The outer query reads from a derived table made of four branches joined with UNION
            // ALL, so duplicate rows are kept.
            sbSQL.Append(" FROM (");

            sbSQL.Append(" SELECT ");
            // In the page form the same Limit and OffSet fragments are also placed inside each
            // branch, not only in the outer select.
            if (!isCount)
            {
                sbSQL.Append(SQLFormat.Limit(length));
                sbSQL.Append(SQLFormat.OffSet(offset));
            }
            // Every branch must list these same fourteen columns in the same order, as UNION ALL
            // requires; the aliases of this first branch name the columns.
            sbSQL.Append("        REL_PURCHASE_MANUFACTURE_GROUP.ID AS ID,");
            sbSQL.Append("        PURCHASE.TOP_MESSAGE_ID,");
            sbSQL.Append("        1 AS OPERATION_TYPE,");
            sbSQL.Append("        PURCHASE.PURCHASE_DATE AS OPERATION_DATE,");
            sbSQL.Append("        COMPANY.NAME AS OPERATION,");
            sbSQL.Append("        CAST(TICKET_SALE.NUMBER AS VARCHAR(20)) AS DOCUMENT_NUMBER,");
            sbSQL.Append("        PRODUCT.NAME AS PRODUCT_NAME,");
            sbSQL.Append("        MANUFACTURE_GROUP.NUMBER AS MANUFACTURE_GROUP_NUMBER,");
            sbSQL.Append("        REL_PURCHASE_MANUFACTURE_GROUP.PROD_LENGTH AS PRODUCT_LENGTH,");
            sbSQL.Append("        TOP_MESSAGE.SEND_DATE,");
            sbSQL.Append("        PRODUCT.ID AS PRODUCT_ID,");
            sbSQL.Append("        TOP_MESSAGE.VALIDATED as VALIDATED,");
            sbSQL.Append("        TOP_MESSAGE.ACCEPTED as ACCEPTED,");
            sbSQL.Append("        MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID");
            // Purchase branch, OPERATION_TYPE 1: the operation text is the origin company's name
            // and the document is the ticket number cast to text.
            sbSQL.Append(" FROM TICKET_SALE INNER JOIN PURCHASE ON TICKET_SALE.ID = PURCHASE.TICKET_SALE_ID");
            sbSQL.Append("                  INNER JOIN REL_PURCHASE_MANUFACTURE_GROUP ON PURCHASE.ID = REL_PURCHASE_MANUFACTURE_GROUP.PURCHASE_ID");
            sbSQL.Append("                  INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_PURCHASE_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID");
            sbSQL.Append("                  INNER JOIN COMPANY ON COMPANY.ID = TICKET_SALE.ORIGIN_COMPANY_ID");
            sbSQL.Append("                  INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID");
            // TOP_MESSAGE is left-joined so movements without a message are kept; this branch
            // reads TOP_MESSAGE_ID from PURCHASE, the others from the joined TOP_MESSAGE.
            sbSQL.Append("                  LEFT  JOIN TOP_MESSAGE ON TOP_MESSAGE.ID = PURCHASE.TOP_MESSAGE_ID");
            sbSQL.Append(" WHERE ");
            // Each branch keeps only PRODUCT_TYPE 0 products, and later conditions are joined to
            // this one with AND.
            sbSQL.Append(" PRODUCT.PRODUCT_TYPE = 0 ");

            // Placeholder order within a branch is start then end; with both bounds set, the full
            // query expects start, end four times over, eight values in all.
            if (!isInitialDateMin)
                sbSQL.Append(" AND PURCHASE.PURCHASE_DATE >= ? ");
            if (!isEndDateMax)
                sbSQL.Append(" AND PURCHASE.PURCHASE_DATE <= ? ");

            // Sell branch, OPERATION_TYPE 2: the operation is the customer name and the document
            // is the prescription number.
            sbSQL.Append(" UNION ALL");

            sbSQL.Append(" SELECT ");
            if (!isCount)
            {
                sbSQL.Append(SQLFormat.Limit(length));
                sbSQL.Append(SQLFormat.OffSet(offset));
            }
            sbSQL.Append("        REL_SELL_MANUFACTURE_GROUP.ID AS ID,");
            // With no matching TOP_MESSAGE row this column is NULL.
            sbSQL.Append("        TOP_MESSAGE.ID AS TOP_MESSAGE_ID,");
            sbSQL.Append("        2 AS OPERATION_TYPE,");
            sbSQL.Append("        SELL.SELL_DATE AS OPERATION_DATE,");
            sbSQL.Append("        CUSTOMER.NAME AS OPERATION,");
            sbSQL.Append("        CAST(PRESCRIPTION.NUMBER AS VARCHAR(20)) AS DOCUMENT_NUMBER,");
            sbSQL.Append("        PRODUCT.NAME AS PRODUCT_NAME,");
            sbSQL.Append("        MANUFACTURE_GROUP.NUMBER AS MANUFACTURE_GROUP_NUMBER,");
            sbSQL.Append("        REL_SELL_MANUFACTURE_GROUP.PROD_LENGTH AS PRODUCT_LENGTH,");
            sbSQL.Append("        TOP_MESSAGE.SEND_DATE,");
            sbSQL.Append("        PRODUCT.ID AS PRODUCT_ID,");
            sbSQL.Append("        TOP_MESSAGE.VALIDATED as VALIDATED,");
            sbSQL.Append("        TOP_MESSAGE.ACCEPTED as ACCEPTED,");
            sbSQL.Append("        MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID");
            sbSQL.Append(" FROM PRESCRIPTION INNER JOIN REL_SELL_MANUFACTURE_GROUP ON PRESCRIPTION.ID = REL_SELL_MANUFACTURE_GROUP.PRESCRIPTION_ID");
            sbSQL.Append("                   INNER JOIN SELL ON SELL.ID = REL_SELL_MANUFACTURE_GROUP.SELL_ID");
            sbSQL.Append("                   INNER JOIN DOCTOR ON DOCTOR.ID = PRESCRIPTION.DOCTOR_ID");
            sbSQL.Append("                   INNER JOIN CUSTOMER ON CUSTOMER.ID = PRESCRIPTION.CUSTOMER_ID");
            sbSQL.Append("                   INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_SELL_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID");
            sbSQL.Append("                   INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID");
            // The branch also inner-joins DOCTOR, which selects no column, so a sell whose
            // prescription has no doctor row is left out.
            sbSQL.Append("                   LEFT  JOIN TOP_MESSAGE ON TOP_MESSAGE.ID = SELL.TOP_MESSAGE_ID");
            sbSQL.Append(" WHERE ");
            sbSQL.Append(" PRODUCT.PRODUCT_TYPE = 0 ");

            if (!isInitialDateMin)
                sbSQL.Append(" AND SELL.SELL_DATE >= ? ");
            if (!isEndDateMax)
                sbSQL.Append(" AND SELL.SELL_DATE <= ? ");

            sbSQL.Append(" UNION ALL");

            sbSQL.Append(" SELECT ");
            if (!isCount)
            {
                sbSQL.Append(SQLFormat.Limit(length));
                sbSQL.Append(SQLFormat.OffSet(offset));
            }
            sbSQL.Append("        REL_TRANSFER_MANUFACTURE_GROUP.ID AS ID,");
            sbSQL.Append("        TOP_MESSAGE.ID AS TOP_MESSAGE_ID,");
            sbSQL.Append("        3 AS OPERATION_TYPE,");
            sbSQL.Append("        TRANSFER.TRANSFER_DATE AS OPERATION_DATE,");
            // Transfer branch, OPERATION_TYPE 3: the operation joins the origin and destination
            // company names with ' -> ', cast to VARCHAR(256).
            sbSQL.Append("        CAST(ORIGIN_COMPANY.NAME || ' -> ' || DESTINY_COMPANY.NAME AS VARCHAR(256)) AS OPERATION,");
            sbSQL.Append("        CAST(TICKET_SALE.NUMBER AS VARCHAR(20)) AS DOCUMENT_NUMBER,");
            sbSQL.Append("        PRODUCT.NAME AS PRODUCT_NAME,");
            sbSQL.Append("        MANUFACTURE_GROUP.NUMBER AS MANUFACTURE_GROUP_NUMBER,");
            sbSQL.Append("        REL_TRANSFER_MANUFACTURE_GROUP.PROD_LENGTH AS PRODUCT_LENGTH,");
            sbSQL.Append("        TOP_MESSAGE.SEND_DATE,");
            sbSQL.Append("        PRODUCT.ID AS PRODUCT_ID,");
            sbSQL.Append("        TOP_MESSAGE.VALIDATED as VALIDATED,");
            sbSQL.Append("        TOP_MESSAGE.ACCEPTED as ACCEPTED,");
            sbSQL.Append("        MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID");
            // COMPANY is joined twice under two aliases, once for the origin and once for the
            // destination of the same ticket.
            sbSQL.Append(" FROM TICKET_SALE INNER JOIN TRANSFER ON TICKET_SALE.ID = TRANSFER.TICKET_SALE_ID");
            sbSQL.Append("                  INNER JOIN REL_TRANSFER_MANUFACTURE_GROUP ON TRANSFER.ID = REL_TRANSFER_MANUFACTURE_GROUP.TRANSFER_ID");
            sbSQL.Append("                  INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_TRANSFER_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID");
            sbSQL.Append("                  INNER JOIN COMPANY ORIGIN_COMPANY ON ORIGIN_COMPANY.ID = TICKET_SALE.ORIGIN_COMPANY_ID");
            sbSQL.Append("                  INNER JOIN COMPANY DESTINY_COMPANY ON DESTINY_COMPANY.ID = TICKET_SALE.DESTINY_COMPANY_ID");
            sbSQL.Append("                  INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID");
            sbSQL.Append("                  LEFT  JOIN TOP_MESSAGE ON TOP_MESSAGE.ID = TRANSFER.TOP_MESSAGE_ID");
            sbSQL.Append(" WHERE ");
            sbSQL.Append(" PRODUCT.PRODUCT_TYPE = 0 ");

            if (!isInitialDateMin)
                sbSQL.Append(" AND TRANSFER.TRANSFER_DATE >= ? ");
            if (!isEndDateMax)
                sbSQL.Append(" AND TRANSFER.TRANSFER_DATE <= ? ");

            sbSQL.Append(" UNION ALL");

            sbSQL.Append(" SELECT ");
            if (!isCount)
            {
                sbSQL.Append(SQLFormat.Limit(length));
                sbSQL.Append(SQLFormat.OffSet(offset));
            }
            sbSQL.Append("        REL_LOST_MANUFACTURE_GROUP.ID AS ID,");
            sbSQL.Append("        TOP_MESSAGE.ID AS TOP_MESSAGE_ID,");
            sbSQL.Append("        4 AS OPERATION_TYPE,");
            sbSQL.Append("        LOST.LOST_DATE AS OPERATION_DATE,");
            // Loss branch, OPERATION_TYPE 4: the operation text is the loss motive cast to
            // VARCHAR(256).
            sbSQL.Append("        CAST(REL_LOST_MANUFACTURE_GROUP.MOTIVE AS VARCHAR(256)) AS OPERATION,");
            // The document column here is the product's REGISTER_MS, not a document number.
            sbSQL.Append("        PRODUCT.REGISTER_MS AS DOCUMENT_NUMBER,");
            sbSQL.Append("        PRODUCT.NAME AS PRODUCT_NAME,");
            sbSQL.Append("        MANUFACTURE_GROUP.NUMBER AS MANUFACTURE_GROUP_NUMBER,");
            sbSQL.Append("        REL_LOST_MANUFACTURE_GROUP.PROD_LENGTH AS PRODUCT_LENGTH,");
            sbSQL.Append("        TOP_MESSAGE.SEND_DATE,");
            sbSQL.Append("        PRODUCT.ID AS PRODUCT_ID,");
            sbSQL.Append("        TOP_MESSAGE.VALIDATED as VALIDATED,");
            sbSQL.Append("        TOP_MESSAGE.ACCEPTED as ACCEPTED,");
            sbSQL.Append("        MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID");
            sbSQL.Append(" FROM LOST INNER JOIN REL_LOST_MANUFACTURE_GROUP ON LOST.ID = REL_LOST_MANUFACTURE_GROUP.LOST_ID");
            sbSQL.Append("           INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_LOST_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID");
            sbSQL.Append("           INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID");
            sbSQL.Append("           LEFT  JOIN TOP_MESSAGE ON TOP_MESSAGE.ID = LOST.TOP_MESSAGE_ID");
            sbSQL.Append(" WHERE ");
            sbSQL.Append(" PRODUCT.PRODUCT_TYPE = 0 ");

            if (!isInitialDateMin)
                sbSQL.Append(" AND LOST.LOST_DATE >= ? ");
            if (!isEndDateMax)
                sbSQL.Append(" AND LOST.LOST_DATE <= ? ");

            // Closes the derived table; filter and order below apply to the combined rows.
            sbSQL.Append(" )");

            // The filter is added only when there is search text, so unlike the grid builders no
            // AND follows it.
            if (!bln)
            {
                sbSQL.Append(" WHERE ");
                sbSQL.Append(SQLFormat.SuperLike(strArryColumns, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));
            }

            // The page form sorts the combined rows newest first, ties by higher ID.
            if (!isCount)
                sbSQL.Append(" ORDER BY OPERATION_DATE DESC, ID DESC");

            return sbSQL.ToString();
        }

        /// <summary>
        /// True when a TOP_MESSAGE_ID is found for the product and that message's state is neither
        /// FailOnSend nor NotAccepted.
        /// </summary>
        public static bool IsProductSended(Int64 lngProductId)
        {
            object objResult;
            lock (DatabaseLock.SYNC_ROOT)
            {
                // The query has no ORDER BY, so with several rows the value used is whichever one
                // ExecuteScalar returns first.
                objResult = DataObjectRow.ExecuteScalar("SELECT TOP_MESSAGE_ID FROM VW_MEDICINE WHERE PRODUCT_ID = ?", lngProductId);
            }

            // No row and an empty string both give false; a DBNull value also gives an empty
            // string from ToString.
            if (objResult == null || objResult.ToString() == String.Empty)
                return false;
            var topId = Convert.ToInt64(objResult);
            // An id of 0 is treated as no message, so no TopMessage is created for it.
            if (topId == 0)
                return false;
            var objTopMessage = new TopMessage(topId);

            var objState = objTopMessage.GetMessageState();

            // Every state other than the two failure states, including those not listed here,
            // counts as sent.
            return !(objState == TopMessageStates.FailOnSend || objState == TopMessageStates.NotAccepted);
        }

        /// <summary>
        /// Lists movements of one group and product strictly after initialDate, oldest first with
        /// ties by ascending ID, as DataObjectRow objects.
        /// </summary>
        public static List<DataObjectRow> SelectForValidationAlterPurchase(long manGroupId, long prodId, DateTime initialDate)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // The lock is held for the whole Select call, and the list is returned from inside
                // it.
                return DataObjectRow.Select(
                    "SELECT * " +
                    "FROM VW_MEDICINE " +
                    "WHERE ( MANUFACTURE_GROUP_ID = ? " +
                    "AND PRODUCT_ID = ? " +
                    "AND OPERATION_DATE > ? ) " +
                    "ORDER BY OPERATION_DATE ASC, ID;", manGroupId, prodId, initialDate);
            }
        }
    }
}
