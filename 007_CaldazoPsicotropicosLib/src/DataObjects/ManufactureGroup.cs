/*
 * Maps MANUFACTURE_GROUP rows to typed properties and supplies static queries that find, count,
 * page, update and aggregate them. Instances read and write columns through the base-class
 * indexer, and ReadOnlyFields and PrimaryKeyFields tell the base which columns are read-only and
 * which identify a row. Most static members build SQL text, bind values to its ? marks in the
 * order they appear, and run it under the shared DatabaseLock.SYNC_ROOT lock. The stock members
 * rebuild a group's quantity at a date by starting from PROD_LENGTH and undoing later purchases,
 * type-0 inventories, sales, losses and transfers; UpdateStockByInventory runs that arithmetic
 * forward.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Caldazo.Psicotropicos.Lib;
using FirebirdSql.Data.FirebirdClient;
using System.Collections;
using System.ComponentModel;
using System.Collections.Specialized;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Linq;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Each instance wraps one MANUFACTURE_GROUP row reached through the base indexer, so every
    /// property below is a typed view of one column. The static members mostly run their own SQL
    /// and then either fill new instances, return DataSet, DataRow or DataObjectRow results, or
    /// write straight to the table without touching any loaded instance.
    /// </summary>
    [DataObjectAttribute]
    public class ManufactureGroup : PsicoDataObject
    {
        /// <summary>
        /// Passes the table name to the base class. This parameterless form is also what CreateNew
        /// and every static finder use to get an empty object whose SelectInternal they can call.
        /// </summary>
        public ManufactureGroup(): base("MANUFACTURE_GROUP")
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the table name is set, then selects the
        /// row with this id into the new instance; lngID is a long, so the formatted text holds
        /// only an optional minus sign and digits.
        /// </summary>
        public ManufactureGroup(Int64 lngID) : this()
        {
            string strQuery = string.Format("SELECT * FROM manufacture_group WHERE id={0}", lngID);

            this.SelectInternal(strQuery);
        }

        public Int64 Id
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public String Number
        {
            // Trimmed both when read and when written, so leading and trailing spaces never reach
            // the column through this property; assigning null makes the setter throw because Trim
            // is called on it.
            get { return Convert.ToString(this["NUMBER"]).Trim(); }
            set { this["NUMBER"] = value.Trim(); }
        }

        public Int64 ProductId
        {
            get { return Convert.ToInt64(this["PRODUCT_ID"]); }
            set { this["PRODUCT_ID"] = value; }
        }

        public Decimal ProductLength
        {
            get { return Convert.ToDecimal(this["PROD_LENGTH"]); }
            set { this["PROD_LENGTH"] = value; }
        }

        public int MedicineMeasureType
        {
            // Reads through GetValue with 0 as the fallback rather than through Convert like the
            // neighbouring properties; SetMedicineMeasureType further down writes the same column
            // directly in the database.
            get { return GetValue("MEDICINE_MEASURE_TYPE", 0); }
            set { SetValue("MEDICINE_MEASURE_TYPE",value); }
        }
            
        public Int64 MeasureType
        {
            // The same column is listed in ReadOnlyFields below alongside id, even though this
            // property has a setter.
            get { return Convert.ToInt64(this["MEASURE_TYPE"]); }
            set { this["MEASURE_TYPE"] = value; }
        }

        public Decimal ProductLengthAnvisa
        {
            // A NULL column reads as 0, so a row that never received this value looks the same
            // here as one holding zero; ResetProdLengthAnvisa fills it from PROD_LENGTH for every
            // row and SaveCache writes it back.
            get { return (this["PROD_LENGTH_ANVISA"]==DBNull.Value)? 0 : Convert.ToDecimal(this["PROD_LENGTH_ANVISA"]); }
            set { this["PROD_LENGTH_ANVISA"] = value; }
        }

        public DateTime LastValidationDate
        {
            // NULL reads as DateTime.MinValue; the setter stores whatever it is given, so
            // assigning MinValue writes that date rather than NULL.
            get { return (this["LAST_VALIDATION_DATE"] == DBNull.Value) ? DateTime.MinValue : Convert.ToDateTime(this["LAST_VALIDATION_DATE"]); }
            set { this["LAST_VALIDATION_DATE"] = value; }
        }

        public DateTime ExpirationDate
        {
            // Same NULL-to-MinValue mapping. GetCountExpirationDate and SelectItemsNotSynchronized
            // treat NULL or MinValue here as one state; SaveCache and UpdateStockByInventory set
            // this column, and ResetCache clears it on every row.
            get { return (this["EXPIRATION_DATE"] == DBNull.Value) ? DateTime.MinValue : Convert.ToDateTime(this["EXPIRATION_DATE"]); }
            set { this["EXPIRATION_DATE"] = value; }
        }

        public DateTime MaturityDate{
            // Same mapping again; GetMaturityDate and SetMaturityDate read and write this column
            // by id without loading an object.
            get { return (this["MATURITY_DATE"] == DBNull.Value) ? DateTime.MinValue : Convert.ToDateTime(this["MATURITY_DATE"]); }
            set { this["MATURITY_DATE"] = value; }
        }

        #region Overrides

        /// <summary>
        /// id is also the only primary-key column; measure_type is listed even though MeasureType
        /// exposes a setter.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get { return new string[] { "id", "measure_type" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            // A single-column key: id alone identifies the row for the base class.
            get { return new string[] { "id" }; }
        }
        #endregion

        #region DataObject Properties
        /// <summary>
        /// Hides the base Update to return the typed object, so callers need no cast; the cast
        /// assumes the base hands back a ManufactureGroup and throws InvalidCastException
        /// otherwise. The DataObjectMethod attributes let data-binding designers list these as
        /// update, delete and insert methods.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public new ManufactureGroup Update()
        {
            return (ManufactureGroup)base.Update();
        }

        /// <summary>
        /// Hides the base Delete only to carry the Delete attribute; the work is entirely the
        /// base's.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public new void Delete()
        {
            base.Delete();
        }

        /// <summary>
        /// Same typed wrapper as Update, for the base Insert.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public new ManufactureGroup Insert()
        {
            return (ManufactureGroup)base.Insert();
        }

        /// <summary>
        /// Lets the base class obtain a fresh ManufactureGroup instead of a plain DataObject.
        /// </summary>
        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new ManufactureGroup();
        }

        /// <summary>
        /// Case-sensitive shortcut for the overload below, with no transaction.
        /// </summary>
        public static ManufactureGroup SelectByNumberAndProduct(string number, long prodId)
        {
            return SelectByNumberAndProduct(number, prodId, false);
        }

        /// <summary>
        /// Values must be added in the order their ? marks appear. When ignoreNumberCase is false
        /// the text is ' number = ? ', so number binds first and prodId second; when true the
        /// number condition comes from SQLFormat.Like and number is not added, leaving prodId as
        /// the only bound value. Example: ('L12', 5, false) binds ['L12', 5]; ('L12', 5, true)
        /// binds [5]. FirstOrDefault gives null when nothing matches, and the optional transaction
        /// is passed on to Query.
        /// </summary>
        public static ManufactureGroup SelectByNumberAndProduct(string number, long prodId, bool ignoreNumberCase, IDbTransaction transaction = null)
        {
            var parameters = new List<object>();
            var text = " number = ? ";
            if (ignoreNumberCase)
            {
                text = SQLFormat.Like("number", number, false);
            }
            else
            {
                parameters.Add(number);
            }
            parameters.Add(prodId);
            return
                Query<ManufactureGroup>(transaction,
                                        string.Format("SELECT * FROM MANUFACTURE_GROUP WHERE ({0} AND PRODUCT_ID = ?)",
                                                      text), parameters.ToArray())
                    .FirstOrDefault();
        }


        /// <summary>
        /// Follows the same binding rule as SelectByNumberAndProduct, with supplierId bound last
        /// for the third ?. The inner join to MANUFACTURE_GROUP_CHEMISTRY means a group with no
        /// chemistry row can never match; the first matching row is returned, or null.
        /// </summary>
        public static ManufactureGroup SelectByNumberAndProductAndSupplier(string number, long prodId, long supplierId, bool blnIgnoreNumberCase)
        {
            ManufactureGroup objManufactureGroup = new ManufactureGroup();
            var parameters = new List<object>();
            string numberClause = " mg.number = ? ";
            if (blnIgnoreNumberCase)
            {
                numberClause = SQLFormat.Like("number", number, false);
            }
            else
            {
                parameters.Add(number);
            }
            parameters.Add(prodId);
            parameters.Add(supplierId);
            List<ManufactureGroup> manufactureGroupList = objManufactureGroup.SelectInternal(new List<ManufactureGroup>(),
                                                                                    "select mg.* from manufacture_group mg inner join manufacture_group_chemistry mgc on (mg.id = mgc.manufacture_group_id) where (" + numberClause + " and mg.product_id = ? and mgc.supplier_company_id = ?)",
                                                                                    parameters.ToArray()) as List<ManufactureGroup>;
            if (manufactureGroupList.Count > 0)
            {
                return manufactureGroupList[0];
            }
            else
                return null;
        }

        /// <summary>
        /// Case-sensitive match on number alone, across all products.
        /// </summary>
        public static ManufactureGroup SelectByNumber(string number)
        {
            return SelectByNumber(number, false);
        }

        /// <summary>
        /// Compares the uppercased stored number with the uppercased argument, so 'ab1' finds
        /// 'AB1'. Ordering by prod_length descending puts the match with the largest quantity
        /// first, so among groups sharing a number the one with most stock is returned. Null when
        /// nothing matches; a null number throws at ToUpper.
        /// </summary>
        public static ManufactureGroup SelectFirstValid(string number)
        {
            var builder = new StringBuilder();
            builder.Append("SELECT * FROM manufacture_group WHERE (UPPER(number) = ?) ORDER BY prod_length DESC");
            var objManufactureGroup = new List<ManufactureGroup>();

            objManufactureGroup = new ManufactureGroup().SelectInternal(objManufactureGroup, builder.ToString(),
                new object[] {number.ToUpper()}) as List<ManufactureGroup>;

            if (objManufactureGroup.Count > 0)
            {
                return objManufactureGroup[0];
            }
            else
                return null;
        }

        /// <summary>
        /// With ignoreCase both sides are uppercased, otherwise the stored text must match exactly.
        /// There is no ORDER BY, so when several products share the number the database decides
        /// which row comes first.
        /// </summary>
        public static ManufactureGroup SelectByNumber(string number, bool ignoreCase)
        {
            var builder = new StringBuilder();
            builder.Append(ignoreCase ? "SELECT * FROM manufacture_group WHERE (UPPER(number) = ?)" : "SELECT * FROM manufacture_group WHERE (number = ?)");
            var objManufactureGroup = new List<ManufactureGroup>();

            objManufactureGroup = new ManufactureGroup().SelectInternal(objManufactureGroup, builder.ToString(),
                new object[] { ignoreCase ? number.ToUpper() : number }) as List<ManufactureGroup>;

            if (objManufactureGroup.Count > 0)
            {
                return objManufactureGroup[0];
            }
            else
                return null;
        }

        /// <summary>
        /// Narrows the SelectByNumber match to one product; the two values bind in ? order, number
        /// then productId.
        /// </summary>
        public static ManufactureGroup SelectByNumber(string number, long productId, bool ignoreCase)
        {
            var builder = new StringBuilder();
            builder.Append(ignoreCase ? "SELECT * FROM manufacture_group WHERE (UPPER(number) = ?) AND (PRODUCT_ID = ?)" : "SELECT * FROM manufacture_group WHERE (number = ?) AND (PRODUCT_ID = ?)");
            var objManufactureGroup = new List<ManufactureGroup>();

            objManufactureGroup = new ManufactureGroup().SelectInternal(objManufactureGroup, builder.ToString(),
                new object[] { ignoreCase ? number.ToUpper() : number, productId}) as List<ManufactureGroup>;

            if (objManufactureGroup.Count > 0)
            {
                return objManufactureGroup[0];
            }
            else
                return null;
        }

        /// <summary>
        /// Returns every group of the product as a DataSet for binding. The query runs inside
        /// DatabaseLock.SYNC_ROOT, like the other direct DataObjectRow calls, so these calls never
        /// overlap one another within the process.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectByProduct(long lngProductID)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append("SELECT ");
            builder.Append(" *");
            builder.Append(" FROM manufacture_group mg");
            builder.Append(" WHERE product_id = ?");

            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(builder.ToString(), new object[] { lngProductID });
            }
        }

        /// <summary>
        /// Builds one grid page: SQLFormat.Limit and OffSet are placed right after SELECT, then the
        /// group columns plus product and manufacturer names. SuperLike turns strFind into a
        /// condition over mg.NUMBER, p.Name and m.name. Although product is LEFT JOINed, the WHERE
        /// on p.product_type drops groups without a product. GetPagesCount repeats the same joins
        /// and filter so its page count matches these rows.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind, string strProductType)
        {
            StringBuilder builder = new StringBuilder();
            
            var fields = new string[3] { "mg.NUMBER", "p.Name", "m.name" };

            builder.Append("SELECT ");
            builder.Append(SQLFormat.Limit(length));
            builder.Append(SQLFormat.OffSet(offset));
            builder.Append("mg.*");
            builder.Append(" ,p.name as product_name");
            builder.Append(" ,p.register_ms as product_register_ms");
            builder.Append(" ,m.name as manufacture_name");
            builder.Append(" ,p.product_type");
            builder.Append(" ,mg.maturity_date as maturity_date");
            builder.Append(" FROM manufacture_group mg");
            builder.Append(" LEFT JOIN product p ON (mg.product_id = p.id)");
            builder.Append(" LEFT JOIN manufacture m ON (p.manufacture_id = m.id)");
            builder.Append(" WHERE ").Append(SQLFormat.SuperLike(fields, strFind, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR));
            builder.Append(" AND p.product_type = ?");

            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(builder.ToString(), new object[] { strProductType });
            }
        }

        /// <summary>
        /// Counts mg.id under exactly the SelectToGridView joins and filter and hands the count
        /// with rowsPerPage to DataObjectUtils.CalculatePagesCount. A change to the joins or
        /// conditions in one of the two methods has to be copied to the other, or the pager and the
        /// grid disagree.
        /// </summary>
        public static int GetPagesCount(int rowsPerPage, string filter, string strProductType)
        {
            var objManufactureGroup = new ManufactureGroup();
            var builder = new StringBuilder();
            var fields = new[] {"mg.NUMBER", "p.Name", "m.name"};

            builder.Append("SELECT COUNT(mg.id) FROM manufacture_group mg");
            builder.Append(" LEFT JOIN product p ON (mg.product_id = p.id)");
            builder.Append(" LEFT JOIN manufacture m ON (p.manufacture_id = m.id)");
            builder.Append(" WHERE ").Append(SQLFormat.SuperLike(fields, filter, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR));
            builder.Append(" AND p.product_type = ?");

            string strQuery = builder.ToString();

            return (int)DataObjectUtils.CalculatePagesCount(Convert.ToInt32(objManufactureGroup.InternalExecuteScalar(strQuery, new object[] { strProductType })), rowsPerPage);
        }

        /// <summary>
        /// Exact, case-sensitive match on NUMBER; returns the first row of the result table, or
        /// null when none matches.
        /// </summary>
        public static DataRow SelectRow(string number)
        {
            DataSet objDataSet;

            lock (DatabaseLock.SYNC_ROOT)
            {
                objDataSet = DataObjectRow.DataSource("SELECT * FROM MANUFACTURE_GROUP WHERE (NUMBER = ?)", new object[] { number });
            }

            if (objDataSet.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            return objDataSet.Tables[0].Rows[0];
        }

        /// <summary>
        /// Re-reads the row whose id equals the given row's id column, for example to refresh it.
        /// Rows[0] throws IndexOutOfRangeException when that id no longer exists.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string strQuery = string.Format("SELECT * FROM manufacture_group WHERE id={0}", objOldDataRow["id"]);

            DataSet objDataSet;

            lock (DatabaseLock.SYNC_ROOT)
            {
                objDataSet = DataObjectRow.DataSource(strQuery);
            }

            return objDataSet.Tables[0].Rows[0];
        }

        public static int GetCount()
        {
            var objManufactureGroup = new ManufactureGroup();

            return Convert.ToInt32(objManufactureGroup.InternalExecuteScalar("SELECT COUNT(ID) FROM MANUFACTURE_GROUP"));
        }

        /// <summary>
        /// whereClause is appended verbatim after WHERE, so it must be a complete condition; this
        /// overload binds nothing, while the next one binds values to ? marks inside the clause in
        /// order.
        /// </summary>
        public static int GetCount(string whereClause)
        {
            var objManufactureGroup = new ManufactureGroup();

            return Convert.ToInt32(objManufactureGroup.InternalExecuteScalar("SELECT COUNT(ID) FROM MANUFACTURE_GROUP WHERE " + whereClause));
        }

        public static int GetCount(string whereClause, params object[] values)
        {
            var objManufactureGroup = new ManufactureGroup();
            return Convert.ToInt32(objManufactureGroup.InternalExecuteScalar("SELECT COUNT(ID) FROM MANUFACTURE_GROUP WHERE " + whereClause, values));
        }

        /// <summary>
        /// Counts rows whose EXPIRATION_DATE is NULL or equals DateTime.MinValue, the value the
        /// getters and SaveCache turn a missing date into. SelectItemsNotSynchronized selects the
        /// same rows.
        /// </summary>
        public static int GetCountExpirationDate()
        {
            return Convert.ToInt32(new ManufactureGroup().InternalExecuteScalar("SELECT COUNT(ID) FROM MANUFACTURE_GROUP WHERE EXPIRATION_DATE = ? or EXPIRATION_DATE IS NULL", new object[] {DateTime.MinValue}));
        }

        /// <summary>
        /// Fetches up to intCount rows in that same state using FIRST ?, so intCount binds before
        /// the MinValue date; the rows are not ordered. Once SaveCache stores a real expiration
        /// date for a row it leaves this set, and ResetCache puts every row back in.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ManufactureGroup> SelectItemsNotSynchronized(int intCount)
        {
            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(),"SELECT FIRST ? * FROM manufacture_group WHERE expiration_date IS NULL OR EXPIRATION_DATE = ?", new object[] {intCount, DateTime.MinValue}) as List<ManufactureGroup>;
        }

        /// <summary>
        /// FIRST ? SKIP ? takes the row count before the offset, hence limit binds first: offset 20
        /// and limit 10 return rows 21 to 30 of an unordered scan.
        /// </summary>
        public static List<ManufactureGroup> SelectLimited(int offset, int limit)
        {
            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(),"SELECT FIRST ? SKIP ? * FROM MANUFACTURE_GROUP", new object[] { limit, offset }) as List<ManufactureGroup>;
        }

        /// <summary>
        /// Same paging as SelectLimited with a caller condition appended after WHERE; only limit
        /// and offset are bound, so the clause must hold no ? marks of its own.
        /// </summary>
        public static List<ManufactureGroup> SelectWhere(string whereClause, int offset, int limit)
        {
            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(), "SELECT FIRST ? SKIP ? * FROM MANUFACTURE_GROUP WHERE " + whereClause, new object[] { limit, offset }) as List<ManufactureGroup>;
        }

        /// <summary>
        /// Pages through rows whose strField matches strFindExpression through SQLFormat.SuperLike;
        /// the paging fragments come from SQLFormat and nothing is bound as a parameter.
        /// </summary>
        public static List<ManufactureGroup> SelectWhere(string strField, string strFindExpression, int offset, int limit)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("SELECT ");
            builder.Append(SQLFormat.OffSet(offset));
            builder.Append(" ").Append(SQLFormat.Limit(limit));
            builder.Append("* FROM MANUFACTURE_GROUP WHERE ");
            builder.Append(SQLFormat.SuperLike(strField, strFindExpression, SQLFormat.EnumSQLLogic.OR));

            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(), builder.ToString()) as List<ManufactureGroup>;
        }

        /// <summary>
        /// Runs any caller SQL and maps every result row to a ManufactureGroup; args bind to its ?
        /// marks in order, and the SELECT is expected to return MANUFACTURE_GROUP columns.
        /// </summary>
        public static List<ManufactureGroup> GenericSelect(string query, params object[] args)
        {
            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(), query, args) as List<ManufactureGroup>;
        }

        /// <summary>
        /// The inner query groups rows by NUMBER, PRODUCT_ID and the supplier from
        /// MANUFACTURE_GROUP_CHEMISTRY, where groups without a chemistry row fall under a NULL
        /// supplier, and counts each combination. The outer join then returns every
        /// MANUFACTURE_GROUP row whose number and product match a combination counted more than
        /// once, whatever its own supplier, and a row matching several such combinations comes back
        /// several times. The inner join to PRODUCT leaves out groups whose product row is missing.
        /// </summary>
        public static List<ManufactureGroup> SelectDuplicated()
        {
            return
                GenericSelect(
                    "SELECT MG.* FROM MANUFACTURE_GROUP MG " +
                    " INNER JOIN (SELECT MANUFACTURE_GROUP.NUMBER, MANUFACTURE_GROUP.PRODUCT_ID, COUNT(MANUFACTURE_GROUP.PRODUCT_ID) AS PRODUCT_COUNT" +
                    "  ,MANUFACTURE_GROUP_CHEMISTRY.SUPPLIER_COMPANY_ID " +
                    " FROM MANUFACTURE_GROUP" +
                    " INNER JOIN PRODUCT ON MANUFACTURE_GROUP.PRODUCT_ID = PRODUCT.ID " +
                    " LEFT JOIN MANUFACTURE_GROUP_CHEMISTRY ON MANUFACTURE_GROUP.ID = MANUFACTURE_GROUP_CHEMISTRY.MANUFACTURE_GROUP_ID " +
                    " GROUP BY MANUFACTURE_GROUP.NUMBER, MANUFACTURE_GROUP.PRODUCT_ID, MANUFACTURE_GROUP_CHEMISTRY.SUPPLIER_COMPANY_ID) SEL_MG " +
                    " ON (SEL_MG.NUMBER = MG.NUMBER) AND (SEL_MG.PRODUCT_ID = MG.PRODUCT_ID) AND (PRODUCT_COUNT > 1); ");
        }

        /// <summary>
        /// Every group, unfiltered and unordered.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ManufactureGroup> SelectAll()
        {
            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(), "select * from MANUFACTURE_GROUP") as List<ManufactureGroup>;
        }

        /// <summary>
        /// PROD_LENGTH &gt; 0 leaves out groups at zero, with negative stock or with a NULL length.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ManufactureGroup> SelectAllWithLen()
        {
            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(), "SELECT * FROM MANUFACTURE_GROUP WHERE PROD_LENGTH > 0") as List<ManufactureGroup>;
        }

        /// <summary>
        /// A list rather than one object: empty when the id is unknown, otherwise the single row
        /// with that key.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ManufactureGroup> SelectAll(Int64 id)
        {
            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(), "SELECT * FROM MANUFACTURE_GROUP WHERE ID = ?", new object[] {id}) as List<ManufactureGroup>;
        }

        /// <summary>
        /// Static forms of insert, update and delete that take the object as an argument, so
        /// data-binding controls can call them; each delegates to the instance method of the same
        /// name.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static ManufactureGroup Insert(ManufactureGroup m)
        {
            return m.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static ManufactureGroup Update(ManufactureGroup m)
        {
            return m.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(ManufactureGroup m)
        {
            m.Delete();
        }

        /// <summary>
        /// Sets prod_length to 0 on every row of the table, since there is no WHERE;
        /// UpdateStockByInventory is what recomputes those values from movements.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static void EmptyLength()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("UPDATE manufacture_group SET prod_length = 0");

            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(builder.ToString());
            }
        }

        /// <summary>
        /// One row per chemistry link for each group of the product, carrying the supplier's
        /// COMPANY.NAME; a group with no link still appears once with a NULL supplier name, and one
        /// with several links appears several times. lngProductId is a long, so the appended text
        /// holds only digits.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToDetails(long lngProductId)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(" SELECT ");
            builder.Append(" MANUFACTURE_GROUP.*  ");
            builder.Append(" ,COMPANY.NAME AS SUPPLIER_NAME ");
            builder.Append(" FROM MANUFACTURE_GROUP ");
            builder.Append(" LEFT JOIN MANUFACTURE_GROUP_CHEMISTRY ON MANUFACTURE_GROUP.ID = MANUFACTURE_GROUP_CHEMISTRY.MANUFACTURE_GROUP_ID");
            builder.Append(" LEFT JOIN COMPANY ON MANUFACTURE_GROUP_CHEMISTRY.SUPPLIER_COMPANY_ID = COMPANY.ID ");
            builder.Append(" WHERE MANUFACTURE_GROUP.PRODUCT_ID = " + lngProductId);
            builder.Append(" ORDER BY MANUFACTURE_GROUP.NUMBER");

            string command = builder.ToString();

            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(command);
            }
        }

        /// <summary>
        /// SUM over no rows yields NULL, which is returned as 0, so a product with no groups
        /// reports zero.
        /// </summary>
        public static decimal SelectTotalLengthProduct(Int64 lngProductID)
        {
            object value;
            lock (DatabaseLock.SYNC_ROOT)
            {
                value = DataObjectRow.ExecuteScalar("SELECT SUM(prod_length) FROM manufacture_group WHERE product_id = ?", new object[] { lngProductID });
            }

            return value != null && value != DBNull.Value ? Convert.ToDecimal(value) : 0;
        }

        /// <summary>
        /// Adds up, per product, the quantities moved strictly after dtStartDate in four kinds of
        /// movement. Each UNION ALL branch fills its own column and zeros the other three, so the
        /// outer SUM by product_id keeps them apart: one purchase of 10 and two sales of 3 give
        /// purchase_length 10, sell_length 6, transfer and lost 0. The same date fills all four ?
        /// marks, and products with no such movement produce no row.
        /// </summary>
        public static List<DataObjectRow> GetLengthInMovimentation(DateTime dtStartDate)
        {
            List<DataObjectRow> objDataObjectRowColl;

            object[] objParam = new object[4] {dtStartDate, dtStartDate, dtStartDate, dtStartDate};

            lock (DatabaseLock.SYNC_ROOT)
            {
                objDataObjectRowColl = DataObjectRow.Select(@"
SELECT
product_id AS product_id,
SUM(purchase_length) AS purchase_length,
SUM(sell_length) AS sell_length,
SUM(transfer_length) AS transfer_length,
SUM(lost_length) AS lost_length
FROM
(
SELECT
p.id AS product_id,
rpmg.prod_lengtH AS purchase_length,
0 AS sell_length,
0 AS transfer_length,
0 AS lost_length
FROM
product p
INNER JOIN manufacture_group mg ON p.id = mg.product_id
INNER JOIN rel_purchase_manufacture_group rpmg ON mg.id = rpmg.manufacture_group_id
INNER JOIN purchase ON purchase.id = rpmg.purchase_id

WHERE purchase.purchase_date > ?

UNION ALL

SELECT
p.id AS product_id,
0 AS purchase_length,
rsmg.prod_length AS sell_length,
0 AS transfer_length,
0 AS lost_length
from
product p
INNER JOIN manufacture_group mg ON p.id = mg.product_id
INNER JOIN rel_sell_manufacture_group rsmg ON mg.id = rsmg.manufacture_group_id
INNER JOIN sell ON sell.id = rsmg.sell_id

WHERE sell.sell_date > ?

UNION ALL

SELECT
p.id AS product_id,
0 AS purchase_length,
0 AS sell_length,
rtmg.prod_length AS transfer_length,
0 AS lost_length
FROM
product p
INNER JOIN manufacture_group mg ON p.id = mg.product_id
INNER JOIN rel_transfer_manufacture_group rtmg ON mg.id = rtmg.manufacture_group_id
INNER JOIN transfer ON transfer.id = rtmg.transfer_id
WHERE transfer.transfer_date > ?

UNION ALL

SELECT
p.id AS product_id,
0 AS purchase_length,
0 AS sell_length,
0 AS transfer_length,
rlmg.prod_length AS lost_length
FROM
product p
INNER JOIN manufacture_group mg ON p.id = mg.product_id
INNER JOIN rel_lost_manufacture_group rlmg ON mg.id = rlmg.manufacture_group_id
INNER JOIN lost ON lost.id = rlmg.lost_id

WHERE lost.lost_date > ?
)
GROUP BY product_id",objParam);
            }

            return objDataObjectRowColl;
        }

        /// <summary>
        /// Snapshots stock at dateTime into the given inventory. GetAllManufactureGroupsStockByDate
        /// with notZeroes true returns one row per group and chemistry link whose computed TOTAL is
        /// not zero, and each becomes a RelInventoryManufactureGroup with TOTAL as its quantity and
        /// a missing supplier or measure type stored as 0. The lock is taken again inside the
        /// called method, which a C# lock allows on the same thread.
        /// </summary>
        public static void CopyToInventoryOnDate(Inventory objInventory, DateTime dateTime)
        {
            List<DataObjectRow> dataObjectRows;
            
            lock (DatabaseLock.SYNC_ROOT)
            {
                dataObjectRows = GetAllManufactureGroupsStockByDate(dateTime, true);
            }

            // Select is lazy: these objects are only built as the foreach below enumerates them,
            // after the lock has been released.
            var relInvenManufactureGroups = dataObjectRows.Select(manGroup => new RelInventoryManufactureGroup
                                                                                 {
                                                                                     InventoryId = objInventory.Id,
                                                                                     ManufactureGroupId = Convert.ToInt64(manGroup["id"]),
                                                                                     SupplierId =
                                                                                         manGroup["supplier_company_id"] != DBNull.Value && manGroup["supplier_company_id"] != null ? 
                                                                                             Convert.ToInt64(manGroup["supplier_company_id"]) : 0,
                                                                                     MeasureType =
                                                                                         manGroup["measure_type"] != DBNull.Value && manGroup["measure_type"] != null ? 
                                                                                             Convert.ToInt64(manGroup["measure_type"]) : 0,
                                                                                     ProductLength = Convert.ToDecimal(manGroup["total"])
                                                                                 });
            // For each row the group and its Product are loaded to copy the product class before
            // the insert, so every row costs two lookups and one insert, all outside the lock.
            foreach (RelInventoryManufactureGroup dataObjectRow in relInvenManufactureGroups)
            {
                var manGroup = new ManufactureGroup(dataObjectRow.ManufactureGroupId);
                dataObjectRow.ProductClass = (new Product(manGroup.ProductId)).ProductClass;
                dataObjectRow.Insert();
            }
        }

        /// <summary>
        /// Same steps as CopyToInventoryOnDate, using the inventory's own InventoryDate as the
        /// snapshot date.
        /// </summary>
        public static void CopyToInventory(Inventory objInventory)
        {
            List<DataObjectRow> dataObjectRows;

            lock (DatabaseLock.SYNC_ROOT)
            {
                dataObjectRows = GetAllManufactureGroupsStockByDate(objInventory.InventoryDate,true);
            }

            var relInvenManufactureGroups = dataObjectRows.Select(manGroup => new RelInventoryManufactureGroup
                                                                                  {
                                                                                      InventoryId = objInventory.Id,
                                                                                      ManufactureGroupId = Convert.ToInt64(manGroup["id"]),
                                                                                      SupplierId =
                                                                                          manGroup["supplier_company_id"] != DBNull.Value && manGroup["supplier_company_id"] != null ? 
                                                                                              Convert.ToInt64(manGroup["supplier_company_id"]) : 0,
                                                                                      MeasureType =
                                                                                          manGroup["measure_type"] != DBNull.Value && manGroup["measure_type"] != null ? 
                                                                                              Convert.ToInt64(manGroup["measure_type"]) : 0,
                                                                                      ProductLength = Convert.ToDecimal(manGroup["total"])
                                                                                  });
            foreach (RelInventoryManufactureGroup dataObjectRow in relInvenManufactureGroups)
            {
                var manGroup = new ManufactureGroup(dataObjectRow.ManufactureGroupId);
                dataObjectRow.ProductClass = (new Product(manGroup.ProductId)).ProductClass;
                dataObjectRow.Insert();
            }
        }

        public static object SelectToGridView(object p)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns one flattened row joining the group with its product and manufacturer fields;
        /// both joins are INNER, so a group without a product, or whose product has no
        /// manufacturer, yields no row.
        /// </summary>
        public static DataObjectRow SelectRow(long id)
        {
            StringBuilder builder = new StringBuilder();
            
            builder.Append(" SELECT ");
            builder.Append(" p.id as product_id,");
            builder.Append(" p.name as product_name,");
            builder.Append(" p.register_ms,");
            builder.Append(" p.product_type,");
            builder.Append(" m.id as manufacture_id,");
            builder.Append(" m.name as manufacture_name,");
            builder.Append(" mg.number,");
            builder.Append(" mg.medicine_measure_type,");
            builder.Append(" mg.prod_length,");
            builder.Append(" mg.prod_length_anvisa,");
            builder.Append(" mg.expiration_date,");
            builder.Append(" mg.last_validation_date,");
            builder.Append(" mg.maturity_date");
            builder.Append(" FROM ");
            builder.Append(" manufacture_group mg");
            builder.Append("         INNER JOIN product p ON (mg.product_id=p.id ) ");
            builder.Append("         INNER JOIN manufacture m ON (p.manufacture_id=m.id ) ");
            builder.Append(" WHERE mg.id = ").Append(id);

            try
            {
                lock (DatabaseLock.SYNC_ROOT)
                {
                    return DataObjectRow.SelectSingle(builder.ToString());
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// The same SELECT * by id as SelectRow(DataRow); Rows[0] throws IndexOutOfRangeException
        /// when the id does not exist instead of returning null.
        /// </summary>
        public static DataRow SelectDataRow(long manGroupId)
        {
            string strQuery = string.Format("SELECT * FROM manufacture_group WHERE id={0}", manGroupId);

            DataSet objDataSet;

            lock (DatabaseLock.SYNC_ROOT)
            {
                objDataSet = DataObjectRow.DataSource(strQuery);
            }

            return objDataSet.Tables[0].Rows[0];
        }

        /// <summary>
        /// Only groups whose product has product_type 0. strOrderBy is appended as raw SQL after
        /// ORDER BY, and an empty string leaves the result unordered.
        /// </summary>
        public static List<ManufactureGroup> SelectMedicineList(string strOrderBy)
        {
            StringBuilder objSBcommand = new StringBuilder();
            
            objSBcommand.Append(" SELECT mg.* ");
            objSBcommand.Append(" FROM manufacture_group mg INNER JOIN  product p ON p.id=mg.product_id ");
            objSBcommand.Append(" WHERE p.product_type=0 ");

            if (strOrderBy != string.Empty)
                objSBcommand.Append(" ORDER BY ").Append(strOrderBy);

            return new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(), objSBcommand.ToString()) as List<ManufactureGroup>;
        }

        /// <summary>
        /// The derived table counts how often each NUMBER occurs within the product, and the join
        /// keeps only that product's groups whose number occurs more than once, ordered so
        /// duplicates sit together. lngProductId is bound twice because the inner and the outer
        /// query each filter on it. When there are no duplicates the result is null rather than an
        /// empty list, so callers have to check for null.
        /// </summary>
        public static List<ManufactureGroup> GetDuplicationsByProduct(long lngProductId)
        {
            var objManufactureGroupColl = new ManufactureGroup().SelectInternal(new List<ManufactureGroup>(), @"SELECT MANUFACTURE_GROUP.* FROM MANUFACTURE_GROUP
INNER JOIN
(SELECT COUNT(ID) AS COUNTER, NUMBER

FROM MANUFACTURE_GROUP WHERE MANUFACTURE_GROUP.PRODUCT_ID = ? GROUP BY NUMBER) MG

ON MANUFACTURE_GROUP.NUMBER = MG.NUMBER
WHERE MG.COUNTER > 1 AND MANUFACTURE_GROUP.PRODUCT_ID = ? ORDER BY MANUFACTURE_GROUP.NUMBER", new object[] { lngProductId, lngProductId }) as List<ManufactureGroup>;

            if (objManufactureGroupColl != null && objManufactureGroupColl.Count > 0)
            {
                return objManufactureGroupColl;
            }
            else
                return null;
        }

        public static void UnifyManufactureGroups(ManufactureGroup manGroup, ManufactureGroup manGroupRef)
        {
            throw new Exception("UnifyManufactureGroups Obsoleto");
        }

        /// <summary>
        /// Writes only three columns of the given group, matched by Id, and leaves all others,
        /// including PROD_LENGTH, untouched. The values come from the getters, so a NULL expiration
        /// read as DateTime.MinValue is written back as MinValue and the row still counts in
        /// GetCountExpirationDate, while a NULL PROD_LENGTH_ANVISA is written back as 0.
        /// </summary>
        public static void SaveCache(ManufactureGroup manGroup)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery("UPDATE MANUFACTURE_GROUP SET PROD_LENGTH_ANVISA = ?, LAST_VALIDATION_DATE = ?, EXPIRATION_DATE = ? WHERE ID = ?", new object[] {manGroup.ProductLengthAnvisa,manGroup.LastValidationDate,manGroup.ExpirationDate,manGroup.Id});
            }
        }

        /// <summary>
        /// Copies PROD_LENGTH into PROD_LENGTH_ANVISA on every row.
        /// </summary>
        public static void ResetProdLengthAnvisa()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery("UPDATE MANUFACTURE_GROUP SET PROD_LENGTH_ANVISA = PROD_LENGTH");
            }

        }

        /// <summary>
        /// Nulls EXPIRATION_DATE on all rows, which returns every group to the set that
        /// SelectItemsNotSynchronized and GetCountExpirationDate report.
        /// </summary>
        public static void ResetCache()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery("UPDATE MANUFACTURE_GROUP SET EXPIRATION_DATE = NULL");
            }
        }

        /// <summary>
        /// Builds 'UPDATE table SET k1 = ? , k2 = ? ' from the dictionary keys and binds the values
        /// in the same order, which OrderedDictionary keeps as insertion order: {A:1, B:2} becomes
        /// 'UPDATE T SET A = ? , B = ? ' with [1, 2]. With no WHERE every row of strTable receives
        /// these values; the table name and keys go into the text as given. With no entries the
        /// statement ends right after SET.
        /// </summary>
        public static void UpdateSet(String strTable, OrderedDictionary fields)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("UPDATE ");
            builder.Append(strTable);
            builder.Append(" SET ");
            // The separator is written before every field except the first.
            bool first = true;
            foreach (object strField in fields.Keys)
            {
                if (!first)
                    builder.Append(", ");
                first = false;
                builder.Append(strField);
                builder.Append(" = ? ");
            }

            object[] values = new object[fields.Count];
            fields.Values.CopyTo(values, 0);

            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(builder.ToString(), values);
            }
        }

        /// <summary>
        /// A NULL column and an unknown id both give DateTime.MinValue, the same mapping as the
        /// MaturityDate property.
        /// </summary>
        public static DateTime GetMaturityDate(long id)
        {
            object ret = new ManufactureGroup().InternalExecuteScalar("SELECT MATURITY_DATE FROM MANUFACTURE_GROUP WHERE ID =?", new object[] {id});
            if (ret == null || ret == DBNull.Value)
                return DateTime.MinValue;
            return Convert.ToDateTime(ret);
        }

        /// <summary>
        /// Reconstructs the group's quantity as it stood at dateTime by starting from the current
        /// PROD_LENGTH and undoing everything dated after it: purchases and type-0 inventories are
        /// subtracted, while sales (PROD_LENGTH times SUB_LENGTH per row), losses and transfers are
        /// added back. Example: PROD_LENGTH 100, a later purchase of 30, a later sale row of 5 × 2
        /// and a later loss of 4 give 100 − 30 + 10 + 4 = 84. Movements dated exactly at dateTime
        /// are not undone, since every test is strictly greater.
        /// </summary>
        public static decimal GetStockByDate(DateTime dateTime,long lngManufactureGroupID)
        {
            // The id fills all six {0} slots and the five ? marks all take dateTime. Every
            // subquery is pinned to that id, so the outer FROM manufacture_group only repeats the
            // same total on each row and the scalar is that value; an empty table yields no row
            // and therefore 0.
            String strQuery=String.Format(@" SELECT
(
COALESCE
(
(
select mg2.prod_length
from  MANUFACTURE_GROUP mg2 where mg2.id = {0}
) ,0
)
-
COALESCE
(
(
select sum(rpmg2.PROD_LENGTH)
from ( REL_PURCHASE_MANUFACTURE_GROUP rpmg2
INNER JOIN PURCHASE p2 ON (p2.ID = rpmg2.PURCHASE_ID))
WHERE  rpmg2.MANUFACTURE_GROUP_ID = {0} and p2.PURCHASE_DATE > ?
),0
)
-
COALESCE
(
(
select sum(rimg.PROD_LENGTH)
from ( REL_INVENTORY_MANUFACTURE_GROUP rimg
INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0))
WHERE  rimg.MANUFACTURE_GROUP_ID = {0} and i.inventory_date > ?
),0
)
+
COALESCE
(
(
select CAST(sum(CAST(rpmg4.PROD_LENGTH AS NUMERIC(18,7))*CAST(rpmg4.sub_length AS NUMERIC(18,7))) AS NUMERIC(18,9))
from ( REL_SELL_MANUFACTURE_GROUP rpmg4
INNER JOIN SELL s4 ON(s4.ID = rpmg4.sell_id))
WHERE  rpmg4.MANUFACTURE_GROUP_ID={0} and  s4.sell_DATE > ?

) ,0
)
+
COALESCE
(
(
select sum(rpmg5.PROD_LENGTH)
from ( REL_LOST_MANUFACTURE_GROUP rpmg5
INNER JOIN LOST s5 ON(s5.ID = rpmg5.lost_id))
WHERE  rpmg5.MANUFACTURE_GROUP_ID={0} and s5.lost_DATE > ?

) ,0
)
+
COALESCE
(
(
select sum(rpmg6.PROD_LENGTH)
from ( REL_TRANSFER_MANUFACTURE_GROUP rpmg6
INNER JOIN TRANSFER s6 ON(s6.ID = rpmg6.transfer_id))
WHERE  rpmg6.MANUFACTURE_GROUP_ID={0} and s6.transfer_DATE > ?

) ,0
)
) as total FROM manufacture_group
",lngManufactureGroupID);

            object objRetorno;
            
            
            lock (DatabaseLock.SYNC_ROOT)
            {
                objRetorno = DataObjectRow.ExecuteScalar(strQuery, new object[] { dateTime, dateTime, dateTime, dateTime, dateTime });
            }

            return objRetorno == null || objRetorno == DBNull.Value ? 0 : Convert.ToDecimal(objRetorno);
        }

        /// <summary>
        /// Returns only TOTAL from GetManufactureGroupStockByDate, or 0 when the id matches no
        /// group. The inner method locks the same object again, which does not block because the
        /// lock is re-entrant for the thread holding it.
        /// </summary>
        public static decimal GetCountFromDate(long manGroupId, DateTime datetime, IDbTransaction transaction = null)
        {
            DataObjectRow mg;
            lock (DatabaseLock.SYNC_ROOT)
            {
                mg = GetManufactureGroupStockByDate(manGroupId, datetime, transaction);
            }
            return mg == null ? 0 : mg["TOTAL"].To<decimal>();
        }

        /// <summary>
        /// Applies the GetStockByDate formula to one group but returns the whole flattened row:
        /// TOTAL, all group columns, chemistry supplier and measure type, supplier company,
        /// manufacturer and product fields. The id binds sixth because its ? in the FROM clause
        /// comes after the five date marks in the text. With several chemistry links only the first
        /// row is returned; null when the id is unknown.
        /// </summary>
        public static DataObjectRow GetManufactureGroupStockByDate(long manGroupId, DateTime dateTime, IDbTransaction transaction = null)
        {

            var param = new object[]{dateTime,dateTime,dateTime,dateTime,dateTime,manGroupId};
            List<DataObjectRow> dataObjectRows;

            lock (DatabaseLock.SYNC_ROOT)
            {
                dataObjectRows = DataObjectRow.Select(@"
SELECT * FROM
(
	SELECT
	(
		COALESCE
		(
			(
				SELECT MG2.PROD_LENGTH
				FROM  MANUFACTURE_GROUP MG2 WHERE MG2.ID = MG.ID
				) ,0
			)
		-
		COALESCE
		(
			(
				SELECT SUM(RPMG2.PROD_LENGTH)
				FROM ( REL_PURCHASE_MANUFACTURE_GROUP RPMG2
					INNER JOIN PURCHASE P2 ON (P2.ID = RPMG2.PURCHASE_ID))
				WHERE  RPMG2.MANUFACTURE_GROUP_ID = MG.ID AND P2.PURCHASE_DATE > ?
				),0
			)
		-
		COALESCE
		(
			(
				SELECT SUM(RIMG.PROD_LENGTH)
				FROM ( REL_INVENTORY_MANUFACTURE_GROUP RIMG
					INNER JOIN INVENTORY I ON (I.ID = RIMG.INVENTORY_ID AND I.INVENTORY_TYPE=0))
				WHERE  RIMG.MANUFACTURE_GROUP_ID = MG.ID AND I.INVENTORY_DATE > ?
				),0
			)
		+
		COALESCE
		(
			(
				SELECT CAST(SUM(CAST(RPMG4.PROD_LENGTH AS NUMERIC(18,7))*CAST(RPMG4.SUB_LENGTH AS NUMERIC(18,7))) AS NUMERIC(18, 9))
				FROM ( REL_SELL_MANUFACTURE_GROUP RPMG4
					INNER JOIN SELL S4 ON(S4.ID = RPMG4.SELL_ID))
				WHERE  RPMG4.MANUFACTURE_GROUP_ID=MG.ID AND  S4.SELL_DATE > ?

				) ,0
			)
		+
		COALESCE
		(
			(
				SELECT SUM(RPMG5.PROD_LENGTH)
				FROM ( REL_LOST_MANUFACTURE_GROUP RPMG5
					INNER JOIN LOST S5 ON(S5.ID = RPMG5.LOST_ID))
				WHERE  RPMG5.MANUFACTURE_GROUP_ID=MG.ID AND S5.LOST_DATE > ?

				) ,0
			)
		+
		COALESCE
		(
			(
				SELECT SUM(RPMG6.PROD_LENGTH)
				FROM ( REL_TRANSFER_MANUFACTURE_GROUP RPMG6
					INNER JOIN TRANSFER S6 ON(S6.ID = RPMG6.TRANSFER_ID))
				WHERE  RPMG6.MANUFACTURE_GROUP_ID=MG.ID AND S6.TRANSFER_DATE > ?

				) ,0
			)
		) AS TOTAL,
MG.*,
MANG.SUPPLIER_COMPANY_ID,
MANG.MEASURE_TYPE,
SUPPLIER_COMPANY.ID AS SUPPLIER_ID,
SUPPLIER_COMPANY.NAME AS SUPPLIER_NAME,
SUPPLIER_COMPANY.CNPJ AS SUPPLIER_CNPJ,
M.NAME AS MANUFACTURE_NAME,
P.NAME AS PRODUCT_NAME,
P.PRODUCT_CLASS AS PRODUCT_CLASS,
P.REGISTER_MS,
P.CODE_DCB,
P.PRODUCT_TYPE,
P.PRODUCT_ACTIVE
FROM (SELECT * FROM MANUFACTURE_GROUP WHERE ID = ?) MG LEFT JOIN MANUFACTURE_GROUP_CHEMISTRY MANG ON(MANG.MANUFACTURE_GROUP_ID = MG.ID)
LEFT JOIN PRODUCT P ON (P.ID=MG.PRODUCT_ID)
LEFT JOIN MANUFACTURE M ON (M.ID = P.MANUFACTURE_ID)
LEFT JOIN COMPANY SUPPLIER_COMPANY   ON (SUPPLIER_COMPANY.ID = MANG.SUPPLIER_COMPANY_ID)
)
",transaction,param.ToArray());
            }

            return dataObjectRows.FirstOrDefault();
        }

        public static void _test()
        {
            GetCountFromDate(86186,DateTime.Now);
        }

        /// <summary>
        /// The same stock-at-date formula for every group at once, giving one row per group and
        /// chemistry link, or one row with NULL supplier fields when a group has no link. The five
        /// date values fill the five ? marks of the formula, and the optional transaction is passed
        /// through to DataObjectRow.Select.
        /// </summary>
        public static List<DataObjectRow> GetAllManufactureGroupsStockByDate(DateTime dateTime,bool notZeroes, IDbTransaction transaction = null)
        {
            String strQuery = String.Format(@" 
SELECT * FROM
(
SELECT
(
COALESCE
(
(
SELECT MG2.PROD_LENGTH
FROM  MANUFACTURE_GROUP MG2 WHERE MG2.ID = MG.ID
) ,0
)
-
COALESCE
(
(
SELECT SUM(RPMG2.PROD_LENGTH)
FROM ( REL_PURCHASE_MANUFACTURE_GROUP RPMG2
INNER JOIN PURCHASE P2 ON (P2.ID = RPMG2.PURCHASE_ID))
WHERE  RPMG2.MANUFACTURE_GROUP_ID = MG.ID AND P2.PURCHASE_DATE > ?
),0
)
-
COALESCE
(
(
SELECT SUM(RIMG.PROD_LENGTH)
FROM ( REL_INVENTORY_MANUFACTURE_GROUP RIMG
INNER JOIN INVENTORY I ON (I.ID = RIMG.INVENTORY_ID AND I.INVENTORY_TYPE=0))
WHERE  RIMG.MANUFACTURE_GROUP_ID = MG.ID AND I.INVENTORY_DATE > ?
),0
)
+
COALESCE
(
(
SELECT CAST(SUM(CAST(RPMG4.PROD_LENGTH AS NUMERIC(18,7))*CAST(RPMG4.SUB_LENGTH AS NUMERIC(18,7))) AS NUMERIC(18, 9))
FROM ( REL_SELL_MANUFACTURE_GROUP RPMG4
INNER JOIN SELL S4 ON(S4.ID = RPMG4.SELL_ID))
WHERE  RPMG4.MANUFACTURE_GROUP_ID=MG.ID AND  S4.SELL_DATE > ?

) ,0
)
+
COALESCE
(
(
SELECT SUM(RPMG5.PROD_LENGTH)
FROM ( REL_LOST_MANUFACTURE_GROUP RPMG5
INNER JOIN LOST S5 ON(S5.ID = RPMG5.LOST_ID))
WHERE  RPMG5.MANUFACTURE_GROUP_ID=MG.ID AND S5.LOST_DATE > ?

) ,0
)
+
COALESCE
(
(
SELECT SUM(RPMG6.PROD_LENGTH)
FROM ( REL_TRANSFER_MANUFACTURE_GROUP RPMG6
INNER JOIN TRANSFER S6 ON(S6.ID = RPMG6.TRANSFER_ID))
WHERE  RPMG6.MANUFACTURE_GROUP_ID=MG.ID AND S6.TRANSFER_DATE > ?

) ,0
)
) AS TOTAL,
MG.*,
MANG.SUPPLIER_COMPANY_ID,
MANG.MEASURE_TYPE,
SUPPLIER_COMPANY.ID AS SUPPLIER_ID,
SUPPLIER_COMPANY.NAME AS SUPPLIER_NAME,
SUPPLIER_COMPANY.CNPJ AS SUPPLIER_CNPJ,
M.NAME AS MANUFACTURE_NAME,
P.NAME AS PRODUCT_NAME,
P.PRODUCT_CLASS AS PRODUCT_CLASS,
P.REGISTER_MS,
P.CODE_DCB,
P.PRODUCT_TYPE,
P.PRODUCT_ACTIVE
FROM MANUFACTURE_GROUP MG LEFT JOIN MANUFACTURE_GROUP_CHEMISTRY MANG ON(MANG.MANUFACTURE_GROUP_ID = MG.ID)
LEFT JOIN PRODUCT P ON (P.ID=MG.PRODUCT_ID)
LEFT JOIN MANUFACTURE M ON (M.ID = P.MANUFACTURE_ID)
LEFT JOIN COMPANY SUPPLIER_COMPANY   ON (SUPPLIER_COMPANY.ID = MANG.SUPPLIER_COMPANY_ID)



)");
            var param = new List<object>();
            param.AddRange(new object[] { dateTime, dateTime, dateTime, dateTime, dateTime });

            // The filter is appended after the closing parenthesis of the derived table, so it
            // applies in the outer SELECT, where TOTAL exists as a column; inside the derived
            // table the alias could not be used in a WHERE.
            if(notZeroes)
                strQuery += " WHERE TOTAL <> 0 ";
            
            
            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.Select(strQuery, transaction, param.ToArray());
            }
        }

        /// <summary>
        /// Searches dtStartDate to dtEndDate, both inclusive, for a date at which the group's
        /// reconstructed stock, computed with the GetStockByDate formula, is below the absolute
        /// delta. The candidate dates are every purchase, sale, loss, transfer and type-0 inventory
        /// date of the group inside the range plus the two ends themselves, made distinct by GROUP
        /// BY. An inverted range returns DateTime.MinValue at once, as does a null scalar when no
        /// date qualifies.
        /// </summary>
        public static DateTime GetNegativeStockDate(DateTime dtStartDate, DateTime dtEndDate, long lngManufactureGroupID, decimal dcmDeltaLength, IDbTransaction transaction = null)
        {
            if (dtStartDate > dtEndDate)
                return DateTime.MinValue;
            
            // Values bind by position: a start/end pair for each of the five movement branches,
            // start and end again for the two CAST(? AS DATE) rows read from the one-row
            // RDB$DATABASE table, then the threshold, giving twelve dates followed by one decimal.
            String strQuery = String.Format(@"
SELECT MOVIMENTATION_DATE
FROM
(
SELECT MOVIMENTATION_DATE

FROM (
SELECT p.purchase_date as movimentation_date
FROM rel_purchase_manufacture_group r INNER JOIN purchase p ON (p.ID = r.purchase_id)
WHERE  r.manufacture_group_id = {0} AND ? <=  p.purchase_date AND p.purchase_date <=?
UNION ALL
SELECT s.sell_date as movimentation_date
FROM rel_sell_manufacture_group r INNER JOIN sell s ON (s.id = r.sell_id)
WHERE  r.manufacture_group_id = {0} AND ? <=  s.sell_date AND s.sell_date <=?
UNION ALL
SELECT l.lost_date as movimentation_date
FROM rel_lost_manufacture_group r INNER JOIN lost l ON (l.id = r.lost_id)
WHERE  r.manufacture_group_id = {0} AND ? <=  l.lost_date AND l.lost_date <=?
UNION ALL
SELECT t.transfer_date as movimentation_date
FROM rel_transfer_manufacture_group r INNER JOIN transfer t ON (t.id = r.transfer_id)
WHERE  r.manufacture_group_id = {0} AND ? <=  t.transfer_date AND t.transfer_date <=?
UNION ALL
SELECT i.inventory_date as movimentation_date
FROM rel_inventory_manufacture_group r INNER JOIN inventory i ON (i.id = r.inventory_id AND i.inventory_type=0 )
WHERE  r.manufacture_group_id = {0} AND ? <=  i.inventory_date AND i.inventory_date <=?
UNION ALL
SELECT CAST(? as DATE) FROM RDB$DATABASE
UNION ALL
SELECT CAST(? as DATE) FROM RDB$DATABASE
)

GROUP BY MOVIMENTATION_DATE
)
WHERE

(
COALESCE
(
(
select mg2.prod_length
from  MANUFACTURE_GROUP mg2 where mg2.id = {0}
) ,0
)
-
COALESCE
(
(
select sum(rpmg2.PROD_LENGTH)
from ( REL_PURCHASE_MANUFACTURE_GROUP rpmg2
INNER JOIN PURCHASE p2 ON (p2.ID = rpmg2.PURCHASE_ID))
WHERE  rpmg2.MANUFACTURE_GROUP_ID = {0} and p2.PURCHASE_DATE > MOVIMENTATION_DATE
),0
)
-
COALESCE
(
(
select sum(rimg.PROD_LENGTH)
from ( REL_INVENTORY_MANUFACTURE_GROUP rimg
INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0))
WHERE  rimg.MANUFACTURE_GROUP_ID = {0} and i.inventory_date > MOVIMENTATION_DATE
),0
)
+
COALESCE
(
(
select CAST(sum(CAST(rpmg4.PROD_LENGTH AS NUMERIC(18,7))*CAST(rpmg4.sub_length AS NUMERIC(18,7))) AS NUMERIC(18,9))
from ( REL_SELL_MANUFACTURE_GROUP rpmg4
INNER JOIN SELL s4 ON(s4.ID = rpmg4.sell_id))
WHERE  rpmg4.MANUFACTURE_GROUP_ID={0} and  s4.sell_DATE > MOVIMENTATION_DATE

) ,0
)
+
COALESCE
(
(
select sum(rpmg5.PROD_LENGTH)
from ( REL_LOST_MANUFACTURE_GROUP rpmg5
INNER JOIN LOST s5 ON (s5.ID = rpmg5.lost_id))
WHERE  rpmg5.MANUFACTURE_GROUP_ID={0} and s5.lost_DATE > MOVIMENTATION_DATE

) ,0
)
+
COALESCE
(
(
select sum(rpmg6.PROD_LENGTH)
from ( REL_TRANSFER_MANUFACTURE_GROUP rpmg6
INNER JOIN TRANSFER s6 ON (s6.ID = rpmg6.transfer_id))
WHERE  rpmg6.MANUFACTURE_GROUP_ID={0} and s6.transfer_DATE > MOVIMENTATION_DATE

) ,0
)
) < ?
",lngManufactureGroupID);

            object objRetorno;

            lock (DatabaseLock.SYNC_ROOT)
            {
                // Math.Abs drops the sign of the delta: −5 and 5 both ask whether stock at some
                // candidate date is below 5.
                objRetorno = DataObjectRow.ExecuteScalar(strQuery, transaction,dtStartDate, dtEndDate, dtStartDate, dtEndDate, dtStartDate, dtEndDate, dtStartDate, dtEndDate, dtStartDate, dtEndDate, dtStartDate, dtEndDate, Math.Abs(dcmDeltaLength));
            }

            return objRetorno != null ? Convert.ToDateTime(objRetorno) : DateTime.MinValue;
        }

        /// <summary>
        /// Recomputes PROD_LENGTH for every group from a base inventory forward: the quantity
        /// recorded in that inventory, plus purchases and type-0 inventories dated after it, minus
        /// sales (PROD_LENGTH times SUB_LENGTH), losses and transfers after it. Example: the
        /// inventory holds 50, then a purchase of 20, a sale row of 3 × 2 and a loss of 1 give 50 +
        /// 20 − 6 − 1 = 63. With no WHERE all groups are rewritten, and ones absent from the
        /// inventory start from 0.
        /// </summary>
        public static void UpdateStockByInventory(long inventoryId, int daysToNextAnvisaVerification)
        {
            Inventory objInventory = inventoryId != 0 ? new Inventory(inventoryId) : new Inventory() { InventoryDate = DateTime.MinValue}; //Caso não exista inventário, adicionar todo estoque, a partir de 01/01/0001 - tratar nulls
            var param = new List<object>();
            String strQuery = @" UPDATE manufacture_group mg 
                                              SET mg.prod_length        =
                                                    (
                                                      COALESCE
                                                      (
                                                        (
                                                          SELECT sum(rimg.PROD_LENGTH)
                                                          FROM (REL_INVENTORY_MANUFACTURE_GROUP rimg
                                                            INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID))
                                                          WHERE rimg.MANUFACTURE_GROUP_ID = mg.id AND i.ID = ?
                                                        ), 0
                                                    )
                                                    +
                                                    COALESCE
                                                    (
                                                        (
                                                          SELECT sum(rpmg.PROD_LENGTH)
                                                          FROM (REL_PURCHASE_MANUFACTURE_GROUP rpmg
                                                            INNER JOIN PURCHASE p ON (p.ID = rpmg.PURCHASE_ID))
                                                          WHERE rpmg.MANUFACTURE_GROUP_ID = mg.id AND p.PURCHASE_DATE > ?
                                                        ), 0
                                                    )
                                                    +
                                                    COALESCE
                                                    (
                                                        (
                                                          SELECT sum(rimg.PROD_LENGTH)
                                                          FROM (REL_INVENTORY_MANUFACTURE_GROUP rimg
                                                            INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type = 0))
                                                          WHERE rimg.MANUFACTURE_GROUP_ID = mg.id AND i.inventory_date > ?
                                                        ), 0
                                                    )
                                                    -
                                                    COALESCE
                                                    (
                                                        (
                                                          SELECT CAST(sum(CAST(rpmg4.PROD_LENGTH AS NUMERIC(18, 7)) * CAST(rpmg4.sub_length AS NUMERIC(18, 7))) AS
                                                                      NUMERIC(18, 9))
                                                          FROM (REL_SELL_MANUFACTURE_GROUP rpmg4
                                                            INNER JOIN SELL s4 ON (s4.ID = rpmg4.sell_id))
                                                          WHERE rpmg4.MANUFACTURE_GROUP_ID = mg.id AND s4.sell_DATE > ?
                                                          ), 0
                                                    )
                                                    -
                                                    COALESCE
                                                    (
                                                        (
                                                          SELECT sum(rpmg5.PROD_LENGTH)
                                                          FROM (REL_LOST_MANUFACTURE_GROUP rpmg5
                                                            INNER JOIN LOST s5 ON (s5.ID = rpmg5.lost_id))
                                                          WHERE rpmg5.MANUFACTURE_GROUP_ID = mg.id AND s5.lost_DATE > ?
                                                          ), 0
                                                    )
                                                    -
                                                    COALESCE
                                                    (
                                                        (
                                                          SELECT sum(rpmg6.PROD_LENGTH)
                                                          FROM (REL_TRANSFER_MANUFACTURE_GROUP rpmg6
                                                            INNER JOIN TRANSFER s6 ON (s6.ID = rpmg6.transfer_id))
                                                          WHERE rpmg6.MANUFACTURE_GROUP_ID = mg.id AND s6.transfer_DATE > ?
                                                          ), 0
                                                    )
                                                  ),
                                                mg.last_validation_date = ?";

            // Seven values in ? order: the inventory id for the base sum, then the inventory date
            // for the five movement sums and for the LAST_VALIDATION_DATE assignment.
            param.AddRange(new object[]{ objInventory.Id, objInventory.InventoryDate, objInventory.InventoryDate, objInventory.InventoryDate, objInventory.InventoryDate, objInventory.InventoryDate, objInventory.InventoryDate});

            // A positive day count also sets EXPIRATION_DATE on every row to the inventory date
            // plus that many days, taking rows out of the NULL-or-MinValue set; zero or a negative
            // count leaves expiration dates as they are.
            if (daysToNextAnvisaVerification > 0)
            {
                strQuery += ", mg.expiration_date= ? ";
                param.Add(objInventory.InventoryDate.AddDays(daysToNextAnvisaVerification));
            }

            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(strQuery,param.ToArray());
            }
        }

        /// <summary>
        /// Checks two inventory counts against the movements between them: delta = second count −
        /// first count − purchases − type-0 inventories + sales (PROD_LENGTH times SUB_LENGTH) +
        /// losses + transfers, each movement dated after the first inventory and up to and
        /// including the second. A zero delta means the second count is what the first count plus
        /// the movements predicts. Example: first 50, second 40, a purchase of 20 and sales of 25
        /// give 40 − 50 − 20 + 25 = −5, five fewer than expected. Only non-zero deltas come back,
        /// one per group and chemistry link.
        /// </summary>
        public static List<DataObjectRow> SelectDifferencesBetweenInventories(long lngFirstInventoryId, long lngSecondInventoryId)
        {
            Inventory objFirstInventory = new Inventory(lngFirstInventoryId);
            Inventory objSecondInventory = new Inventory(lngSecondInventoryId);

            String strQuery = String.Format(@"
SELECT delta, id, measure_type, supplier_company_id
FROM
(     SELECT
(
COALESCE
(
(
select sum(rimg.PROD_LENGTH)
from ( REL_INVENTORY_MANUFACTURE_GROUP rimg
INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID ))
WHERE  rimg.MANUFACTURE_GROUP_ID = mg.id  and i.ID = ?
),0
)
-
COALESCE
(
(
select sum(rimg.PROD_LENGTH)
from ( REL_INVENTORY_MANUFACTURE_GROUP rimg
INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID ))
WHERE  rimg.MANUFACTURE_GROUP_ID = mg.id  and i.ID = ?
),0
)
-
COALESCE
(
(
select sum(rpmg.PROD_LENGTH)
from ( REL_PURCHASE_MANUFACTURE_GROUP rpmg
INNER JOIN PURCHASE p ON (p.ID = rpmg.PURCHASE_ID))
WHERE  rpmg.MANUFACTURE_GROUP_ID = mg.id and p.PURCHASE_DATE > ? and p.PURCHASE_DATE <= ?
),0
)
-
COALESCE
(
(
select sum(rimg.PROD_LENGTH)
from ( REL_INVENTORY_MANUFACTURE_GROUP rimg
INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0))
WHERE  rimg.MANUFACTURE_GROUP_ID = mg.id and i.inventory_date > ? and i.inventory_date <= ?
),0
)
+
COALESCE
(
(
select CAST(sum(CAST(rpmg4.PROD_LENGTH AS NUMERIC(18,6))*CAST(rpmg4.sub_length AS NUMERIC(18,6))) AS NUMERIC(18,9))
from ( REL_SELL_MANUFACTURE_GROUP rpmg4
INNER JOIN SELL s4 ON(s4.ID = rpmg4.sell_id))
WHERE  rpmg4.MANUFACTURE_GROUP_ID=mg.id and  s4.sell_DATE > ?  and s4.sell_DATE <= ?

) ,0
)
+
COALESCE
(
(
select sum(rpmg5.PROD_LENGTH)
from ( REL_LOST_MANUFACTURE_GROUP rpmg5
INNER JOIN LOST s5 ON (s5.ID = rpmg5.lost_id))
WHERE  rpmg5.MANUFACTURE_GROUP_ID=mg.id and s5.lost_DATE > ?  and s5.lost_DATE <= ?

) ,0
)
+
COALESCE
(
(
select sum(rpmg6.PROD_LENGTH)
from ( REL_TRANSFER_MANUFACTURE_GROUP rpmg6
INNER JOIN TRANSFER s6 ON (s6.ID = rpmg6.transfer_id))
WHERE  rpmg6.MANUFACTURE_GROUP_ID=mg.id and s6.transfer_DATE > ?  and s6.transfer_DATE <= ?

) ,0
)
) as delta, mg.id, mgc.measure_type, mgc.supplier_company_id
FROM manufacture_group mg left join manufacture_group_chemistry mgc on (mgc.manufacture_group_id = mg.id)
)
WHERE delta<>0");

            lock (DatabaseLock.SYNC_ROOT)
            {
                // Bound in ? order: the second inventory id for the first sum, the first id for
                // the second, then five (first date, second date) pairs for the movement windows.
                return DataObjectRow.Select(strQuery, new object[] { objSecondInventory.Id, objFirstInventory.Id, objFirstInventory.InventoryDate, objSecondInventory.InventoryDate, objFirstInventory.InventoryDate, objSecondInventory.InventoryDate, objFirstInventory.InventoryDate, objSecondInventory.InventoryDate, objFirstInventory.InventoryDate, objSecondInventory.InventoryDate, objFirstInventory.InventoryDate, objSecondInventory.InventoryDate });
            }
        }

        /// <summary>
        /// Maps each group id to its stock at the start of dtInitialDate using the same formula as
        /// the other stock queries: purchases and type-0 inventories are subtracted, sales, losses
        /// and transfers added back. Here every comparison is &gt;=, so movements on that day
        /// itself are undone too. Hashtable.Add throws on a repeated key, which cannot arise
        /// because the query reads manufacture_group alone, keyed by id.
        /// </summary>
        public static Hashtable SelectAllMovimentationLengthByInitialDate(DateTime dtInitialDate)
        {
            Hashtable objHashTable = new Hashtable();
            const string strQueryTemplate = @"SELECT  mg.id as id,
mg.prod_length
-
COALESCE
((
select sum(rpmg.PROD_LENGTH)
from ( REL_PURCHASE_MANUFACTURE_GROUP rpmg
INNER JOIN PURCHASE p ON (p.ID = rpmg.PURCHASE_ID))
WHERE  rpmg.MANUFACTURE_GROUP_ID = mg.id and p.PURCHASE_DATE >= '{0}'
) ,0
)
-
COALESCE
((
select sum(rimg.PROD_LENGTH)
from ( REL_INVENTORY_MANUFACTURE_GROUP rimg
INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0))
WHERE  rimg.MANUFACTURE_GROUP_ID = mg.id and i.inventory_date >= '{0}'
) ,0
)
+
COALESCE
((
select CAST(sum(CAST(rpmg4.PROD_LENGTH AS NUMERIC(18,6))*CAST(rpmg4.sub_length AS NUMERIC(18,6))) AS NUMERIC(18,9))
from ( REL_SELL_MANUFACTURE_GROUP rpmg4
INNER JOIN SELL s4 ON(s4.ID = rpmg4.sell_id))
WHERE  rpmg4.MANUFACTURE_GROUP_ID=mg.id and  s4.sell_DATE >= '{0}'
) ,0
)
+
COALESCE
((
select sum(rpmg5.PROD_LENGTH)
from ( REL_LOST_MANUFACTURE_GROUP rpmg5
INNER JOIN LOST s5 ON (s5.ID = rpmg5.lost_id))
WHERE  rpmg5.MANUFACTURE_GROUP_ID=mg.id and s5.lost_DATE >= '{0}'
) ,0
)
+
COALESCE
((
select sum(rpmg6.PROD_LENGTH)
from ( REL_TRANSFER_MANUFACTURE_GROUP rpmg6
INNER JOIN TRANSFER s6 ON (s6.ID = rpmg6.transfer_id))
WHERE  rpmg6.MANUFACTURE_GROUP_ID=mg.id and s6.transfer_DATE >= '{0}'
) ,0
) as manufacture_group_length

FROM manufacture_group mg";

            // The date is not bound as a parameter but written into the quoted '{0}' literals in
            // the template, formatted as MM/dd/yyyy.
            string strQuery = String.Format(strQueryTemplate, dtInitialDate.ToString("MM/dd/yyyy"));

            List<DataObjectRow> dataObjectRows;

            lock (DatabaseLock.SYNC_ROOT)
            {
                dataObjectRows = DataObjectRow.Select(strQuery);
            }

            foreach (var dataObjectRow in dataObjectRows)
            {
                objHashTable.Add(dataObjectRow["id"], dataObjectRow["manufacture_group_length"]);
            }
            return objHashTable;
        }

        /// <summary>
        /// Lists what an inventory recorded, with TOTAL taken from the inventory row's own
        /// PROD_LENGTH rather than computed, under the same column names the stock-at-date
        /// snapshots use, such as TOTAL, SUPPLIER_CNPJ and PRODUCT_CLASS. Supplier data comes
        /// through SUPPLIER to COMPANY with outer joins, so it is NULL when the chemistry row or
        /// supplier is missing, while the inner product join leaves out groups without a product.
        /// </summary>
        public static List<DataObjectRow> GetAllManufactureGroupsByInventory(long inventoryId)
        {
            const string strQuery = @"
SELECT
COMPANY.CNPJ AS SUPPLIER_CNPJ,
MAN_GROUP_CHEM.MEASURE_TYPE,
PRODUCT.NAME AS PRODUCT_NAME,
MAN_GROUP.MEDICINE_MEASURE_TYPE,
REL.PROD_LENGTH AS TOTAL,
MAN_GROUP.ID,
PRODUCT.ID AS PRODUCT_ID,
PRODUCT.PRODUCT_TYPE,
PRODUCT.REGISTER_MS,
COMPANY.ID AS SUPPLIER_COMPANY_ID,
MAN_GROUP.NUMBER,
COMPANY.NAME AS SUPPLIER_NAME,
PRODUCT.PRODUCT_CLASS,
PRODUCT.CODE_DCB,
MANUFACTURE.NAME AS MANUFACTURE_NAME

FROM REL_INVENTORY_MANUFACTURE_GROUP REL
INNER JOIN MANUFACTURE_GROUP MAN_GROUP
ON MAN_GROUP.ID = REL.MANUFACTURE_GROUP_ID
INNER JOIN PRODUCT
ON PRODUCT.ID = MAN_GROUP.PRODUCT_ID
LEFT OUTER JOIN MANUFACTURE_GROUP_CHEMISTRY MAN_GROUP_CHEM
ON MAN_GROUP_CHEM.MANUFACTURE_GROUP_ID = MAN_GROUP.ID
LEFT OUTER JOIN SUPPLIER
ON SUPPLIER.COMPANY_ID = MAN_GROUP_CHEM.SUPPLIER_COMPANY_ID
LEFT OUTER JOIN COMPANY
ON COMPANY.ID = SUPPLIER.COMPANY_ID
LEFT OUTER JOIN MANUFACTURE
ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID
WHERE REL.INVENTORY_ID = ?";
            List<DataObjectRow> dataObjectRows;
            lock (DatabaseLock.SYNC_ROOT)
            {
                dataObjectRows = DataObjectRow.Select(strQuery, new object[] { inventoryId });
            }
            
            return dataObjectRows;
        }

        /// <summary>
        /// A single-column update by id that neither loads nor saves the whole object; the two
        /// setters below follow the same pattern.
        /// </summary>
        public static void SetMaturityDate(long lngManufactureGroupId, DateTime dtMaturityDate)
        {
            String sqlQuery = "update manufacture_group mg set  mg.maturity_date = ? where mg.id = ?";
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(sqlQuery, new object[] { dtMaturityDate, lngManufactureGroupId });
            }
        }

        /// <summary>
        /// Stores strNumber as given, whereas the Number property trims it.
        /// </summary>
        public static void SetManufactureGroupNumber(long lngManufactureGroupID, string strNumber)
        {
            String sqlQuery = "update manufacture_group mg set mg.number = ? where mg.id = ?";
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(sqlQuery, new object[] { strNumber, lngManufactureGroupID });
            }
        }

        /// <summary>
        /// Writes the column that the MedicineMeasureType property reads.
        /// </summary>
        public static void SetMedicineMeasureType(long lngManufactureGroupID, int intMedicineMeasureType)
        {
            const string sqlQuery = "update manufacture_group mg set mg.medicine_measure_type = ? where mg.id = ?";
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(sqlQuery, new object[] { intMedicineMeasureType, lngManufactureGroupID });
            }
        }
        #endregion DataObject Properties
    }
}
