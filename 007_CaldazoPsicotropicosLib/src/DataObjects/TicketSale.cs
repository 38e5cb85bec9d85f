/*
 * Maps the TICKET_SALE table onto TicketSale objects: serial number, number, operation type, date,
 * and the origin and destiny company ids. It adds static lookups for forms and grids. Reads go
 * three ways. SelectInternal fills a TicketSale or a typed list, DataObjectRow returns raw rows or
 * DataSets under DatabaseLock.SYNC_ROOT, and InternalExecuteScalar returns counts. GetPagesCount
 * and SelectToGridView share the same five search columns and the same two LEFT JOINs to company,
 * so page counts and grid pages agree. Most lookups return null when nothing matches. The
 * SelectRow overloads that take an id or a DataRow instead index the first row directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Data;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class TicketSale : PsicoDataObject
    {
        #region "Constructors"

        public TicketSale()
            : base("TICKET_SALE")
        {
        }

        public TicketSale(long lngID)
            : this()
        {
            string strSQL;
            // lngID is a long, so the formatted text is only a number.
            strSQL = string.Format("SELECT * FROM TICKET_SALE WHERE ID={0}", lngID);
            SelectInternal(strSQL);
        }
        #endregion

        #region "Properties"

        ///<summary>
        /// Propriedade codigo 
        ///</summary>
        public long Id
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

        ///<summary>
        /// Propriedade Número 
        ///</summary>
        public long Number
        {
            get
            {
                return Convert.ToInt64(this["NUMBER"]);
            }
            set
            {
                this["NUMBER"] = value;
            }
        }

        ///<summary>
        /// Propriedade Tipo de Operação 
        ///</summary>
        public long OperationType
        {
            get
            {
                return Convert.ToInt64(this["OPERATION_TYPE"]);
            }
            set
            {
                this["OPERATION_TYPE"] = value;
            }
        }

        /// <summary>
        /// Propriedade Data da nota 
        /// </summary>
        public DateTime TicketDate
        {
            get
            {
                return Convert.ToDateTime(this["TICKET_DATE"]);
            }
            set
            {
                this["TICKET_DATE"] = value;
            }
        }

        /// <summary>
        /// Propriedade Empresa de origem 
        /// </summary>
        public long OriginCompanyID
        {
            // A missing origin company reads as 0, and the destiny getter below does the same.
            // Callers can therefore treat 0 as no company without checking for DBNull.
            get { return this["ORIGIN_COMPANY_ID"] == DBNull.Value ? 0 : Convert.ToInt64(this["ORIGIN_COMPANY_ID"]); }
            set { this["ORIGIN_COMPANY_ID"] = value; }
        }

        /// <summary>
        /// Propriedade Empresa de destino 
        /// </summary>
        public long DestinyCompanyID
        {
            get
            {
                return this["DESTINY_COMPANY_ID"] == DBNull.Value ? 0 : Convert.ToInt64(this["DESTINY_COMPANY_ID"]);
            }
            set
            {
                this["DESTINY_COMPANY_ID"] = value;
            }
        }

        /// <summary>
        /// Propriedade Série 
        /// </summary>
        public string SerialNumber
        {
            get
            {
                // Convert.ToString turns DBNull into an empty string, so no explicit null check is
                // needed here.
                return Convert.ToString(this["SERIAL_NUMBER"]);
            }
            set
            {
                this["SERIAL_NUMBER"] = value;
            }
        }

        /// <summary>
        /// Campos que são somente leitura (para fazer updates, etc)
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get
            {
                return new String[]
                           {
                               "id"
                           };
            }
        }

        /// <summary>
        /// Campos que são primary key da tabela.
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            get
            {
                return new String[]
                           {
                               "id"
                           };
            }
        }
        #endregion

        #region "Methods"

        public override DataObject CreateNew()
        {
            return new TicketSale();
        }

        /// <summary>
        /// Finds the top message whose period covers this ticket's purchase date.
        /// </summary>
        public static long GetTopMessageRelative(long lngTicketSale)
        {
            DateTime purchaseDate;
            lock (DatabaseLock.SYNC_ROOT)
            {
                // first 1 without an ORDER BY takes whichever linked purchase the database returns
                // first. If the scalar comes back null, Convert.ToDateTime gives
                // DateTime.MinValue, and that value is what goes to TopMessage.
                purchaseDate = Convert.ToDateTime(DataObjectRow.ExecuteScalar("select first 1 p.purchase_date from purchase p where p.ticket_sale_id = ?", lngTicketSale));
            }
            
            // The id is returned exactly as TopMessage.GetTopMessageIdIntersection gives it.
            return TopMessage.GetTopMessageIdIntersection(purchaseDate);
        }

        public static int GetPagesCount(int rowsPerPage, string filter)
        {
            var ds = new TicketSale();
            var sbld = new StringBuilder();
            // The search covers the ticket number plus the name and CNPJ of both companies. This
            // list must stay the same as the one in SelectToGridView.
            var fields = new[]
                             {
                                 "ts.Number",
                                 "origin_company.name",
                                 "destiny_company.name",
                                 "origin_company.cnpj",
                                 "destiny_company.cnpj"
                             };

            sbld.Append(" SELECT COUNT(ts.id) FROM ");
            sbld.Append(" ticket_sale ts");
            // The LEFT JOINs keep tickets whose origin or destiny company is missing or zero, so
            // those tickets are still counted.
            sbld.Append("         LEFT JOIN company origin_company ON (ts.origin_company_id = origin_company.id)");
            sbld.Append("         LEFT JOIN company destiny_company  ON (ts.destiny_company_id = destiny_company.id)");
            sbld.Append(" WHERE " + SQLFormat.SuperLike(fields, filter, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));

            string strSql = sbld.ToString();
            object resultToExecute = ds.InternalExecuteScalar(strSql);
            int intResult = Convert.ToInt32(resultToExecute);

            // Converts the row count to pages through DataObjectUtils.CalculatePagesCount, using
            // rowsPerPage.
            return (int)DataObjectUtils.CalculatePagesCount(intResult, rowsPerPage);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind)
        {
            var sbld = new StringBuilder();
            var fields = new[]
                             {
                                 "ts.Number",
                                 "origin_company.name",
                                 "destiny_company.name",
                                 "origin_company.cnpj",
                                 "destiny_company.cnpj"
                             };

            // Limit and OffSet go before the column list, as in the Supplier grid query.
            sbld.Append(" SELECT ");
            sbld.Append(SQLFormat.Limit(length));
            sbld.Append(SQLFormat.OffSet(offset));
            sbld.Append(" ts.*,");
            // Both joins read the same company table, so each side's name and CNPJ get their own
            // alias to keep the columns apart in the DataSet.
            sbld.Append(" origin_company.name as name_origin,");
            sbld.Append(" origin_company.cnpj as cnpj_origin,");
            sbld.Append(" destiny_company.name as name_destiny,");
            sbld.Append(" destiny_company.cnpj as cnpj_destiny");
            sbld.Append(" FROM ");
            sbld.Append(" ticket_sale ts");
            sbld.Append("         LEFT JOIN company origin_company ON (ts.origin_company_id = origin_company.id)");
            sbld.Append("         LEFT JOIN company destiny_company  ON (ts.destiny_company_id = destiny_company.id)");
            sbld.Append(" WHERE " + SQLFormat.SuperLike(fields, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));
            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(sbld.ToString());
            }
        }

        /// <summary>
        /// Reloads the ticket using the id held in an existing DataRow. With no match, Rows[0]
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string strSQL = "SELECT * FROM ticket_sale WHERE id=?";
            DataSet ds;
            lock (DatabaseLock.SYNC_ROOT)
            {
                ds = DataObjectRow.DataSource(strSQL, objOldDataRow["id"]);
            }
            DataRow dr = ds.Tables[0].Rows[0];
            return dr;
        }

        public static DataRow SelectRow(long lngTicketSaleId)
        {
            // Same result as the DataRow overload, but it takes the id directly. It also throws
            // when no row has that id.
            string strSQL = string.Format("SELECT * FROM ticket_sale WHERE id={0}", lngTicketSaleId);
            DataSet ds;
            lock (DatabaseLock.SYNC_ROOT)
            {
                ds = DataObjectRow.DataSource(strSQL);
            }
            DataRow dr = ds.Tables[0].Rows[0];
            return dr;

        }

        public static DataRow SelectRowByNumber(long number)
        {
            DataSet ds;
            lock (DatabaseLock.SYNC_ROOT)
            {
                ds = DataObjectRow.DataSource("SELECT * FROM TICKET_SALE WHERE NUMBER = ?", number);
            }
            // Returns null when no row matches. If more than one row has this NUMBER, only the
            // first one returned is used.
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            DataRow dr = ds.Tables[0].Rows[0];
            return dr;

        }

        public static DataRow SelectRow(string serialNumber, long number, int operationType, long originCompanyId, long destinyCompanyId, DateTime ticketSaleDate)
        {
            DataSet ds;
            lock (DatabaseLock.SYNC_ROOT)
            {
                // All six values must match exactly and bind to the ? markers in this order.
                // Returns null when none match.
                ds = DataObjectRow.DataSource("SELECT * FROM TICKET_SALE WHERE ((SERIAL_NUMBER = ?) AND (NUMBER = ?) AND (OPERATION_TYPE = ?) AND (ORIGIN_COMPANY_ID = ?) AND (DESTINY_COMPANY_ID = ?) AND (TICKET_DATE = ?))", serialNumber, number, operationType, originCompanyId, destinyCompanyId, ticketSaleDate);
            }
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            DataRow dr = ds.Tables[0].Rows[0];
            return dr;
        }

        public static int GetCount()
        {
            var ds = new TicketSale();
            string strSQL = "SELECT COUNT(ID) FROM TICKET_SALE";

            object resultToExecute = ds.InternalExecuteScalar(strSQL);
            int intResult = Convert.ToInt32(resultToExecute);

            return intResult;
        }

        /// <summary>
        /// Counts matches of one field through the single-field SuperLike overload, which is given
        /// only the AND operator.
        /// </summary>
        public static int GetCount(string strField, string strFindExpression)
        {
            var sqlString = new StringBuilder();

            var ds = new TicketSale();

            sqlString.Append("SELECT COUNT(ID) FROM TICKET_SALE WHERE ");
            sqlString.Append(SQLFormat.SuperLike(strField, strFindExpression, SQLFormat.EnumSQLLogic.AND));

            object resultToExecute = ds.InternalExecuteScalar(sqlString.ToString());

            int intResult = Convert.ToInt32(resultToExecute);

            return intResult;
        }

        /// <summary>
        /// Returns one page of the whole table, with no filter and no ORDER BY.
        /// </summary>
        public static List<TicketSale> SelectLimited(int offset, int limit)
        {
            var sqlString = new StringBuilder();

            sqlString.Append("SELECT ");
            sqlString.Append(" " + SQLFormat.Limit(limit));
            sqlString.Append(SQLFormat.OffSet(offset));
            sqlString.Append(" * FROM TICKET_SALE ");

            return new TicketSale().SelectInternal(new List<TicketSale>(), sqlString.ToString()) as List<TicketSale>;
        }

        /// <summary>
        /// Same as SelectLimited, but filtered on one field with the same SuperLike call as
        /// GetCount(strField, strFindExpression), so the two agree on which rows match.
        /// </summary>
        public static List<TicketSale> SelectWhere(string strField, string strFindExpression, int offset, int limit)
        {
            var sqlString = new StringBuilder();
            var ds = new TicketSale();

            sqlString.Append("SELECT ");
            sqlString.Append(" " + SQLFormat.Limit(limit));
            sqlString.Append(SQLFormat.OffSet(offset));
            sqlString.Append("* FROM TICKET_SALE WHERE ");
            sqlString.Append(SQLFormat.SuperLike(strField, strFindExpression, SQLFormat.EnumSQLLogic.AND));

            return ds.SelectInternal(new List<TicketSale>(), sqlString.ToString()) as List<TicketSale>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<TicketSale> SelectAll(int intType)
        {
            // intType is an int, so the text appended to the SQL is only a number.
            return new TicketSale().SelectInternal(new List<TicketSale>(),
                "select * from TICKET_SALE where OPERATION_TYPE =" + intType) as List<TicketSale>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<TicketSale> SelectAll(int intID, int intType)
        {
            return new TicketSale().SelectInternal(new List<TicketSale>(),
               "select * from TICKET_SALE where id =" + intID + " and OPERATION_TYPE =" + intType) as List<TicketSale>;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static TicketSale Insert(TicketSale s)
        {
            TicketSale myInsertedTicketSale = (TicketSale)s.Insert();

            return myInsertedTicketSale;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static TicketSale Update(TicketSale s)
        {
            return (TicketSale)s.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(TicketSale s)
        {
            s.Delete();
        }

        /// <summary>
        /// Returns every ticket whose origin is this company; the next method does the same for the
        /// destiny side.
        /// </summary>
        public static List<TicketSale> SelectByOriginCompanyId(long companyId)
        {
            return new TicketSale().SelectInternal(new List<TicketSale>(), "SELECT * FROM TICKET_SALE WHERE ORIGIN_COMPANY_ID = ?", companyId) as List<TicketSale>;
        }

        public static List<TicketSale> SelectByDestinyCompanyId(long companyId)
        {
            return new TicketSale().SelectInternal(new List<TicketSale>(), "SELECT * FROM TICKET_SALE WHERE DESTINY_COMPANY_ID = ?", companyId) as List<TicketSale>;
        }

        public static TicketSale SelectByNumberAndDestinyCompanyId(long number, long companyId)
        {
            // Returns null for a null or empty list and otherwise the first ticket, so one match
            // is chosen when several exist.
            var list = new TicketSale().SelectInternal(new List<TicketSale>(), "SELECT * FROM TICKET_SALE WHERE ((NUMBER = ?) AND (DESTINY_COMPANY_ID = ?))", number, companyId) as List<TicketSale>;
            if (list == null || list.Count <= 0) return null;
            return list[0];
        }

        /// <summary>
        /// Returns the distinct serial numbers used by operationType. When serialNumber is given,
        /// that serial is also included whatever its type. Example: type 1 has serials A and B and
        /// type 2 has C; (1, "C") gives A, B and C, while (1, null) gives only A and B.
        /// </summary>
        public static List<DataObjectRow> SelectAllSerialNumber(int operationType, string serialNumber)
        {
            var filter = new List<object>();

            var sqlOp = new StringBuilder();
            sqlOp.Append(" SELECT serial_number ");
            sqlOp.Append(" FROM ticket_sale WHERE operation_type= ?");

            // Parameters are added in the same order as the ? markers, so the optional serial
            // always binds second.
            filter.Add(operationType);

            if (!string.IsNullOrEmpty(serialNumber))
            {
                sqlOp.Append(" OR serial_number= ?");
                filter.Add(serialNumber);
            }

            // GROUP BY serial_number returns one row per serial number.
            sqlOp.Append(" GROUP BY serial_number; ");

            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.Select(sqlOp.ToString(), filter.ToArray());
            }
        }

        /// <summary>
        /// Reads one ticket together with the name, CNPJ and cnpj_name of both companies from
        /// vw_supplier_drugstore. The two joins use separate aliases so the sides stay distinct.
        /// </summary>
        public static DataObjectRow Select(long lngTicketSaleId)
        {
            var sbld2 = new StringBuilder();

            sbld2.Append(" SELECT ");
            sbld2.Append(" ts.*,");
            sbld2.Append(" view_origin.cnpj_name as cnpj_name_origin,");
            sbld2.Append(" view_origin.cnpj as cnpj_origin,");
            sbld2.Append(" view_destiny.cnpj_name as cnpj_name_destiny,");
            sbld2.Append(" view_destiny.cnpj as cnpj_destiny,");
            sbld2.Append(" view_destiny.name as name_destiny,");
            sbld2.Append(" view_origin.name as name_origin");
            sbld2.Append(" FROM ");
            sbld2.Append(" ticket_sale ts");
            sbld2.Append("         LEFT JOIN vw_supplier_drugstore view_origin ON (ts.origin_company_id = view_origin.id)");
            sbld2.Append("         LEFT JOIN vw_supplier_drugstore view_destiny ON (ts.destiny_company_id = view_destiny.id) where ts.id = " + lngTicketSaleId);
            try
            {
                lock (DatabaseLock.SYNC_ROOT)
                {
                    return DataObjectRow.SelectSingle(sbld2.ToString());
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static TicketSale GetFromNumberOriginCompanyID(long lngTicketSaleNumber, long lngOriginCompanyID)
        {
            // The row is loaded straight into a fresh object. An Id above zero is read as found,
            // so a row with id 0 or below counts as not found.
            var lngTicketSale = new TicketSale();
            lngTicketSale.SelectInternal("SELECT * FROM ticket_sale WHERE number=? AND origin_company_id=?", lngTicketSaleNumber, lngOriginCompanyID);

            if (lngTicketSale.Id > 0)
                return lngTicketSale;

            return null;
        }

        /// <summary>
        /// Same found test as above, with the serial number added to the match. supplierOriginId is
        /// compared with ORIGIN_COMPANY_ID, so it is a company id.
        /// </summary>
        public static TicketSale TicketSaleExist(string serialNumber, long number, long supplierOriginId)
        {
            var lngTicketSale = new TicketSale();
            lngTicketSale.SelectInternal("SELECT * FROM TICKET_SALE WHERE SERIAL_NUMBER=? and NUMBER=? AND ORIGIN_COMPANY_ID=?", serialNumber, number, supplierOriginId);

            if (lngTicketSale.Id > 0) return lngTicketSale;

            return null;
        }

        /// <summary>
        /// The destiny counterpart of GetFromNumberOriginCompanyID, with the same Id &gt; 0 test
        /// for a found row.
        /// </summary>
        public static TicketSale GetFromNumberDestinyCompanyID(long lngTicketSaleNumber, long lngDestinyCompanyID)
        {
            var lngTicketSale = new TicketSale();
            lngTicketSale.SelectInternal("SELECT * FROM ticket_sale WHERE number=? AND destiny_company_id=?", lngTicketSaleNumber, lngDestinyCompanyID);

            if (lngTicketSale.Id > 0)
                return lngTicketSale;

            return null;
        }
        #endregion
    }
}
