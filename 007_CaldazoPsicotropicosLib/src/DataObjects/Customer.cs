/*
 * Maps rows of the CUSTOMER table to typed properties, which read and write columns through the
 * base data object's indexer or its GetValue/SetValue helpers. Static methods serve an
 * ObjectDataSource grid with paged, filtered reads and a page count, and look up customers by the
 * four-part document tuple (type, number, dispatcher, state) or by name, gender and birth month.
 * Every DataObjectRow call in this class runs inside a lock on the shared DatabaseLock.SYNC_ROOT,
 * while instance helpers such as SelectInternal, Query and InternalExecuteScalar go through the
 * base class. GetDuplications feeds FixDuplicatedCustomer, which moves prescriptions to one kept
 * customer per tuple and deletes the rest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Linq;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObjectAttribute(true)]
    public class Customer : PsicoDataObject
    {
        public Customer()
            : base("CUSTOMER")
        {
        }

        /// <summary>
        /// Loads the row whose id equals lngID into this new instance; the id is formatted into the
        /// SQL text as a number.
        /// </summary>
        public Customer(long lngID)
            : this()
        {
            string strSql = string.Format("SELECT * FROM customer WHERE id={0}", lngID);
            SelectInternal(strSql);
        }
        #region Properties

        [DataObjectField(true, false)]
        public long Id
        {
            get
            {
                // Convert.ToInt64 gives 0 for null and throws on DBNull, which matters to
                // IsExistCustomer's check of Id <= 0.
                return Convert.ToInt64(this["ID"]);
            }
            set
            {
                this["ID"] = value;
            }
        }

        [DataObjectField(false, false)]
        public string Name
        {
            get
            {
                // Both DBNull and null map to an empty string, so this getter does not return
                // null.
                if (this["NAME"] == DBNull.Value || this["NAME"] == null)
                {
                    return string.Empty;
                }
                return (string)this["NAME"];
            }
            set
            {
                this["NAME"] = value;
            }
        }

        [DataObjectField(false, false)]
        public int DocumentType
        {
            get
            {
                // -1 marks a missing document type; a stored value must already be boxed as int,
                // because the unboxing cast fails for any other numeric type.
                if (this["DOCUMENT_TYPE"] == DBNull.Value || this["DOCUMENT_TYPE"] == null)
                {
                    return -1;
                }
                return (int)this["DOCUMENT_TYPE"];
            }
            set
            {
                this["DOCUMENT_TYPE"] = value;
            }
        }

        [DataObjectField(false, false)]
        public string DocumentNumber
        {
            get
            {
                // Only DBNull is mapped to an empty string here; a null value passes through the
                // cast and is returned as null.
                if (this["DOCUMENT_NUMBER"] == DBNull.Value)
                {
                    return string.Empty;
                }
                return (string)this["DOCUMENT_NUMBER"];
            }
            set
            {
                this["DOCUMENT_NUMBER"] = value;
            }
        }

        [DataObjectField(false, false)]
        public string Dispatcher
        {
            get
            {
                if (this["DISPATCHER"] == DBNull.Value)
                {
                    return string.Empty;
                }
                return (string)this["DISPATCHER"];
            }
            set
            {
                this["DISPATCHER"] = value;
            }
        }

        [DataObjectField(false, false)]
        public string DocumentState
        {
            get { return GetValue("DOCUMENT_STATE", string.Empty); }
            set { SetValue("DOCUMENT_STATE", value); }
        }

        [DataObjectField(false,false)]
        public string Address
        {
            get
            {
                if(this["ADDRESS"] == DBNull.Value)
                {
                    return String.Empty;
                }
                return ((string)this["ADDRESS"]);
            }
            set
            {
                this["ADDRESS"] = value;
            }
        }

        public DateTime? Birthday
        {
            get { return GetValue<DateTime?>("BIRTHDAY", null); }
            set { SetValue("BIRTHDAY", value); }
        }

        public Gender? Gender
        {
            get
            {
                // GENDER is read as a nullable short and cast to the Gender enum; the setter
                // writes the enum as an int, or null to clear the column.
                short? genderRef = GetValue<short?>("GENDER", null);
                if (genderRef == null) return null;

                return (Gender) genderRef;
            }
            set { SetValue("GENDER", (value == null ? null : (int?) value)); }
        }
        #endregion

        #region Métodos usados pelo ObjectDataSource

        /// <summary>
        /// Builds one page of grid rows: SQLFormat's limit and offset clauses go between SELECT and
        /// the column list. The SuperLike filter over Name and Document_Number is added only when
        /// find is non-empty. Ordering by name keeps page boundaries consistent between calls.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DataSet SelectToGridView(int offset, int length, string find)
        {
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();
            string[] searchFields = new[] { "Name", "Document_Number" };
            sbSql.Append("SELECT ");
            sbSql.Append(SQLFormat.Limit(length));
            sbSql.Append(SQLFormat.OffSet(offset));
            sbSql.Append(" * FROM customer ");
            if (!find.IsEmpty())
            {
                sbSql.Append(" WHERE ").Append(SQLFormat.SuperLike(searchFields, find, SQLFormat.EnumSQLLogic.AND));
            }
            sbSql.Append(" ORDER BY name");
            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(sbSql.ToString());
            }
        }

        /// <summary>
        /// Uses the same search fields and empty-filter rule as SelectToGridView, so the count
        /// covers the same rows the grid pages through; the Customer instance exists only to reach
        /// InternalExecuteScalar.
        /// </summary>
        public static int GetPagesCount(int rowsPerPage, string filter)
        {
            var obj = new Customer();
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();
            string[] searchFields = new[] { "Name", "Document_Number" };
            sbSql.Append("SELECT COUNT(id) FROM customer ");
            if (!filter.IsEmpty())
            {
                sbSql.Append(" WHERE ").Append(SQLFormat.SuperLike(searchFields, filter, SQLFormat.EnumSQLLogic.AND));
            }
            var strSql = sbSql.ToString();

            var rowCount = Convert.ToInt32(obj.InternalExecuteScalar(strSql));

            return (int)DataObjectUtils.CalculatePagesCount(rowCount, rowsPerPage);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Customer> SelectAll()
        {
            Customer obj = new Customer();
            // Only id and name are selected, so the other columns of these customers are not read
            // from the database.
            string strSql = @"select id, name from CUSTOMER";
            var lstReturn = obj.SelectInternal(new List<Customer>(), strSql) as List<Customer>;

            return lstReturn;
        }

        public static List<Customer> Select(int documentType, string documentNumber, string dispatcher, string documentState, IDbTransaction transaction = null)
        {
            // Placeholders bind in order to the four arguments, and all four parts of the document
            // tuple must match exactly.
            return Query<Customer>(transaction, 
                "SELECT * FROM CUSTOMER WHERE ((DOCUMENT_TYPE = ?) AND (DOCUMENT_NUMBER = ?) AND (DISPATCHER = ?) AND (DOCUMENT_STATE = ?))", 
                documentType, documentNumber, dispatcher, documentState );
        }

        public static Customer Select(string name, Gender gender, DateTime birthDate, IDbTransaction transaction = null)
        {
            // Widens the birth date to its whole month: 15 Mar 1980 gives 1 Mar 1980 to 31 Mar
            // 1980, matching dates from CalcBirthday, which are always day 1. FirstOrDefault
            // returns null when nothing matches and the first row when several do.
            DateTime firstMonthDay = new DateTime(birthDate.Year, birthDate.Month, 1);
            DateTime lastMonthDay = firstMonthDay.AddMonths(1).AddDays(-1);
            return Query<Customer>(transaction, 
                "SELECT * FROM CUSTOMER WHERE NAME = ? AND GENDER = ? AND (BIRTHDAY >= ? AND BIRTHDAY <= ?)", 
                    name, (short)gender, firstMonthDay, lastMonthDay).FirstOrDefault();
        }

        /// <summary>
        /// Same tuple query as Select, but returns the raw first DataRow, or null when the result
        /// table is empty.
        /// </summary>
        public static DataRow SelectRow(int documentType, string documentNumber, string dispatcher, string documentState)
        {
            System.Data.DataSet objOldClient;
            lock (DatabaseLock.SYNC_ROOT)
            {
                objOldClient = DataObjectRow.DataSource(
                    "SELECT * FROM CUSTOMER WHERE ((DOCUMENT_TYPE = ?) AND (DOCUMENT_NUMBER = ?) AND (DISPATCHER = ?) AND (DOCUMENT_STATE = ?))",
                    documentType, documentNumber, dispatcher, documentState); 
            }

            if(objOldClient.Tables[0].Rows.Count == 0)
            {
                return null;
            }

            return objOldClient.Tables[0].Rows[0];
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Customer Insert(Customer c)
        {
            // The instance Insert returns the base DataObject type; the as cast yields null if
            // that object is not a Customer.
            return c.Insert() as Customer;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Customer Update(Customer c)
        {
            return c.Update() as Customer;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Customer c)
        {
            c.Delete();
        }

        #endregion

        #region DataObject Interface

        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new Customer();
        }

        /// <summary>
        /// id is marked read-only and is the only primary key field.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get { return new string[] { "id" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { "id" }; }
        }
        #endregion

        #region Metodos de apoio

        /// <summary>
        /// Re-reads the current database row for the id held in objOldDataRow; Rows[0] throws when
        /// that customer no longer exists.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string strSql = "SELECT * FROM customer WHERE id=?";
            DataSet objDS;

            lock (DatabaseLock.SYNC_ROOT)
            {
                objDS = DataObjectRow.DataSource(strSql, objOldDataRow["id"]);
            }
            return objDS.Tables[0].Rows[0];
        }

        /// <summary>
        /// Same re-read by a numeric id formatted into the SQL; it also throws when no row is
        /// found.
        /// </summary>
        public static DataRow SelectRow(long lngCustomerId)
        {
            string strSql = string.Format("SELECT * FROM customer WHERE id={0}", lngCustomerId);
            DataSet objDS;
            lock (DatabaseLock.SYNC_ROOT)
            {
                objDS = DataObjectRow.DataSource(strSql);
            }
            return objDS.Tables[0].Rows[0];
        }

        /// <summary>
        /// Loads the tuple match into a new instance and returns that instance whether or not a row
        /// matched.
        /// </summary>
        public static Customer SelectObjCustomer(int intDocumentType, string strDocumentNumber, string strDispatcher, string strUF)
        {
            Customer Customer = new Customer();
            Customer.SelectInternal("select * from customer where document_type = ? and  document_number = ? and  dispatcher = ? and  document_state = ?",
                intDocumentType, strDocumentNumber, strDispatcher, strUF);

            return Customer;
        }

        /// <summary>
        /// Returns true when no customer has this exact name and document tuple, so true means the
        /// combination is not yet stored.
        /// </summary>
        public static bool CheckCustomer(string strName, int intDocumentType, string strDocumentNumber, string strDispatcher, string strDocumentState)
        {
            var strSql = "select count(id) from customer where name = ? and  document_type = ? and  document_number = ? and  dispatcher = ? and  document_state = ?";

            if (Convert.ToInt32(new Customer().InternalExecuteScalar(strSql, strName, intDocumentType,
                                strDocumentNumber, strDispatcher, strDocumentState)) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the customer's sales from the oldest SELL_DATE and passes each date to
        /// TopMessage.GetTopMessageIdIntersection. The first result other than -1 is returned; -1
        /// comes back when there are no sales or no date gives a match.
        /// </summary>
        public static long GetTopMessageRelative(long customerId)
        {
            long topMessage = -1L;

            List<DataObjectRow> objRows;
            lock(DatabaseLock.SYNC_ROOT)
            {
                objRows = DataObjectRow.Select("SELECT SELL_DATE FROM VW_SELL_TUPLE WHERE CUSTOMER_ID = ? ORDER BY SELL_DATE ASC", customerId);
            }
            if(objRows == null || objRows.Count == 0)
            {
                return topMessage;
            }

            foreach(DataObjectRow objRow in objRows)
            {
                topMessage = TopMessage.GetTopMessageIdIntersection(objRow["SELL_DATE"].To<DateTime>());
                if(topMessage != -1L)
                {
                    return topMessage;
                }
            }

            return topMessage;
        }

        

        /// <summary>
        /// Runs the same tuple query as SelectObjCustomer and turns an Id of zero or below into
        /// null; otherwise the matched customer's id is returned.
        /// </summary>
        public static long? IsExistCustomer(int documentType, string documentNumber, string dispatcher, string uf)
        {
            Customer customer = new Customer();

            customer.SelectInternal("select * from customer where document_type = ? and  document_number = ? and  dispatcher = ? and  document_state = ?",
                documentType, documentNumber, dispatcher, uf);

            if (customer.Id <= 0)
            {
                return null;
            }

            return customer.Id;

        }

        public static string getPatientAddress(long lngId)
        {
            string strSql = "SELECT ADDRESS FROM CUSTOMER WHERE ID = ?";
            var objRows = new Customer().InternalExecuteScalar(strSql, lngId);

            // DBNull, meaning a null ADDRESS, becomes an empty string; any other scalar is
            // returned through ToString.
            if(objRows == DBNull.Value)
            {
                return string.Empty;
            }

            return objRows.ToString();
        }

        /// <summary>
        /// The subquery counts customers per document tuple. Joining back on all four columns
        /// returns every customer whose tuple is held by more than one row, ordered by document
        /// number.
        /// </summary>
        public static List<Customer> GetDuplications()
        {
            Customer c = new Customer();

            var objReturn = c.SelectInternal(new List<Customer>(), @"SELECT CUSTOMER.* FROM CUSTOMER
                                                                                        INNER JOIN
                                                                                        (SELECT COUNT(ID) AS COUNTER, DOCUMENT_NUMBER, DOCUMENT_TYPE, DISPATCHER, DOCUMENT_STATE

                                                                                        FROM CUSTOMER GROUP BY DOCUMENT_NUMBER, DOCUMENT_TYPE, DISPATCHER, DOCUMENT_STATE) C

                                                                                        ON CUSTOMER.DOCUMENT_NUMBER = C.DOCUMENT_NUMBER
                                                                                        AND CUSTOMER.DOCUMENT_TYPE = C.DOCUMENT_TYPE
                                                                                        AND CUSTOMER.DOCUMENT_STATE = C.DOCUMENT_STATE
                                                                                        AND CUSTOMER.DISPATCHER = C.DISPATCHER

                                                                                        WHERE C.COUNTER > 1 ORDER BY CUSTOMER.DOCUMENT_NUMBER") as List<Customer>;

            return (objReturn);
        }

        public static void FixDuplicatedCustomer()
        {
            // Groups are keyed by the whole document tuple. Within a group, the first customer is
            // kept and each later one is merged into it.
            Func<Customer, object> document = customer => new { customer.DocumentNumber, customer.DocumentType, customer.Dispatcher, customer.DocumentState };
            // ToLookup groups by value because anonymous types compare all their properties in
            // Equals; the same key is reused below to compare each customer with the kept one.
            var dupls = GetDuplications().ToLookup(document).ToList();

            // Placeholder whose document number is the text NULL, so the first customer compared
            // normally differs from it and becomes the kept one.
            Customer last = new Customer
                {
                    DocumentNumber = "NULL"
                };

            foreach(var grp in dupls)
            {
                foreach(var cust in grp)
                {
                    // A matching tuple marks a later duplicate. Its prescriptions are re-pointed
                    // to the kept customer before it is deleted, so no prescription is left with
                    // the deleted id.
                    if(document(cust).Equals(document(last)))
                    {
                        lock (DatabaseLock.SYNC_ROOT)
                        {
                            DataObjectRow.ExecuteNonQuery("UPDATE PRESCRIPTION SET CUSTOMER_ID = ? WHERE CUSTOMER_ID = ? ",
                              last.Id, cust.Id);
                        }
                        cust.Delete();
                    }
                    else
                    {
                        // A different tuple starts a new group, and this customer is the one kept
                        // for it.
                        last = cust;
                    }
                }
            }
        }

        public static void DeleteCustomerNullError()
        {
            // Selects customers with a null name that no prescription references, then deletes
            // each by id in its own locked statement.
            List<Customer> lst = Query<Customer>("SELECT * FROM CUSTOMER WHERE NAME IS NULL AND ID NOT IN (SELECT C.ID FROM CUSTOMER C INNER JOIN PRESCRIPTION P ON (P.CUSTOMER_ID = C.ID) WHERE C.NAME IS NULL)");
            foreach(var item in lst)
            {
                lock(DatabaseLock.SYNC_ROOT)
                {
                    DataObjectRow.ExecuteNonQuery("DELETE FROM CUSTOMER WHERE ID = " + item.Id);
                }
            }
        }

        /// <summary>
        /// Turns an age into a birth month by encoding the age as a date counted from the start of
        /// year 1, whose Ticks then equal that span. For 30 years, new DateTime(31,1,1) gives a
        /// 30-year span. For 40 months, years is 3 and months is 4, so new DateTime(4,5,1) gives 3
        /// years 4 months. The span is subtracted from refDate and the day set to 1. Age 0 yields
        /// refDate's own month. A negative age makes the DateTime constructor throw, and any unit
        /// other than Years or Months throws in the default case.
        /// </summary>
        public static DateTime CalcBirthday(DateTime refDate, AgeUnit ageUnit, int age)
        {
            DateTime ageDate;

            switch(ageUnit)
            {
                case AgeUnit.Years:
                    ageDate = new DateTime((age + 1), 1, 1);
                    break;

                case AgeUnit.Months:
                    int years = (int)Math.Floor(age / 12.0M);
                    int months = age % 12;

                    ageDate = new DateTime((years + 1), (months + 1), 1);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            var mortalIdade = TimeSpan.FromTicks(ageDate.Ticks);

            var birthday = refDate - mortalIdade;

            // Garantir sempre o dia 01.
            return new DateTime(birthday.Year, birthday.Month, 1);
        }

        #endregion
    }
}
