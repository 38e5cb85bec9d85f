/*
 * Maps one row of the receivable table onto typed properties that read and write column values
 * through the base DataObject indexer. Most getters turn DBNull into 0, DateTime.MinValue or a
 * default, and the two date setters turn DateTime.MinValue back into DBNull. Static methods serve
 * data-bound callers: lookups by id and by customer return Receivable lists through
 * SelectInternal, while searches and monthly reports return DataSets from
 * SoftwareErpDataObjectRow.DataSource. Both monthly reports append a summary row labelled Total
 * after the query rows. The Insert, Update and Delete wrappers pass an instance to the base
 * class's own persistence calls.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data.Common;
using Bridevan.Biblioteca.DatabaseLib.Util;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace SoftwareERP.Lib.DataObjects {

    /// <summary>
    /// DataObject de contas a receber
    /// </summary>
    [DataObject]
    public class Receivable : DataObject  {

        /// <summary>
        /// Inicializa a classe
        /// </summary>
        public Receivable() : base("RECEIVABLE", null) { }

        /// <summary>
        /// Inicializa a classe e seleciona o objeto
        /// </summary>
        /// <param name="lngID"></param>
        public Receivable(long lngID) : this() {
            // Chaining to the parameterless constructor runs the base setup before the row is
            // loaded. The single ? placeholder is bound to lngID.
            SelectInternal("SELECT * FROM receivable WHERE id = ?", lngID);
        }

        #region Atributos

        /// <summary>
        /// Coloca / Retorna Valor de  ID
        /// </summary>
        public long ID {
            // Unlike the other numeric getters, this one has no DBNull check, so Convert.ToInt64
            // throws InvalidCastException while the column holds DBNull.
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        /// <summary>
        /// Coloca / Retorna Valor de  Receivable_date
        /// </summary>
        public DateTime ReceivableDate {
            // A NULL column is reported as DateTime.MinValue so callers always get a non-nullable
            // DateTime.
            get { 
                if (this["receivable_date"] == System.DBNull.Value) {
                    return DateTime.MinValue;
                }
                else {
                    return Convert.ToDateTime(this["receivable_date"]);
                }
            }
            set {
                // This mirrors the getter: assigning DateTime.MinValue stores NULL, so a NULL date
                // read and written back stays NULL rather than becoming year 1.
                if (value == DateTime.MinValue) {
                    this["receivable_date"] = System.DBNull.Value;
                }
                else {
                    this["receivable_date"] = value;
                }
            }
        }

        /// <summary>
        /// Coloca / Retorna o valor de CustomerID
        /// </summary>
        public long CustomerID {
            get {
                // NULL reads as 0, but the setter stores 0 as a real value, so a 0 from here does
                // not tell a NULL column from a stored 0.
                if (this["customer_id"] == System.DBNull.Value) {
                    return 0;
                }
                else {
                    return Convert.ToInt64(this["customer_id"]);
                }

            }
            set { this["customer_id"] = value; }
        }

        /// <summary>
        /// Coloca / Retorna o valor de PaymentDate
        /// </summary>
        public DateTime PaymentDate {
            get {
                // This follows the same DBNull and DateTime.MinValue round trip as ReceivableDate,
                // on the column spelled paymant_date.
                if (this["paymant_date"] == System.DBNull.Value) {
                    return DateTime.MinValue;
                }
                else {
                    return Convert.ToDateTime(this["paymant_date"]);
                }
            }
            set {
                if (value == DateTime.MinValue) {
                    this["paymant_date"] = System.DBNull.Value;
                }
                else {
                    this["paymant_date"] = value;
                }
            }
        }

        /// <summary>
        /// Coloca / Retorna o valor de TotalValue
        /// </summary>
        public decimal TotalValue {
            get {
                // A NULL amount reads as 0, so sums built from this property treat a missing value
                // as nothing owed.
                if (this["total_value"] == System.DBNull.Value) {
                    return 0;
                }
                else {
                    return Convert.ToDecimal(this["total_value"]);
                }
            }
            set {
                this["total_value"] = value;
            }
        }

        /// <summary>
        /// Coloca / Retorna o valor de Discount
        /// </summary>
        public decimal Discount {
            get {
                if (this["discount"] == System.DBNull.Value) {
                    return 0;
                }
                return Convert.ToDecimal(this["discount"]);
            }
            set {
                this["discount"] = value;
            }
        }

        /// <summary>
        /// Coloca / Retorna o valor de Paymant_type_id
        /// </summary>
        public long PaymentTypeID {
            // Convert.ToInt16 throws OverflowException for stored values outside -32768 to 32767,
            // even though the property type is long.
            get {
                if (this["paymant_type_id"] == System.DBNull.Value) {
                    return 0;
                }
                else {
                    return Convert.ToInt16(this["paymant_type_id"]);
                }
            }
            set {
                this["paymant_type_id"] = value;
            }
        }

        /// <summary>
        /// Coloca / Retorna o valor de CompanyID
        /// </summary>
        public long CompanyID {
            get {
                if (this["COMPANY_ID"] == System.DBNull.Value) {
                    return 0;
                }
                else {
                    return Convert.ToInt64(this["COMPANY_ID"]);
                }
            }
            set { this["COMPANY_ID"] = value; }
        }

        /// <summary>
        /// Coloca / Retorna o valor do status da conta a receber
        /// </summary>
        public int Status {
            get {
                if (this["status"] == System.DBNull.Value) {
                    return 0;
                }
                else {
                    return Convert.ToInt16(this["status"]);
                }
            }
            set { this["status"] = value; }
        }

        /// <summary>
        /// NULL reads as 0. Non-null values go through Convert.ToInt16, so they must fit in a
        /// short.
        /// </summary>
        public int ReceiveType {
            get {
                if (this["receive_type"] == System.DBNull.Value) {
                    return 0;
                }
                else {
                    return Convert.ToInt16(this["receive_type"]);
                }
            }
            set { this["receive_type"] = value; }
        }

        /// <summary>
        /// Unlike the other numeric properties, a NULL column reads as 1 rather than 0.
        /// </summary>
        public int PortionLength {
            get {
                if (this["portion_length"] == System.DBNull.Value) {
                    return 1;
                }
                else {
                    return Convert.ToInt16(this["portion_length"]);
                }
            }
            set {
                this["portion_length"] = value;
            }
        }

        public long GroupID {
            get {
                if (this["group_id"] == System.DBNull.Value) {
                    return 0;
                }
                else {
                    return Convert.ToInt64(this["group_id"]);
                }
            }
            set {
                this["group_id"] = value;
            }
        }

        /// <summary>
        /// Coloca / Retorna o valor de Description
        /// </summary>
        public string Description {
            get {
                // DBNull.ToString() returns an empty string, so a NULL description comes back as
                // "" instead of null.
                return this["description"].ToString();
            }
            set {
                this["description"] = value;
            }
        }

        #endregion



        #region Metodos


        /// <summary>
        /// Cria novo objeto
        /// </summary>
        /// <returns></returns>
        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew() {
            // This returns a new, unloaded instance with no row selected.
            return new SoftwareERP.Lib.DataObjects.Receivable();
        }

        /// <summary>
        /// Retorna campos somente leitura.
        /// </summary>
        protected override string[] ReadOnlyFields {
            get {
                // ID is the only field reported as read-only, and the same name is reported as the
                // primary key below.
                return new string[] { "ID" };
            }
        }

        /// <summary>
        /// Retorna campos chave
        /// </summary>
        protected override string[] PrimaryKeyFields {
            get {
                return new String[] { "ID" };
            }
        }

        #region Seleciona Dados

        /// <summary>
        /// Seleciona todos os Receivable
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectAll() {
            return SoftwareErpDataObjectRow.DataSource("select * from receivable");
        }

        /// <summary>
        /// Seleciona um Receivable por ID
        /// </summary>
        /// <param name="lngID"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Receivable> SelectByID(long lngID) {
            string strSql = @"select *
                              from receivable
                              where id=?";
            // The `as` cast yields null rather than throwing if SelectInternal returns something
            // other than a List<Receivable>. The list holds at most the rows matching the id.
            return new Receivable().SelectInternal(new List<Receivable>(), strSql, lngID) as List<Receivable>;
        }

        /// <summary>
        /// Seleciona receivable pelo customer_id
        /// </summary>
        /// <param name="lngCustomerID"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Receivable> SelectByCustomerID(long lngCustomerID) {

            // A status of -1 and false turn off both status filters, so every receivable of the
            // customer is returned.
            return SelectByCustomerID(lngCustomerID, -1, false);


        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Receivable> SelectByCustomerID(long lngCustomerID, int intStatus, bool blnHideCanceled) {
            string strSql = @" SELECT * 
                               FROM receivable r
                               WHERE r.customer_id=? ";

            // Any negative status means no status filter. For example, 2 appends "AND r.status=2",
            // formatted straight into the SQL rather than bound as a parameter.
            if (intStatus >= 0) {
                strSql += String.Format(@"   AND r.status={0}", intStatus);
            }

            // This runs independently of the status check, so intStatus equal to the CANCELADO
            // value together with true matches no rows.
            if (blnHideCanceled) {
                strSql += String.Format(@"   AND r.status <> {0}", (int)Constants.EnumReceivableStatus.CANCELADO);
            }


            // Newest ids come first. The ORDER BY must be appended after every AND condition to
            // keep the SQL valid.
            strSql += @"  ORDER BY r.id DESC";

            
            // Only customer_id is a bound parameter, so it fills the single ? placeholder.
            return new Receivable().SelectInternal(new List<Receivable>(), strSql, lngCustomerID) as List<Receivable>;
        }


        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Receivable> SelectByObject(object objReceivable) {
            string strSql = @"select *
                              from receivable
                              where id=?";

            // Convert.ToInt64 accepts any convertible id object, and a null argument converts to
            // 0.
            return new Receivable().SelectInternal(new List<Receivable>(), strSql, Convert.ToInt64(objReceivable)) as List<Receivable>;
        }

        /// <summary>
        /// Retorna receivable pelo GroupID
        /// </summary>
        /// <param name="lngGroupID"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectByGroupID(long lngGroupID) {

            String strSql = String.Empty;
            strSql = "select total_value, receivable_date, id from receivable ";
            // With a positive group, both placeholders are bound to lngGroupID. Group 12 returns
            // rows with group_id 12 except the row whose id is 12. Zero or a negative value
            // returns every receivable. Either branch gives only total_value, receivable_date and
            // id, ordered by id.
            if (lngGroupID > 0) {
                strSql += " where group_id=? and id<>? ";
                strSql += " order by id asc ";
                return SoftwareErpDataObjectRow.DataSource(strSql, lngGroupID, lngGroupID);
            }
            else {
                strSql += " order by id asc ";
                return SoftwareErpDataObjectRow.DataSource(strSql);
            }
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectByFind(String strFindExpression, int intStatus, bool blnHideCanceled) {

            // The search expression is matched against these customer columns and against both
            // ids.
            String[] FIELD_LIST = { "c.id", "r.id", "c.name", "c.document", "c.email", "c.state", "c.city", "c.telephone" };

            // The inner join drops receivables with no matching customer. The left join keeps
            // receivables without a payment type, whose deadline is then NULL. The SuperLike
            // condition opens the WHERE clause, so the later filters begin with AND.
            String strSql = @" select r.*, c.name as CustomerName,c.city as CustomerCity,c.state as CustomerState, pt.deadline
                               from receivable r inner join customer c on(c.id = r.customer_id) 
                                               left join paymant_type pt on (pt.id=r.paymant_type_id)
                               where " + SQLFormat.SuperLike(FIELD_LIST, strFindExpression, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND);

            if (intStatus >= 0) {
                strSql += String.Format(@"   AND r.status={0}", intStatus);
            }

            if (blnHideCanceled) {
                strSql += String.Format(@"   AND r.status<>{0}", (int)Constants.EnumReceivableStatus.CANCELADO);
            }


            // Newest receivables come first.
            strSql += " order by r.id desc ";

            return SoftwareErpDataObjectRow.DataSource(strSql);
        }



        /// <summary>
        /// Seleciona Receivable por expressão
        /// </summary>
        /// <param name="strFindExpression"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectByFind(String strFindExpression) {

            // -1 and false apply no status filtering, so this returns every row matching the
            // expression.
            return SelectByFind(strFindExpression, -1, false);          
        }

        /// <summary>
        /// Seleciona receivable por ID da empresa
        /// </summary>
        /// <param name="lngCompanyID"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectByCompany(long lngCompanyID, int intMonth, int intYear) {
            // The inner join on company drops receivables whose company row is missing, while the
            // left join keeps those without a customer. The computed total is NULL whenever
            // total_value or discount is NULL, which is why the loop below falls back to its own
            // subtraction.
            String strSql = @"select cust.name as customer_name, cust.city as customer_city, cust.state as customer_state, r.*,r.total_value-r.discount as total, c.name as company_name 
                            from receivable r inner join company c on(c.id = r.company_id)
                                              left join customer cust on(r.customer_id = cust.id)";
            strSql += " where ";

            // -1 means all companies. Any other value, including 0, becomes a literal company_id
            // condition ending in "and", which joins it to the date filter.
            if (lngCompanyID != -1) {
                strSql += " r.company_id = " + lngCompanyID.ToString() + " and ";
            }


            // The three placeholders are bound in order to month, year and the PAGO status, so
            // only receivables paid in that calendar month appear. Rows are sorted by payment
            // date.
            strSql += " EXTRACT(MONTH FROM (r.paymant_date)) = ? and EXTRACT(YEAR from (r.paymant_date)) = ? and status=? order by r.paymant_date";

            System.Data.DataSet oDataSet = SoftwareErpDataObjectRow.DataSource(strSql, intMonth, intYear, (int)Constants.EnumReceivableStatus.PAGO);

            Decimal decTotalValue = 0;
            Decimal decTotalDiscount = 0;
            Decimal decTotal = 0;

            // NULL amounts count as 0. For example, rows (100, 10, total 90) and (50, NULL, total
            // NULL) give totals of 150, 10 and 140, because the second row's total falls back to
            // 50 - 0.
            foreach (System.Data.DataRow oRow in oDataSet.Tables[0].Rows) {
                Decimal decRowValue = oRow["total_value"] == System.DBNull.Value ? 0 : Convert.ToDecimal(oRow["total_value"]);
                Decimal decRowDiscount = oRow["discount"] == System.DBNull.Value ? 0 : Convert.ToDecimal(oRow["discount"]);
                decTotalValue += decRowValue;
                decTotalDiscount += decRowDiscount;
                decTotal += oRow["total"] == System.DBNull.Value ? decRowValue - decRowDiscount : Convert.ToDecimal(oRow["total"]);
            }



            // The summary row is added after the loop, so it is not counted in its own totals.
            // Columns other than the four set here stay NULL. Callers reading every row as a
            // receivable must skip it.
            System.Data.DataRow oTotalRow = oDataSet.Tables[0].NewRow();
            oTotalRow["customer_name"] = "Total";
            oTotalRow["total_value"] = decTotalValue;
            oTotalRow["discount"] = decTotalDiscount;
            oTotalRow["total"] = decTotal;

            oDataSet.Tables[0].Rows.Add(oTotalRow);

            return oDataSet;

        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static System.Data.DataSet SelectTotalPaymentType(long lngCompanyID, int intMonth, int intYear) {
            // Each payment type's sum is SUM(total_value) minus SUM(discount), a null value or
            // discount counting as 0, as in the total row of SelectByCompany.
            String strSql = @"select pt.description, (SUM(COALESCE(r.total_value, 0))-SUM(COALESCE(discount, 0))) as total";
            // The join on company is a left join, unlike in SelectByCompany, so rows are kept
            // whether or not a company row exists. Rows without a payment type are grouped under a
            // NULL description.
            strSql += " from receivable r left join company c on c.id = r.company_id";
            strSql += "                 left join paymant_type pt on pt.id = r.paymant_type_id";

            strSql += " where";
            if (lngCompanyID != -1) {
                strSql += " r.company_id = " + lngCompanyID.ToString() + " and ";
            }

            // The placeholders are bound in order to month, year and the PAGO status, matching the
            // filter used by SelectByCompany.
            strSql += " EXTRACT(MONTH from (r.paymant_date)) = ? and EXTRACT(YEAR from (r.paymant_date)) = ? and status=?";
            // Grouping by pt.id as well as the description keeps two payment types that share a
            // description as separate rows.
            strSql += " group by pt.description, pt.id";
            strSql += " order by pt.description";

            System.Data.DataSet oDataSet = SoftwareErpDataObjectRow.DataSource(strSql, intMonth, intYear, (int)Constants.EnumReceivableStatus.PAGO);

            Decimal decTotalValue = 0;

            // This adds every group total to build the grand total for the summary row.
            foreach (System.Data.DataRow oRow in oDataSet.Tables[0].Rows) {
                decTotalValue += Convert.ToDecimal(oRow["total"]);
            }

            System.Data.DataRow oTotalRow = oDataSet.Tables[0].NewRow();
            oTotalRow["description"] = "Total";
            // Unlike SelectByCompany, the grand total is written as text formatted with the
            // current culture's "n2" pattern (two decimals, group separators).
            oTotalRow["total"] = decTotalValue.ToString("n2");

            oDataSet.Tables[0].Rows.Add(oTotalRow);

            return oDataSet;

        }


        #endregion



        #region Insert / Update / Delete

        /// <summary>
        /// Executa Update do Receivable
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Receivable Update(Receivable objReceivable) {
            // The same instance is returned after the base Update runs, so a data-bound caller
            // receives the object it passed in.
            objReceivable.Update();
            return objReceivable;
        }

        /// <summary>
        /// Executa Insert do Receivable
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Receivable Insert(Receivable objReceivable) {
            // The instance is returned after the base Insert, so the caller can read any values
            // the base class sets on it during insertion.
            objReceivable.Insert();
            return objReceivable;
        }

        /// <summary>
        /// Executa Delete do Receivable
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Receivable objReceivable) {
            objReceivable.Delete();
        }
        #endregion


        #endregion
    }
}
