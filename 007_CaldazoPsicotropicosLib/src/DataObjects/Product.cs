/*
 * Maps one row of the PRODUCT table to a typed object and offers static queries over products for
 * grids, lookups, counts and duplicate checks. An instance reads and writes columns through the
 * base indexer by upper-case column name, and each property converts the raw value to its type.
 * Static methods build SQL text and hand it to base helpers. Values go in either as '?' parameters
 * passed after the statement or formatted straight into the text, and come back as Product lists,
 * DataSets, DataRows, scalars or page counts. Most DataSet and DataRow queries run under a lock on
 * DatabaseLock.SYNC_ROOT, which serializes them against other code holding that lock. PRODUCT_TYPE
 * 0 marks medicines and 1 chemistry products (insumos), and much of the SQL uses those literal
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using FirebirdSql.Data.FirebirdClient;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// The System.ComponentModel DataObject attribute, together with the DataObjectMethod
    /// attributes on the static Select, Insert, Update and Delete methods, lets design-time data
    /// source tools list this class and those methods.
    /// </summary>
    [System.ComponentModel.DataObject]
    public sealed class Product : PsicoDataObject
    {
        /// <summary>
        /// Values stored in PRODUCT_TYPE. The SQL strings below use the literals 0 and 1, not these
        /// constants, so changing a value here does not change those queries.
        /// </summary>
        public const int PROD_MEDICINE = 0;
        public const int PROD_CHEMISTRY = 1; // INSUMO

        /// <summary>
        /// Values stored in PRODUCT_CLASS, compared in IsAntibiotic. CorrectNullProductClasses
        /// writes 0, the PSYCHOTROPIC value, into medicine rows whose class is NULL.
        /// </summary>
        public const int PSYCHOTROPIC = 0;
        public const int ANTIBIOTIC = 1;


        /// <summary>
        /// Every other constructor and static helper starts from this one, which passes the table
        /// name PRODUCT to the base class.
        /// </summary>
        public Product() : base("PRODUCT") {}


        /// <summary>
        /// Transaction is assigned before SelectInternal so the load runs inside the caller's
        /// transaction when one is given. The id is a long, so formatting it into the text can only
        /// produce digits and an optional minus sign.
        /// </summary>
        public Product(long id, IDbTransaction transaction = null) : this()
        {
            Transaction = transaction;
            string sql = string.Format("SELECT * FROM product WHERE id={0}", id);
            SelectInternal(sql);
        }

        /// <summary>
        /// Goes through GetValue&lt;bool&gt;, unlike the other properties, which read the indexer
        /// and convert with Convert or To&lt;T&gt;.
        /// </summary>
        public bool IsApproved
        {
            get { return GetValue<bool>("IS_APPROVED"); }
            set { SetValue("IS_APPROVED", value); }
        }

        /// <summary>
        /// ProductType is a long compared with an int constant. Any type other than 0 or 1 makes
        /// both IsMedicine and IsChemistry false.
        /// </summary>
        public bool IsMedicine
        {
            get { return ProductType == PROD_MEDICINE; }
        }

        public bool IsChemistry
        {
            get { return ProductType == PROD_CHEMISTRY; }
        }

        /// <summary>
        /// Returns true only when PRODUCT_CLASS equals ANTIBIOTIC (1) and the type is medicine or
        /// chemistry. Any other type throws. For example, type 1 with class 1 gives true, type 0
        /// with class 0 gives false, and type 2 throws InvalidOperationException. A NULL
        /// PRODUCT_TYPE or PRODUCT_CLASS throws InvalidCastException from Convert first.
        /// </summary>
        public bool IsAntibiotic
        {
            get
            {
                if(IsMedicine)
                {
                    return ProductClass == ANTIBIOTIC;
                }
                if(IsChemistry)
                {
                    return ProductClass == ANTIBIOTIC;
                }

                // The message says a product must be a medicine or an insumo to be an antibiotic.
                throw new InvalidOperationException("Para ser antibiótico o produto precisa ser medicamento ou insumo");
            }
        }

        /// <summary>
        /// Convert.ToInt32 throws on DBNull, so a row with a NULL class fails here.
        /// CorrectNullProductClasses exists to fill those in for medicines.
        /// </summary>
        public int ProductClass
        {
            get { return Convert.ToInt32(this["PRODUCT_CLASS"]); }
            set { this["PRODUCT_CLASS"] = value; }
        }

        public long Id
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        /// <summary>
        /// Convert.ToString turns DBNull or null into an empty string, so this getter and the other
        /// string getters never return null.
        /// </summary>
        public string Name
        {
            get { return Convert.ToString(this["NAME"]); }
            set { this["NAME"] = value; }
        }

        public string RegisterMS
        {
            get { return Convert.ToString(this["REGISTER_MS"]); }
            set
            {
                string aux = (string) value;
                this["REGISTER_MS"] = aux;
            }
        }

        public string CodeDCB
        {
            get { return Convert.ToString(this["CODE_DCB"]); }
            set { this["CODE_DCB"] = value; }
        }

        /// <summary>
        /// Clamps the value: DBNull becomes 0 and a negative number becomes 0, while other values
        /// pass through. For example, -1 reads as 0 and 3 reads as 3. The setter writes the value
        /// as given, so a stored negative only shows as 0 when read.
        /// </summary>
        public int List
        {
            get
            {
                if(this["LIST"] == DBNull.Value)
                {
                    return 0;
                }

                int aux = Convert.ToInt32(this["LIST"]);
                if(aux >= 0)
                {
                    return aux;
                }

                return 0;
            }
            set { this["LIST"] = value; }
        }

        /// <summary>
        /// Convert.ToInt64 throws on a NULL PRODUCT_TYPE. IsMedicine, IsChemistry and IsAntibiotic
        /// all depend on this getter.
        /// </summary>
        public long ProductType
        {
            get { return Convert.ToInt64(this["PRODUCT_TYPE"]); }
            set { this["PRODUCT_TYPE"] = value; }
        }

        public long ManufactureId
        {
            get { return Convert.ToInt64(this["MANUFACTURE_ID"]); }
            set { this["MANUFACTURE_ID"] = value; }
        }

        /// <summary>
        /// Reads PRODUCT_ACTIVE. The store queries below treat the values 1 and 2 as one group and
        /// 0 as another.
        /// </summary>
        public short Status
        {
            get { return this["PRODUCT_ACTIVE"].To<short>(); }
            set { this["PRODUCT_ACTIVE"] = value; }
        }

        public decimal DosageMin
        {
            get { return this["DOSAGE_MIN"].To<decimal>(); }
            set { this["DOSAGE_MIN"] = value; }
        }

        /// <summary>
        /// Nullable, so To&lt;DateTime?&gt; can give null for a row that has never been verified.
        /// </summary>
        public DateTime? LastVerificationTime
        {
            get { return this["LAST_VERIFICATION_TIME"].To<DateTime?>(); }
            set { this["LAST_VERIFICATION_TIME"] = value; }
        }

        public decimal DosageMax
        {
            get { return this["DOSAGE_MAX"].To<decimal>(); }
            set { this["DOSAGE_MAX"] = value; }
        }

        public string BarCode
        {
            get { return Convert.ToString(this["BAR_CODE"]); }
            set { this["BAR_CODE"] = value; }
        }

        /// <summary>
        /// Matches only medicines (PRODUCT_TYPE 0). REGISTER_MS is sent as a parameter. Returns the
        /// first match, or null when there is none. The optional transaction goes to Query, so a
        /// caller inside a transaction sees its own uncommitted rows.
        /// </summary>
        public static Product SelectByRegisterMs(string regMs, FbTransaction transaction = null)
        {
            List<Product> result = Query<Product>(transaction,
                                                  "SELECT * FROM PRODUCT WHERE ((PRODUCT_TYPE = 0) AND (REGISTER_MS = ?))",
                                                  regMs);
            return result.FirstOrDefault();
        }

        /// <summary>
        /// True when at least one medicine has this REGISTER_MS. It takes no transaction and no
        /// lock, unlike the DataSet helpers.
        /// </summary>
        public static bool HasRegisterMs(string regMs)
        {
            return DataObjectRow.ExecuteScalar("SELECT COUNT(ID) FROM PRODUCT WHERE ((PRODUCT_TYPE = 0) AND (REGISTER_MS = ?))", regMs).To<long>() > 0;
        }

        /// <summary>
        /// Same filter as SelectByRegisterMs but returns every match as an array, which is empty
        /// when nothing matches. Callers can use it to spot a register number shared by several
        /// medicines.
        /// </summary>
        public static Product[] SelectManyByRegisterMs(string regMs)
        {
            return ((List<Product>) new Product().SelectInternal(new List<Product>(), "select * from product where ((product_type = 0) and (register_ms = ?))", regMs)).ToArray();
        }

        /// <summary>
        /// Counts the rows that the four-argument SelectToGridView would page through, using the
        /// same join, the same SuperLike search over the same five fields and the same type
        /// parameter. The count is then turned into a page count for rowsPerPage. Both methods must
        /// keep the same WHERE clause for the pager to agree with the grid. The LEFT JOIN keeps
        /// products with no manufacturer, and for them m.name is NULL.
        /// </summary>
        public static int GetPagesCount(int rowsPerPage, string find, string strProductType)
        {
            Product objProduct = new Product();

            StringBuilder objSQLBuilder = new StringBuilder();

            string[] fields = new string[]
                              {
                                      "p.Name",
                                      "m.name",
                                      "p.register_ms",
                                      "p.code_dcb",
                                      "p.bar_code"
                              };
            objSQLBuilder.Append(" SELECT ");
            objSQLBuilder.Append(" count(p.id)");
            objSQLBuilder.Append(" FROM ");
            objSQLBuilder.Append(" product p");
            objSQLBuilder.Append("         LEFT JOIN manufacture m ON (p.manufacture_id = m.id ) ");
            objSQLBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(fields,
                                                                       find,
                                                                       SQLFormat.EnumSQLLogic.OR,
                                                                       SQLFormat.EnumSQLLogic.AND));

            // strProductType fills this '?' and is passed as a string. It is the only parameter in
            // the statement, because SuperLike builds its clause as text.
            objSQLBuilder.Append(" AND p.product_type = ?");

            string strSQLStatement = objSQLBuilder.ToString();

            return
                    (int)
                    DataObjectUtils.CalculatePagesCount(Convert.ToInt32(objProduct.InternalExecuteScalar(strSQLStatement, strProductType)),
                                                        rowsPerPage);
        }

        /// <summary>
        /// Counts rows of vw_product_manufacture for the store grid. An intProductActive of 0 keeps
        /// only inactive rows (0), 1 or 2 keeps rows with 1 or 2, and any other value adds no
        /// status filter. Only products listed in manufacture_group and with product_length &gt;= 0
        /// are counted. SelectToGridViewStore has no product_length condition and treats the status
        /// differently: 1 matches 1 or 2, and any other value is compared exactly. So for the same
        /// inputs the two can cover different row sets.
        /// </summary>
        public static int GetPagesCountStore(int rowsPerPage, string find, string productType, int intProductActive)
        {
            Product objProduct = new Product();

            StringBuilder objSQLBuilder = new StringBuilder();

            string[] fields = new string[]
                              {
                                      // Como o a VIEW possui campos com o mesmo nome vou precisar acrescentar o alias da tabela para que nao ocorra erro!
                                      "p.product_name",
                                      "p.manufacture_name",
                                      "p.register_ms",
                                      "p.code_dcb",
                                      "p.bar_code"
                              };
            objSQLBuilder.Append(" SELECT ");
            objSQLBuilder.Append(" COUNT(p.product_id) as counter ");
            objSQLBuilder.Append(" FROM ");
            objSQLBuilder.Append(" vw_product_manufacture p ");
            objSQLBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(fields,
                                                                       find,
                                                                       SQLFormat.EnumSQLLogic.OR,
                                                                       SQLFormat.EnumSQLLogic.AND));
            objSQLBuilder.Append(" AND p.product_type = ?");
            switch(intProductActive)
            {
                case 0:
                    objSQLBuilder.Append(" AND p.product_active = 0 ");
                    break;
                case 1:
                case 2:
                    objSQLBuilder.Append(" AND ((p.product_active = 1) OR (p.product_active = 2)) ");
                    break;
            }
            // Keeps only products that appear in at least one manufacture_group row.
            objSQLBuilder.Append(" AND p.product_id in (select mg.product_id from manufacture_group mg) ");
            objSQLBuilder.Append(" AND p.product_length >= 0");

            string strSQLStatement = objSQLBuilder.ToString();

            return
                    (int)
                    DataObjectUtils.CalculatePagesCount(Convert.ToInt32(objProduct.InternalExecuteScalar(strSQLStatement, productType)),
                                                        rowsPerPage);
        }

        /// <summary>
        /// Loads the grid columns for one product, or returns null when the id does not exist. The
        /// id can match at most one row, so ORDER BY does not affect the result. The LEFT JOIN
        /// makes product_manufacture NULL when there is no manufacturer, because concatenating with
        /// NULL gives NULL.
        /// </summary>
        public static DataRow SelectToGridViewById(long id)
        {
            StringBuilder strSQLStatement = new StringBuilder();

            strSQLStatement.Append(" SELECT ");
            strSQLStatement.Append(" p.id as id,");
            strSQLStatement.Append(" p.name as product_name,");
            strSQLStatement.Append(" p.name || ' - ' || m.name as product_manufacture,");
            strSQLStatement.Append(" p.register_ms,");
            strSQLStatement.Append(" p.code_dcb,");
            strSQLStatement.Append(" p.product_type,");
            strSQLStatement.Append(" m.name as manufacture_name,");
            strSQLStatement.Append(" p.bar_code");
            strSQLStatement.Append(" FROM ");
            strSQLStatement.Append(" product p");
            strSQLStatement.Append("         LEFT JOIN manufacture m ON (p.manufacture_id=m.id ) ");
            strSQLStatement.Append(" WHERE p.id = ").Append(id);
            strSQLStatement.Append(" ORDER BY p.name");

            DataSet dataSet = null;

            // Holds the shared database lock only while the DataSet is filled. The rows are read
            // after the lock is released.
            lock(DatabaseLock.SYNC_ROOT)
            {
                dataSet = DataSource(strSQLStatement.ToString());
            }

            if(dataSet.Tables[0].Rows.Count > 0)
            {
                return dataSet.Tables[0].Rows[0];
            }

            return null;
        }

        /// <summary>
        /// Medicine-only grid page. The inner query gives the columns their aliases, and SuperLike
        /// filters the outer query on those aliases, because SQL does not allow a column alias in
        /// the WHERE of the same SELECT that defines it. Limit and OffSet are placed right after
        /// the outer SELECT, so paging applies after the search filter. product_type is returned as
        /// the constant 0 because the inner WHERE already restricts it.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind)
        {
            StringBuilder strSQLStatement = new StringBuilder();

            string[] fields = new string[]
                              {"product_name", "register_ms", "bar_code"};

            strSQLStatement.Append(" SELECT ");
            strSQLStatement.Append(SQLFormat.Limit(length));
            strSQLStatement.Append(SQLFormat.OffSet(offset));
            strSQLStatement.Append(" * FROM (");
            strSQLStatement.Append(" SELECT ");
            strSQLStatement.Append(" p.id as id, ");
            strSQLStatement.Append(" p.name as product_name, ");
            strSQLStatement.Append(" p.name || ' - ' || m.name as product_manufacture, ");
            strSQLStatement.Append(" p.register_ms, ");
            strSQLStatement.Append(" p.code_dcb, ");
            strSQLStatement.Append(" p.product_active, ");
            strSQLStatement.Append(" 0 as product_type, ");
            strSQLStatement.Append(" p.BAR_CODE, ");
            strSQLStatement.Append(" p.product_class, ");
            strSQLStatement.Append(" m.name as manufacture_name ");
            strSQLStatement.Append(" FROM ");
            strSQLStatement.Append(" product p ");
            strSQLStatement.Append("         LEFT JOIN manufacture m ON (p.manufacture_id=m.id ) ");
            strSQLStatement.Append(" WHERE p.product_type = 0 ");
            strSQLStatement.Append(") WHERE ").Append(SQLFormat.SuperLike(fields,
                                                                       strFind,
                                                                       SQLFormat.EnumSQLLogic.OR,
                                                                       SQLFormat.EnumSQLLogic.AND));
            strSQLStatement.Append(" order by product_name");

            lock(DatabaseLock.SYNC_ROOT)
            {
                return DataSource(strSQLStatement.ToString());
            }
        }

        /// <summary>
        /// Grid page for one product type, given as the string parameter. This is the query that
        /// GetPagesCount counts. Limit and OffSet go before the column list of this single SELECT,
        /// and the rows are ordered by product name before the page is cut.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind, string strProductType)
        {
            StringBuilder strSQLStatement = new StringBuilder();
            string[] fields = new string[]
                              {
                                      "p.Name", "m.name", "p.register_ms", "p.code_dcb",
                                      "p.bar_code"
                              };
            strSQLStatement.Append(" SELECT ");
            strSQLStatement.Append(SQLFormat.Limit(length));
            strSQLStatement.Append(SQLFormat.OffSet(offset));
            strSQLStatement.Append(" p.id as id,");
            strSQLStatement.Append(" p.name as product_name,");
            strSQLStatement.Append(" p.name || ' - ' || m.name as product_manufacture,");
            strSQLStatement.Append(" p.register_ms,");
            strSQLStatement.Append(" p.code_dcb,");
            strSQLStatement.Append(" p.product_type,");
            strSQLStatement.Append(" p.product_active,");
            strSQLStatement.Append(" m.name as manufacture_name,");
            strSQLStatement.Append(" p.bar_code");
            strSQLStatement.Append(" FROM ");
            strSQLStatement.Append(" product p");
            strSQLStatement.Append("         LEFT JOIN manufacture m ON (p.manufacture_id=m.id ) ");
            strSQLStatement.Append(" WHERE ").Append(SQLFormat.SuperLike(fields,
                                                                       strFind,
                                                                       SQLFormat.EnumSQLLogic.OR,
                                                                       SQLFormat.EnumSQLLogic.AND));

            strSQLStatement.Append(" AND p.product_type = ?");
            strSQLStatement.Append(" ORDER BY p.name");

            lock(DatabaseLock.SYNC_ROOT)
            {
                return DataSource(strSQLStatement.ToString(), strProductType);
            }
        }

        /// <summary>
        /// Store grid page from vw_product_manufacture. productType is bound to the '?' parameter.
        /// productActive is an int formatted into the SQL text, so it can only add digits. Products
        /// missing from manufacture_group are left out.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static DataSet SelectToGridViewStore(int offset, int length, string find, string productType, int productActive)
        {
            StringBuilder strSQLStatement = new StringBuilder();
            string[] fields = new string[]
                              {
                                      // Como o a VIEW possui campos com o mesmo nome vou precisar acrescentar o alias da tabela para que nao ocorra erro!
                                      "p.product_name",
                                              "p.manufacture_name",
                                              "p.register_ms",
                                              "p.code_dcb",
                                              "p.bar_code"
                              };
            strSQLStatement.Append(" SELECT ");
            strSQLStatement.Append(SQLFormat.Limit(length));
            strSQLStatement.Append(SQLFormat.OffSet(offset));
            strSQLStatement.Append(" p.product_id as id, ");
            strSQLStatement.Append(" p.product_name, ");
            strSQLStatement.Append(" p.register_ms, ");

            strSQLStatement.Append(" p.product_length as prod_length, ");
            strSQLStatement.Append(" p.product_length_anvisa as prod_length_anvisa, ");

            strSQLStatement.Append(" p.code_dcb, ");
            strSQLStatement.Append(" p.product_type, ");
            strSQLStatement.Append(" p.product_class, ");
            strSQLStatement.Append(" p.manufacture_name, ");
            strSQLStatement.Append(" p.bar_code ");
            strSQLStatement.Append(" FROM  VW_PRODUCT_MANUFACTURE p ");

            strSQLStatement.Append(" WHERE ").Append(SQLFormat.SuperLike(fields,
                                                                         find,
                                                                         SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));

            strSQLStatement.Append(" AND p.product_type = ?");
            // A productActive of 1 also takes rows with status 2. For example, productActive 1
            // keeps statuses 1 and 2, while 0 keeps only 0 and 2 keeps only 2.
            if(productActive == 1)
            {
                strSQLStatement.Append(" AND (p.product_active = 2 OR p.product_active = "+productActive+") ");
            }
            else
            {
                strSQLStatement.Append(" AND p.product_active = " + productActive);
            }

            strSQLStatement.Append(" AND p.product_id in (select mg.product_id from manufacture_group mg) ");
            strSQLStatement.Append(" ORDER BY p.product_name");

            lock(DatabaseLock.SYNC_ROOT)
            {
                return DataSource(strSQLStatement.ToString(), productType);
            }
        }

        /// <summary>
        /// Reloads the grid columns, including product_class, for the product whose id is in the
        /// given row. The id is taken from the row's "id" column as text. Rows[0] throws
        /// IndexOutOfRangeException when that id no longer exists, so this overload never returns
        /// null.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            StringBuilder strSQLStatement = new StringBuilder();
            strSQLStatement.Append(" SELECT ");
            strSQLStatement.Append(" p.id as id,");
            strSQLStatement.Append(" p.name as product_name,");
            strSQLStatement.Append(" p.name || ' - ' || m.name as product_manufacture,");
            strSQLStatement.Append(" p.register_ms,");
            strSQLStatement.Append(" p.code_dcb,");
            strSQLStatement.Append(" p.product_type,");
            strSQLStatement.Append(" p.product_active,");
            strSQLStatement.Append(" p.product_class,");
            strSQLStatement.Append(" m.name as manufacture_name,");
            strSQLStatement.Append(" p.bar_code");
            strSQLStatement.Append(" FROM ");
            strSQLStatement.Append(" product p");
            strSQLStatement.Append("         LEFT JOIN manufacture m ON (p.manufacture_id=m.id ) ");
            strSQLStatement.Append(" WHERE p.id=").Append(objOldDataRow["id"].ToString());

            DataSet dataSet = null;
            lock(DatabaseLock.SYNC_ROOT)
            {
                dataSet = DataSource(strSQLStatement.ToString());
            }
            return dataSet.Tables[0].Rows[0];
        }

        /// <summary>
        /// Same as the DataRow overload but keyed by a numeric id and without product_class. It
        /// also throws when no row matches.
        /// </summary>
        public static DataRow SelectRow(long lngProductId)
        {
            StringBuilder strSQLStatement = new StringBuilder();
            strSQLStatement.Append(" SELECT ");
            strSQLStatement.Append(" p.id as id,");
            strSQLStatement.Append(" p.name as product_name,");
            strSQLStatement.Append(" p.name || ' - ' || m.name as product_manufacture,");
            strSQLStatement.Append(" p.register_ms,");
            strSQLStatement.Append(" p.code_dcb,");
            strSQLStatement.Append(" p.product_type,");
            strSQLStatement.Append(" p.product_active,");
            strSQLStatement.Append(" m.name as manufacture_name,");
            strSQLStatement.Append(" p.bar_code");
            strSQLStatement.Append(" FROM ");
            strSQLStatement.Append(" product p");
            strSQLStatement.Append("         LEFT JOIN manufacture m ON (p.manufacture_id=m.id ) ");
            strSQLStatement.Append(" WHERE p.id=").Append(lngProductId);

            DataSet dataSet = null;

            lock(DatabaseLock.SYNC_ROOT)
            {
                dataSet = DataSource(strSQLStatement.ToString());
            }

            return dataSet.Tables[0].Rows[0];
        }

        /// <summary>
        /// Unlike SelectByRegisterMs, this lookup does not filter on product_type, so a chemistry
        /// row with the same REGISTER_MS can match. The statement has no ORDER BY, so when several
        /// rows match, which one comes first is up to the database. Returns null when none match.
        /// </summary>
        public static DataRow SelectRowByRegMs(string regMs)
        {
            StringBuilder strSQLStatement = new StringBuilder();
            strSQLStatement.Append(" SELECT ");
            strSQLStatement.Append(" p.id as id,");
            strSQLStatement.Append(" p.name as product_name,");
            strSQLStatement.Append(" p.name || ' - ' || m.name as product_manufacture,");
            strSQLStatement.Append(" p.register_ms,");
            strSQLStatement.Append(" p.code_dcb,");
            strSQLStatement.Append(" p.product_type,");
            strSQLStatement.Append(" p.product_active,");
            strSQLStatement.Append(" m.name as manufacture_name,");
            strSQLStatement.Append(" p.bar_code");
            strSQLStatement.Append(" FROM ");
            strSQLStatement.Append(" product p");
            strSQLStatement.Append("         LEFT JOIN manufacture m ON (p.manufacture_id=m.id ) ");
            strSQLStatement.Append(" WHERE p.register_ms=?");

            DataSet dataSet = null;
            lock(DatabaseLock.SYNC_ROOT)
            {
                dataSet = DataSource(strSQLStatement.ToString(), regMs);
            }
            if(dataSet.Tables[0].Rows.Count > 0)
            {
                return dataSet.Tables[0].Rows[0];
            }

            return null;
        }

        /// <summary>
        /// Counts every product of any type. Like the other InternalExecuteScalar helpers, it does
        /// not take DatabaseLock.
        /// </summary>
        public static int GetCount()
        {
            return Convert.ToInt32(new Product().InternalExecuteScalar("SELECT COUNT(ID) FROM PRODUCT"));
        }

        /// <summary>
        /// Counts chemistry products only (PRODUCT_TYPE 1).
        /// </summary>
        public static int GetChemistryCount()
        {
            return Convert.ToInt32(new Product().InternalExecuteScalar("SELECT COUNT(ID) FROM PRODUCT WHERE product_type=1"));
        }

        /// <summary>
        /// Counts medicines only (PRODUCT_TYPE 0).
        /// </summary>
        public static int GetMedicineCount()
        {
            return Convert.ToInt32(new Product().InternalExecuteScalar("SELECT COUNT(ID) FROM PRODUCT WHERE product_type=0"));
        }

        /// <summary>
        /// Counts the products whose single column strField satisfies the SuperLike search in
        /// strFindExpression. The column name and the search clause both become part of the SQL
        /// text.
        /// </summary>
        public static int GetCount(string strField, string strFindExpression)
        {
            StringBuilder stbSQLStatement = new StringBuilder();

            stbSQLStatement.Append("SELECT COUNT(ID) FROM PRODUCT WHERE ");
            stbSQLStatement.Append(SQLFormat.SuperLike(strField, strFindExpression));

            return Convert.ToInt32(new Product().InternalExecuteScalar(stbSQLStatement.ToString()));
        }

        /// <summary>
        /// Pages over the whole PRODUCT table. With no ORDER BY, which rows fall on a given page is
        /// up to the database.
        /// </summary>
        public static List<Product> SelectLimited(int offset, int limit)
        {
            StringBuilder stbSQLStatement = new StringBuilder();

            stbSQLStatement.Append("SELECT ");
            stbSQLStatement.Append(SQLFormat.Limit(limit));
            stbSQLStatement.Append(SQLFormat.OffSet(offset));
            stbSQLStatement.Append("* FROM PRODUCT");

            return new Product().SelectInternal(new List<Product>(), stbSQLStatement.ToString()) as List<Product>;
        }

        /// <summary>
        /// Same paging as SelectLimited, narrowed by a SuperLike search on one column. The extra
        /// space after SELECT only separates the keyword from the Limit text.
        /// </summary>
        public static List<Product> SelectWhere(string strField, string strFindExpression, int offset, int limit)
        {
            StringBuilder stbSQLStatement = new StringBuilder();

            stbSQLStatement.Append("SELECT ");
            stbSQLStatement.Append(" ").Append(SQLFormat.Limit(limit));
            stbSQLStatement.Append(SQLFormat.OffSet(offset));
            stbSQLStatement.Append("* FROM PRODUCT WHERE ");
            stbSQLStatement.Append(SQLFormat.SuperLike(strField, strFindExpression));

            return new Product().SelectInternal(new List<Product>(), stbSQLStatement.ToString()) as List<Product>;
        }

        /// <summary>
        /// Loads every product of every type into memory as Product objects.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static List<Product> SelectAll()
        {
            return new Product().SelectInternal(new List<Product>(), "select * from PRODUCT") as List<Product>;
        }

        /// <summary>
        /// Returns a list holding the one product with this id, or an empty list when there is
        /// none. It is a list so it can serve as a data-source Select method.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
        public static List<Product> SelectAll(long lngID)
        {
            return new Product().SelectInternal(new List<Product>(),"select * from PRODUCT where id=" + lngID.ToString()) as List<Product>;
        }

        /// <summary>
        /// Each data-source method forwards to the instance Insert, Update or Delete. The 'as' cast
        /// gives null if the base returns something other than a Product.
        /// </summary>
        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Insert)]
        public static Product Insert(Product p)
        {
            return p.Insert() as Product;
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update)]
        public static Product Update(Product p)
        {
            return p.Update() as Product;
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete)]
        public static void Delete(Product p)
        {
            p.Delete();
        }

        /// <summary>
        /// Factory override so that code working through the base type gets a Product.
        /// </summary>
        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new Product();
        }

        /// <summary>
        /// A new array is built on every call, so callers cannot change the list that later calls
        /// see. Only id is marked read-only.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get
            { 
                return new string[]
                       {
                               "id"
                       };
            }
        }

        /// <summary>
        /// The single key column. Matches the id filters used by the lookups here.
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            get
            {
                return new string[]
                       {
                               "id"
                       };
            }
        }

        /// <summary>
        /// Returns one product with its manufacturer and, through a self-join, the chemistry
        /// product (type 1) that shares its CODE_DCB. That joined row supplies list and
        /// chemistry_name, so a medicine can show its active ingredient's list. Both joins are
        /// LEFT, so a missing manufacturer or chemistry match leaves those columns NULL instead of
        /// dropping the product.
        /// </summary>
        public static DataObjectRow Select(long lngProductId)
        {
            StringBuilder objSQLBuilder = new StringBuilder();

            objSQLBuilder.Append(" SELECT ");
            objSQLBuilder.Append(" p.product_class,");
            objSQLBuilder.Append(" p.name as product_name,");
            objSQLBuilder.Append(" p.register_ms,");
            objSQLBuilder.Append(" p.code_dcb,");
            objSQLBuilder.Append(" product_chemistry.list,");
            objSQLBuilder.Append(" product_chemistry.name as chemistry_name,");
            objSQLBuilder.Append(" p.product_type,");
            objSQLBuilder.Append(" p.product_active,");
            objSQLBuilder.Append(" p.dosage_min,");
            objSQLBuilder.Append(" p.dosage_max,");
            objSQLBuilder.Append(" m.id as manufacture_id,");
            objSQLBuilder.Append(" m.name as manufacture_name,");
            objSQLBuilder.Append(" p.bar_code");
            objSQLBuilder.Append(" FROM ");
            objSQLBuilder.Append(" product p");
            objSQLBuilder.Append("         LEFT JOIN manufacture m ON (p.manufacture_id=m.id ) ");
            objSQLBuilder.Append("         LEFT JOIN product product_chemistry ON (p.code_dcb=product_chemistry.code_dcb and  product_chemistry.product_type=1) ");
            objSQLBuilder.Append(" WHERE p.id = ").Append(lngProductId);

            try
            {
                lock(DatabaseLock.SYNC_ROOT)
                {
                    return SelectSingle(objSQLBuilder.ToString());
                }
            }
            catch(Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns all medicines with their manufacturer name. The INNER JOIN leaves out medicines
        /// with no matching manufacturer, unlike the LEFT JOIN grid queries.
        /// </summary>
        public static DataSet SelectAllMedicine()
        {
            lock(DatabaseLock.SYNC_ROOT)
            {
                return DataSource("select p.*,m.name as manufacture_name from PRODUCT p INNER JOIN manufacture m on ( p.manufacture_id=m.id ) where p.product_type=0");
            }
        }

        /// <summary>
        /// Paged form of SelectAllMedicine. With no ORDER BY, page contents follow the database's
        /// row order.
        /// </summary>
        public static DataSet SelectAllMedicine(long lngOffSet, long lngLimit)
        {
            StringBuilder objSQLBuilder = new StringBuilder();
            objSQLBuilder.Append("select ");
            objSQLBuilder.Append(SQLFormat.Limit(lngLimit));
            objSQLBuilder.Append(SQLFormat.OffSet(lngOffSet));
            objSQLBuilder.Append(" p.*,m.name as manufacture_name from PRODUCT p INNER JOIN manufacture m on ( p.manufacture_id=m.id ) where p.product_type=0");

            lock(DatabaseLock.SYNC_ROOT)
            {
                return DataSource(objSQLBuilder.ToString());
            }
        }

        /// <summary>
        /// Paged list of chemistry products with manufacturer names. The INNER JOIN drops products
        /// that have no manufacturer.
        /// </summary>
        public static DataSet SelectAllChemistry(long lngOffSet, long lngLimit)
        {
            StringBuilder objSQLBuilder = new StringBuilder();
            objSQLBuilder.Append("select ");
            objSQLBuilder.Append(SQLFormat.Limit(lngLimit));
            objSQLBuilder.Append(SQLFormat.OffSet(lngOffSet));
            objSQLBuilder.Append(" p.*,m.name as manufacture_name from PRODUCT p INNER JOIN manufacture m on ( p.manufacture_id=m.id ) where p.product_type=1");

            lock(DatabaseLock.SYNC_ROOT)
            {
                return DataSource(objSQLBuilder.ToString());
            }
        }

        /// <summary>
        /// Unpaged form of SelectAllChemistry, with the same INNER JOIN behavior.
        /// </summary>
        public static DataSet SelectAllChemistry()
        {
            lock(DatabaseLock.SYNC_ROOT)
            {
                return DataSource("select p.*,m.name as manufacture_name from PRODUCT p INNER JOIN manufacture m on ( p.manufacture_id=m.id ) where p.product_type=1");
            }
        }

        /// <summary>
        /// A null or empty code returns null without querying. Otherwise it returns the first
        /// chemistry product (type 1) with that CODE_DCB, or null when there is none.
        /// </summary>
        public static Product SelectByCodeDCB(string strCodeDCB)
        {
            if (!string.IsNullOrEmpty(strCodeDCB))
            {
                List<Product> lstProduct = (List<Product>) new Product().SelectInternal(new List<Product>(), "select * from product where ((product_type = 1) and (code_dcb = ?))", strCodeDCB);
                if (lstProduct.Count > 0)
                {
                    return lstProduct[0];
                }
            }
            return null;
        }

        /// <summary>
        /// Paged search limited to chemistry products. The type filter is joined by AND to the
        /// SuperLike clause built from strField and strFindExpression.
        /// </summary>
        public static List<Product> SelectChemistryWhere(string strField, string strFindExpression, int offset, int limit)
        {
            StringBuilder stbSQLStatement = new StringBuilder();

            stbSQLStatement.Append("SELECT ");
            stbSQLStatement.Append(" ").Append(SQLFormat.Limit(limit));
            stbSQLStatement.Append(SQLFormat.OffSet(offset));
            stbSQLStatement.Append("* FROM PRODUCT WHERE product_type = 1 and ");
            stbSQLStatement.Append(SQLFormat.SuperLike(strField, strFindExpression));

            return new Product().SelectInternal(new List<Product>(), stbSQLStatement.ToString()) as List<Product>;
        }

        /// <summary>
        /// Picks the antibiotic view or the medicine view by the flag, then reads FULL_NAME for the
        /// product id passed as a parameter. When no row comes back, the null scalar becomes an
        /// empty string.
        /// </summary>
        public static string GetProductFullName(long lngProductId, bool isAntibiotic)
        {
            Object objResult;
            lock (DatabaseLock.SYNC_ROOT)
            {
                objResult = DataObjectRow.ExecuteScalar(isAntibiotic ? 
                    "SELECT FULL_NAME FROM vw_prod_antibiotics_manufacture WHERE product_id=?"
                    :"SELECT FULL_NAME FROM vw_prod_medicine_manufacture WHERE product_id=?",
                                                        lngProductId);
            }
            if (objResult == null)
            {
                return string.Empty;
            }

            return objResult.ToString();
        }

        /// <summary>
        /// Delegates with an empty order, which leaves out the ORDER BY clause.
        /// </summary>
        public static List<Product> SelectMedicineList()
        {
            return SelectMedicineList("");
        }

        /// <summary>
        /// Only the empty string leaves out ORDER BY. Any other text is appended as given after
        /// ORDER BY, so it must be a valid column list.
        /// </summary>
        public static List<Product> SelectMedicineList(string strOrderBy)
        {
            return
                    new Product().SelectInternal(new List<Product>(), "SELECT * FROM product WHERE product_type=0" + (strOrderBy != string.Empty ? " ORDER BY " + strOrderBy : string.Empty)) as
                    List<Product>;
        }
        /// <summary>
        /// Parameterized id lookup. Returns the product, or null when there is none.
        /// </summary>
        public static Product SelectById(long id)
        {
            List<Product> aux =
                    new Product().SelectInternal(new List<Product>(), "select * from PRODUCT WHERE id = ?", id) as
                    List<Product>;
            if(aux != null && aux.Count > 0)
            {
                return aux[0];
            }
            return null;
        }

        /// <summary>
        /// Chemistry products, optionally sorted by strOrderBy, which is appended to the SQL text
        /// as given. An empty string returns them unsorted.
        /// </summary>
        public static List<Product> SelectChemistryList(string strOrderBy)
        {
            if(strOrderBy != string.Empty)
            {
                return
                        new Product().SelectInternal(new List<Product>(),
                                                     "select * from PRODUCT WHERE product_type=1 order by " +
                                                     strOrderBy) as List<Product>;
            }

            return
                    new Product().SelectInternal(new List<Product>(), "select * from PRODUCT WHERE product_type=1 ") as
                    List<Product>;
        }

        /// <summary>
        /// Exact name match among chemistry products only. Returns the first match, or null when
        /// there is none.
        /// </summary>
        public static Product SelectChemistryByName(string name)
        {
            List<Product> aux =
                    new Product().SelectInternal(new List<Product>(),
                                                 "select * from PRODUCT WHERE ((product_type = 1) and (name = ?))",
                                                 name) as List<Product>;
            if(aux != null && aux.Count > 0)
            {
                return aux[0];
            }
            return null;
        }

        /// <summary>
        /// Groups all products of every type by REGISTER_MS and joins the groups back to PRODUCT,
        /// keeping every row whose register number occurs more than once. The rows are ordered so
        /// that duplicates sit next to each other. For example, three rows with register X and one
        /// with register Y give back the three X rows. Rows with a NULL register are never
        /// returned, and an empty result comes back as null rather than an empty list.
        /// </summary>
        public static List<Product> GetDuplications()
        {
            List<Product> aux =
                    new Product().SelectInternal(new List<Product>(),
                                                 "SELECT PRODUCT.* FROM PRODUCT\r\n" +
                                                 "                                                                                            INNER JOIN\r\n" +
                                                 "                                                                                            (SELECT COUNT(ID) AS COUNTER, REGISTER_MS\r\n" +
                                                 "\r\n" +
                                                 "                                                                                            FROM PRODUCT GROUP BY REGISTER_MS) P\r\n" +
                                                 "\r\n" +
                                                 "                                                                                            ON PRODUCT.REGISTER_MS = P.REGISTER_MS AND P.REGISTER_MS IS NOT NULL\r\n" +
                                                 "                                                                                            WHERE P.COUNTER > 1 ORDER BY PRODUCT.REGISTER_MS") as
                    List<Product>;

            if(aux != null && aux.Count > 0)
            {
                return aux;
            }
            return null;
        }

        /// <summary>
        /// Counts only rows with a NULL REGISTER_MS, grouped by CODE_DCB, but joins the outer
        /// PRODUCT rows on CODE_DCB alone. For example, two unregistered rows with code D plus one
        /// registered row with code D give a counter of 2, and all three rows are returned. Returns
        /// null when nothing is duplicated.
        /// </summary>
        public static List<Product> GetChemistryDuplications()
        {
            List<Product> aux =
                    new Product().SelectInternal(new List<Product>(),
                                                 "SELECT PRODUCT.* FROM PRODUCT\r\n" +
                                                 "                                                                                            INNER JOIN\r\n" +
                                                 "                                                                                            (SELECT COUNT(ID) AS COUNTER, CODE_DCB\r\n" +
                                                 "\r\n" +
                                                 "                                                                                            FROM PRODUCT WHERE PRODUCT.REGISTER_MS IS NULL GROUP BY CODE_DCB) P\r\n" +
                                                 "\r\n" +
                                                 "                                                                                            ON PRODUCT.CODE_DCB = P.CODE_DCB\r\n" +
                                                 "                                                                                            WHERE P.COUNTER > 1 ORDER BY PRODUCT.CODE_DCB") as
                    List<Product>;

            if(aux != null && aux.Count > 0)
            {
                return aux;
            }
            return null;
        }

        /// <summary>
        /// Looks up a medicine (type 0) by bar code and returns the first match, or null. Chemistry
        /// rows with the same bar code are not considered.
        /// </summary>
        public static Product SelectByBarCode(string barCode)
        {
            List<Product> aux = (List<Product>) new Product().SelectInternal(new List<Product>(), "select * from product where ((product_type = 0) and (bar_code = ?))", barCode);

            if(aux.Count > 0)
                return aux[0];

            return null;
        }

        /// <summary>
        /// Sets the class of medicines with a NULL PRODUCT_CLASS to 0, so ProductClass and
        /// IsAntibiotic can read them without a conversion error. Chemistry rows are left as they
        /// are. It runs under the shared database lock.
        /// </summary>
        public static void CorrectNullProductClasses()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery("UPDATE PRODUCT SET PRODUCT_CLASS = 0 WHERE ((PRODUCT_CLASS IS NULL) AND (PRODUCT_TYPE = 0))");
            }
        }

        /// <summary>
        /// Builds a new Manufacture from ManufactureId on every call, with nothing cached. A NULL
        /// MANUFACTURE_ID throws in the ManufactureId getter before any Manufacture is created.
        /// </summary>
        public Manufacture GetManufacture()
        {
            return new Manufacture(ManufactureId); 
        }
    }
}
