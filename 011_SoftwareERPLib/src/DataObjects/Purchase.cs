/*
 * Maps the purchase table to a row object and a set of static queries built on it. Instance
 * properties read and write columns through the base class indexer. On read they turn database
 * NULLs into 0, false, an empty string or DateTime.MinValue, and several date setters turn
 * MinValue back into NULL. The static methods build SQL text and append values to a positional
 * parameter list in the same order as their ? placeholders. They then either load typed Purchase
 * lists through SelectInternal on a throwaway instance or return DataSets from
 * SoftwareErpDataObjectRow.DataSource. Most queries add an inner join to rel_profile_company when
 * the shared static SoftwareErpDataObject.ProfileID is positive, and several report methods
 * post-process the DataSet by adding computed columns, merging rows or appending a row labelled
 * Total.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib.Util;

namespace SoftwareERP.Lib.DataObjects
{
	/// <summary>
	/// Classe que representa a tabela purchase no banco de dados.
	/// Esta classe faz parte da camada de abstração com o banco de dados.
	/// </summary>
	[DataObject] 
	public class Purchase : Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject
	{

#region Construção

		/// <summary>
		/// Construtor padrão.
		/// Cria um novo objeto em branco e com uma nova conexão com o banco de dados.
		/// </summary>
		public Purchase() : base("PURCHASE")
		{
		}

		/// <summary>
		/// Cria um novo objeto a partir dos dados passados na conexão indicada.
		/// </summary>
		/// <param name="lngID">Id do registro</param>
		public Purchase(long lngID) : this()
		{
			// Loads the row whose id equals lngID into this instance through the base
			// SelectInternal, with lngID bound to the single ? placeholder. The chained default
			// constructor has already bound the object to table PURCHASE, so the load runs against
			// that table.
			SelectInternal("SELECT * FROM purchase WHERE id = ?", lngID);
		}

#endregion

#region Atributos públicos.

		/// <summary>
		/// Obtém ou define o valor do campo ID.
		/// </summary>
		public long ID
		{
			get
			{
				// Unlike most properties below, this getter has no DBNull check. Convert.ToInt64
				// on DBNull.Value throws InvalidCastException, so the getter expects a row that
				// has been loaded or assigned an ID.
				return Convert.ToInt64(this["ID"]);
			}
			set
			{
				this["ID"] = value;
			}
		}

		/// <summary>
		/// Select a collection of Purchases.
		/// </summary>
		public static List<Purchase> SelectByVendor(int vendorId, DateTime dateTime){

			// Three positional placeholders are bound in order from the parameters array: the
			// vendor id, the lower bound on purchase_date (strictly greater, so a purchase exactly
			// at dateTime is excluded) and the AGUARDANDO_PAGAMENTO status. The status is cast to
			// int because the column stores the enum's integer value.
			string strSQL = "select * from purchase where vendor_id=? and purchase_date > ?  and status=?";
            object[] parameters = new object[] { vendorId, dateTime, (int) Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO};

			// SelectInternal fills the supplied list and returns it typed as its own return type.
			// The as cast gives null rather than throwing if the returned object is not a
			// List<Purchase>, and the same pattern recurs in every list-returning query below.
			return new Purchase().SelectInternal(new List<Purchase>(), strSQL, parameters) as List<Purchase>;
		}

#region INDEXED FIELDS


        /// <summary>
        /// Obtém ou define o valor do campo tracker_ID.
        /// </summary>
        public long TrackerID
        {
            get
            {
                // A NULL tracker_ID reads as 0, so a missing value and an id of 0 look the same to
                // callers. The setter always writes the long it receives and never stores NULL.
                if ((object)this["tracker_ID"] == DBNull.Value)
                {
                    return 0;
                }
                else
                {
                    return Convert.ToInt64(this["tracker_ID"]);
                }
            }
            set
            {
                this["tracker_ID"] = value;
            }
        }

        /// <summary>
        /// Reads NULL as 0 like TrackerID. SelectByOldPurchaseID queries this column with an
        /// equality test, so a purchase whose link is NULL is not found by searching for 0.
        /// </summary>
        public long OldPurchaseID
        {
            get
            {
                if ((object)this["OLD_PURCHASE_ID"] == DBNull.Value)
                {
                    return 0;
                }
                else
                {
                    return Convert.ToInt64(this["OLD_PURCHASE_ID"]);
                }
            }
            set
            {
                this["OLD_PURCHASE_ID"] = value;
            }
        }



        

        /// <summary>
        /// Quando o step = 0, indica que a operação foi acabada por completo.
        /// Quando o step <> 0, indica que a operação esta em espera (não completada) por causa das
        /// verificações externas.
        /// </summary>
        public int Step
        {
            get
            {
                // A NULL step reads as 0, which under the rule in the summary counts as a finished
                // operation.
                if (this["step"] == DBNull.Value)
                {
                    return 0;
                }
                return Convert.ToInt32(this["step"]);
            }
            set
            {
                this["step"] = value;
            }
        }

        /// <summary>
        /// O codigo interno da empresa de origem.
        /// </summary>
        public long CompanyID
        {
            get
            {
                // NULL reads as 0. The finder methods such as SelectByFind and
                // SelectPurchasesWithoutTicketSale skip their company filter for values at or
                // below 0. The report methods skip it only for -1, so passing 0 there filters on
                // company_id = 0.
                if (this["COMPANY_ID"] == DBNull.Value)
                {
                    return 0;
                }
                return Convert.ToInt64(this["COMPANY_ID"]);
            }
            set
            {
                this["COMPANY_ID"] = value;
            }
        }

        


#endregion

#region COMMON FIELDS


        /// <summary>
        /// Obtém ou define o valor do campo purchase_date.
        /// </summary>
        public DateTime PurchaseDate
        {
            get
            {
                // This getter has no NULL guard, so it expects purchase_date to hold a value.
                // Convert.ToDateTime on DBNull throws InvalidCastException.
                return Convert.ToDateTime(this["purchase_date"]);
            }
            set
            {
                this["purchase_date"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo customer_id.
        /// </summary>
        public long CustomerID
        {
            get
            {
                if (this["customer_id"] == DBNull.Value)
                {
                    return 0;
                }
                return Convert.ToInt64(this["customer_id"]);
            }
            set
            {
                this["customer_id"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo paymant_date.
        /// </summary>
        public DateTime PaymentDate
        {
            get
            {
                // DateTime.MinValue represents NULL in both directions: reading NULL yields
                // MinValue, and assigning MinValue stores DBNull, so a value round-trips
                // unchanged. The database column is spelled paymant_date, and every month and year
                // report below filters on it.
                if (this["paymant_date"] == DBNull.Value)
                {
                    return DateTime.MinValue;
                }
                return Convert.ToDateTime(this["paymant_date"]);
            }
            set
            {
                // The early return keeps MinValue from being written as a real date. Once the
                // column is NULL, EXTRACT in the report queries yields NULL, so such a purchase
                // drops out of every month and year filter.
                if (value == DateTime.MinValue)
                {
                    this["paymant_date"] = DBNull.Value;
                    return;
                }
                this["paymant_date"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo notified_waiting_payment_date.
        /// </summary>
        public DateTime NotifiedWatingPaymentDate
        {
            get
            {
                // Uses the same MinValue-to-NULL mapping as PaymentDate, so an unset notification
                // date reads back as DateTime.MinValue.
                if (this["notified_waiting_payment_date"] == DBNull.Value)
                {
                    return DateTime.MinValue;
                }
                return Convert.ToDateTime(this["notified_waiting_payment_date"]);
            }
            set
            {
                if (value == DateTime.MinValue)
                {
                    this["notified_waiting_payment_date"] = DBNull.Value;
                    return;
                }
                this["notified_waiting_payment_date"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo Maturity.
        /// </summary>
        public DateTime Maturity
        {
            get
            {
                // Uses the same MinValue-to-NULL mapping as PaymentDate. Maturity feeds SQL in
                // SelectBacklogs, in the Late branch of SelectByFind and in ChangePurchasesStatus.
                // The maturity comparisons there are never true for a NULL maturity, so storing
                // MinValue keeps the purchase out of those comparisons.
                if (this["Maturity"] == DBNull.Value)
                {
                    return DateTime.MinValue;
                }
                return Convert.ToDateTime(this["Maturity"]);
            }
            set
            {
                if (value == DateTime.MinValue)
                {
                    this["Maturity"] = DBNull.Value;
                    return;
                }
                this["Maturity"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo original_maturity.
        /// </summary>
        public DateTime OriginalMaturity
        {
            get
            {
                // The read goes through DataConvert.ToDateTime instead of Convert. The setter
                // stores whatever it is given, including MinValue, so unlike Maturity there is no
                // mapping to NULL.
                return DataConvert.ToDateTime(this["original_maturity"]);
            }
            set
            {
                this["original_maturity"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo total_value.
        /// </summary>
        public decimal TotalValue
        {
            get
            {
                if (this["total_value"] == DBNull.Value)
                {
                    // NULL reads as 0 here. The reports compute the net value in SQL as
                    // total_value minus discount, and in SQL that difference is NULL whenever
                    // either column is NULL.
                    return 0;
                }
                return Convert.ToDecimal(this["total_value"]);
            }
            set
            {
                this["total_value"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo discount.
        /// </summary>
        public decimal Discount
        {
            get
            {
                // There is no NULL guard here, so the getter expects discount to be set. A NULL
                // value makes Convert.ToDecimal throw InvalidCastException.
                return Convert.ToDecimal(this["discount"]);
            }
            set
            {
                this["discount"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo paymant_type_id.
        /// </summary>
        public int PaymentTypeID
        {
            get
            {
                if (this["paymant_type_id"] == DBNull.Value)
                {
                    return 0;
                }
                // The value is converted through Int16, so stored ids must fit in -32768 to 32767
                // or Convert.ToInt16 throws OverflowException. NULL reads as 0, which agrees with
                // the queries that treat a NULL or non-positive paymant_type_id as having no
                // payment type.
                return Convert.ToInt16(this["paymant_type_id"]);
            }
            set
            {
                this["paymant_type_id"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo status.
        /// </summary>
        public Constants.EnumPurchaseStatus Status
        {
            get
            {
                if (this["status"] == DBNull.Value)
                {
                    // NULL reads as the enum's zero value. Reads go through Int16, with the same
                    // range limit as PaymentTypeID. Writes store the int value, matching the
                    // integer comparisons that every static query makes against status.
                    return 0;
                }
                return (Constants.EnumPurchaseStatus)Convert.ToInt16(this["status"]);
            }
            set
            {
                this["status"] = (int)value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo vendor_id.
        /// </summary>
        public long VendorID
        {
            get
            {
                // NULL reads as 0. In the vendor reports, a p.vendor_id of 0 marks a purchase with
                // no direct vendor, and the customer's vendor_id is used instead in the indirect
                // branch of each union.
                if (this["vendor_id"] == DBNull.Value)
                {
                    return 0;
                }
                return Convert.ToInt64(this["vendor_id"]);
            }
            set
            {
                this["vendor_id"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo purchase_type.
        /// </summary>
        public int PurchaseType
        {
            get
            {
                // NULL reads as 0. SelectPurchasesWithoutTicketSale returns only purchases whose
                // purchase_type equals EnumPurchaseTypes.Normal, so a NULL type is never picked by
                // it.
                if (this["purchase_type"] == DBNull.Value)
                {
                    return 0;
                }
                return Convert.ToInt32(this["purchase_type"]);
            }
            set
            {
                this["purchase_type"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo notified_incomplete_purchase.
        /// </summary>
        public bool NotifiedIncompletePurchase
        {
            get
            {
                // NULL reads as false. This mirrors the SQL filters in SelectIncompletePurchases,
                // SelectPurchasesWithoutCustomer and SelectTodayPurchasesCaptured, which treat
                // NULL and false alike as not yet notified.
                if (this["notified_incomplete_purchase"] == DBNull.Value)
                {
                    return false;
                }
                return Convert.ToBoolean(this["notified_incomplete_purchase"]);
            }
            set
            {
                this["notified_incomplete_purchase"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo notified_waiting_paymant.
        /// </summary>
        public bool NotifiedWatingPayment
        {
            get
            {
                // NULL reads as false. This matches the long-id overload of
                // SelectPurchasesWaitingPayment, which picks rows whose notified_waiting_paymant
                // is false or NULL. The column is distinct from notified_waiting_payment_date used
                // by NotifiedWatingPaymentDate.
                if (this["notified_waiting_paymant"] == DBNull.Value)
                {
                    return false;
                }
                return Convert.ToBoolean(this["notified_waiting_paymant"]);
            }
            set
            {
                this["notified_waiting_paymant"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo start_email.
        /// </summary>
        public string StartEmail
        {
            get
            {
                // Convert.ToString turns DBNull into an empty string, so a missing value reads as
                // "" rather than null. SelectByFindWithoutCustomer searches this column and also
                // returns it aliased as email.
                return Convert.ToString(this["start_email"]);
            }
            set
            {
                this["start_email"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo tracker.
        /// </summary>
        public string Tracker
        {
            get
            {
                // Free text that SelectToTrackerReport parses with regular expressions for
                // "urlEntrada = ...;" and "urlReferencia = ...;" segments. A NULL column reads as
                // an empty string.
                return Convert.ToString(this["tracker"]);
            }
            set
            {
                this["tracker"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo group_key.
        /// </summary>
        public string GroupKey
        {
            get
            {
                // Holds semicolon-separated tokens. CancelPurchasesSameGroupKey splits this value
                // on ';' and returns early when it reads as empty. That includes a NULL column,
                // because Convert.ToString yields an empty string for DBNull.
                return Convert.ToString(this["group_key"]);
            }
            set
            {
                this["group_key"] = value;
            }
        }

        /// <summary>
        /// Obtém ou define o valor do campo release_ticket_sale.
        /// </summary>
        public bool ReleaseTicketSale
        {
            get
            {
                // NULL reads as false here. SelectPurchasesWithoutTicketSale filters with
                // release_ticket_sale <> true, and in SQL that test is not true for NULL, so a row
                // whose column is NULL reads false but is not returned by that query.
                if (this["release_ticket_sale"] == DBNull.Value)
                {
                    return false;
                }
                return Convert.ToBoolean(this["release_ticket_sale"]);
            }
            set
            {
                this["release_ticket_sale"] = value;
            }
        }

#endregion


#endregion


#region Métodos

		/// <summary>
		/// Cria um novo Purchase.
		/// </summary>
		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			// Factory override that gives the base class a fresh, empty Purchase, bound to table
			// PURCHASE through the default constructor.
			return new Purchase();
		}

		/// <summary>
		/// Apresenta os campos que somente serão usados na chamada do update.
		/// </summary>
		/// <returns>Lista de campos de select-only</returns>
		protected override string[] ReadOnlyFields
		{
			// A new array is built on each read, so a caller that changes the returned array does
			// not affect later reads.
			get{return new string[] {"ID"};}
		}
		/// <summary>
		/// Apresenta a chave primária de acesso ao registro.
		/// </summary>
		/// <returns>Lista de campos com pk</returns>
		protected override string[] PrimaryKeyFields
		{
			// ID is the only primary-key column and also the only entry in ReadOnlyFields. This
			// matches the id = ? lookups in the id constructor, SelectByID and SelectByObject.
			get{return new string[] {"ID"};}
		}

		/// <summary>
		/// Obtém ou define o valor do campo last_viewing.
		/// </summary>
		public DateTime LastViewing
		{
			// Read through DataConvert.ToDateTime like OriginalMaturity. The setter stores the
			// value as given, with no mapping of MinValue to NULL.
			get{return Bridevan.Biblioteca.DatabaseLib.Util.DataConvert.ToDateTime(this["last_viewing"]);}
			set{this["last_viewing"] = value;}
		}

#endregion


		

		#region Métodos estáticos

        /// <summary>
        /// Seleciona todos os registros disponíveis.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectAll()
        {
            // The positional parameter list starts empty and stays empty when no profile is set.
            // In that case the query has no placeholders and returns every purchase row.
            List<object> objParameters = new List<object>();

            StringBuilder sbSQL = new StringBuilder(" select p.* from purchase p   ");

            // When the shared ProfileID is positive, the inner join keeps only purchases whose
            // company_id is linked to that profile in rel_profile_company. The profile id becomes
            // the first bound parameter because its ? is the first in the SQL text.
            if (SoftwareErpDataObject.ProfileID > 0)
            {
                sbSQL.Append(" inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ");
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }
            

            // Returns an untyped DataSet rather than Purchase objects. No ORDER BY is added, so
            // the row order is left to the database.
            return SoftwareErpDataObjectRow.DataSource(sbSQL.ToString(), objParameters.ToArray());
        }


        /// <summary>
		/// Seleciona um registro pela chave primária.
		/// </summary>
		[DataObjectMethodAttribute(DataObjectMethodType.Select)]
		public static List<Purchase> SelectByID(long lngID)
		{
			string strSQL = "select * from purchase where id=?";

			// Returns a list rather than a single Purchase, in the same shape as the other select
			// methods tagged with DataObjectMethodAttribute for ObjectDataSource use. No profile
			// join is applied, so any company's purchase can be read by id.
			return new Purchase().SelectInternal(new List<Purchase>(), strSQL, lngID) as List<Purchase>;
		}


		/// <summary>
		/// Busca por especificações pelo id do Customer.
		/// </summary>
		[DataObjectMethodAttribute(DataObjectMethodType.Select)]
		public static List<Purchase> SelectByCustomerID(long lngCustomerID)
		{
		    // A status of -1 disables the status filter and false keeps canceled purchases. This
		    // overload therefore returns every purchase of the customer that the profile filter
		    // allows, with the highest id first.
		    return SelectByCustomerID(lngCustomerID, -1, false);
		 }

		/// <summary>
		/// Selects Purchases by Customer.
		/// </summary>
		[DataObjectMethodAttribute(DataObjectMethodType.Select)]
		public static List<Purchase> SelectByCustomerID(long lngCustomerID, int intStatus, bool blnHideCanceled)
		{
            List<object> objParameters = new List<object>();

			// The \r\n inside the literal only adds whitespace to the SQL text, and the optional
			// join is appended directly after the table alias.
			StringBuilder sbSQL = new StringBuilder(" SELECT p.* \r\n                               FROM purchase p");

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                sbSQL.Append(" inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ");
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            

			// The customer placeholder comes after the optional profile join, so lngCustomerID is
			// added after the profile id and the list keeps placeholder order.
			sbSQL.Append(" WHERE p.customer_id=? ");
            objParameters.Add(lngCustomerID);

			// A negative intStatus means any status, while 0 and above are written into the SQL
			// text as an integer. For example, SelectByCustomerID(12, 3, true) adds AND p.status=3
			// and AND p.status <> CANCELADO. If 3 were the CANCELADO value, the two conditions
			// together would match no rows.
			if (intStatus >= 0)
			{
				sbSQL.Append(string.Format("   AND p.status={0}", intStatus));
			}

			if (blnHideCanceled)
			{
				sbSQL.Append(string.Format("   AND p.status <> {0}", (int)Constants.EnumPurchaseStatus.CANCELADO));
			}
			// Sorts by descending id, so the most recently inserted purchases come first.
			sbSQL.Append("  ORDER BY p.id DESC");
			return new Purchase().SelectInternal(new List<Purchase>(), sbSQL.ToString(),  objParameters.ToArray()) as List<Purchase>;
		}

		/// <summary>
		/// Busca por especificações pela chave primária.
		/// </summary>
		[DataObjectMethodAttribute(DataObjectMethodType.Select)]
		public static List<Purchase> SelectByObject(object objPurchase)
		{
			string strSQL = "select * from purchase where id=?";

			// objPurchase goes through Convert.ToInt64, so it may be a boxed number or a numeric
			// string. A null converts to 0, and a non-numeric string throws FormatException before
			// any query runs.
			return new Purchase().SelectInternal(new List<Purchase>(), strSQL,  Convert.ToInt64(objPurchase)) as List<Purchase>;
		}


		/// <summary>
		/// Busca por registros na base de dados, com base em um comando sql.
		/// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectByFind(string strFindExpression, int intStatus, long lngCompanyID, bool blnHideCanceled, long productId)
        {
            List<object> objParameters = new List<object>();

            // These are the columns handed to SQLFormat.SuperLike, whose output becomes the whole
            // WHERE condition for strFindExpression. The search covers customer id, purchase id,
            // name, document, email, state, city, telephone and purchase date.
            string[] strarrFields = new string[] { "c.id", "p.id", "c.name", "c.document", "c.email", "c.state", "c.city", "c.telephone", "p.purchase_date" };

            // Selects a fixed set of purchase, customer and payment-type columns. The same list is
            // repeated in the GROUP BY at the end, which collapses the extra rows that
            // rel_purchase_product or rel_profile_company joins can produce into one row per
            // purchase. Any column added here must also be added there.
            string strSQL =
                 " select p.status,p.discount,p.total_value,p.purchase_date,p.customer_id,p.id,p.paymant_type_id,p.paymant_date,p.maturity,p.original_maturity as originalmaturity, c.name as CustomerName,c.city as CustomerCity,c.state as CustomerState, \r\n                             pt.deadline, pt.description as paymant_type_description\r\n                               from purchase p inner join customer c on(c.id = p.customer_id) ";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            // A productId above 0 adds an inner join that keeps only purchases containing that
            // product. The id is written into the SQL text as a number, so no parameter is added
            // and the placeholder order is unchanged.
            if (productId > 0)
            {
                strSQL += string.Format("   inner join rel_purchase_product rpp on (rpp.purchase_id=p.id and rpp.product_id={0}) ", productId);
            }

            // A left join, so purchases without a payment type still appear, with a NULL deadline
            // and description.
            strSQL += "   left join paymant_type pt on (pt.id=p.paymant_type_id)";

            strSQL = strSQL + @"                      where " + SQLFormat.SuperLike(strarrFields, strFindExpression);

			// A non-negative status is an exact match. The else-if runs only when intStatus is
			// negative and equals the value of EnumPurchaseStatus.Late. Any other negative value,
			// such as -1, applies no status filter.
			if (intStatus >= 0)
			{
				strSQL += string.Format("   AND p.status={0}", intStatus);
			}
			else if (intStatus == (int)Constants.EnumPurchaseStatus.Late)
			{
				// Keeps AGUARDANDO_PAGAMENTO purchases whose maturity plus deadline minutes is
				// earlier than now, or whose payment type has no deadline. For example, a maturity
				// at 10:00 with a deadline of 90 counts as late once now passes 11:30.
				// DateTime.Now is added after any profile id, matching the position of its ?.
				strSQL += string.Format("   AND  p.status={0} AND( ( (p.maturity+ pt.deadline*'1 minutes'::interval)<? ) or ( pt.deadline is null ) ) ", (int)Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO);
                objParameters.Add(DateTime.Now);
			}
			if (blnHideCanceled)
			{
				strSQL += string.Format("   AND p.status<>{0}", (int)Constants.EnumPurchaseStatus.CANCELADO);
			}
			// The company filter applies only for ids above 0 and is written into the SQL as a
			// number, so it adds no parameter.
			if (lngCompanyID > 0)
			{
				strSQL += string.Format("   AND p.company_id={0}", lngCompanyID);
			}

            strSQL += " group by p.status,p.discount,p.total_value,p.purchase_date,p.customer_id,p.id,p.paymant_type_id,p.paymant_date,p.maturity,p.original_maturity, c.name ,c.city,c.state , \r\n                             pt.deadline, pt.description  ";

            strSQL += " order by p.id desc ";

            return SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());
		}


		/// <summary>
		/// Busca por registros na base de dados, com base em um comando sql.
		/// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
		public static DataSet SelectByFind(string strFindExpression, int intStatus, bool blnHideCanceled, long lngVendorID)
		{
            List<object> objParameters = new List<object>();

			string[] strarrFields = new string[] { "c.id", "p.id", "c.name", "c.document", "c.email", "c.state", "c.city", "c.telephone", "p.purchase_date" };

            // First half of a UNION: purchases sold directly by the vendor, matched on
            // p.vendor_id. Both halves select the same column list in the same order, because
            // UNION pairs columns by position.
            string strSQL = @"select p.*, c.name as CustomerName,c.city as CustomerCity,c.state as CustomerState, v.id as vendor_id, pt.description as paymant_type_description ";
            strSQL += @" from purchase p inner join customer c on(c.id = p.customer_id) ";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            strSQL += @" left join vendor v on(p.vendor_id = v.id) ";
            strSQL += @"                  left join paymant_type pt on (pt.id = p.paymant_type_id)    ";

            strSQL = strSQL + @" where " + SQLFormat.SuperLike(strarrFields, strFindExpression);
            // lngVendorID is concatenated into the SQL as a number, so it adds no parameter and
            // the list holds at most the profile id so far.
            strSQL += @" and p.vendor_id = " + lngVendorID;

			if (intStatus >= 0)
			{
				strSQL += string.Format("   AND p.status={0}", intStatus);
			}
			if (blnHideCanceled)
			{
				strSQL += string.Format("   AND p.status<>{0}", (int)Constants.EnumPurchaseStatus.CANCELADO);
			}

            // Second half of the UNION: purchases with p.vendor_id = 0 whose customer belongs to
            // the vendor. Here the vendor is joined through c.vendor_id rather than p.vendor_id,
            // so the vendor_id column reports the customer's vendor.
            string strSQLDirectly = @"select p.*, c.name as CustomerName,c.city as CustomerCity,c.state as CustomerState, v.id as vendor_id, pt.description as paymant_type_description ";
            strSQLDirectly += @" from purchase p inner join customer c on c.id = p.customer_id";
            strSQLDirectly += @"                  left join paymant_type pt on (pt.id = p.paymant_type_id)    ";
            // This profile id is a second, separate parameter, because this half of the text has
            // its own ?. It is added after all of the first half's parameters, since it appears
            // later in the combined SQL.
            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQLDirectly += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            strSQLDirectly += @"                  left join vendor v on v.id = c.vendor_id";
            strSQLDirectly = strSQLDirectly + " where " + SQLFormat.SuperLike(strarrFields, strFindExpression);
            strSQLDirectly += @" and  p.vendor_id = 0";
            strSQLDirectly = strSQLDirectly + " and c.vendor_id = " + lngVendorID;

            if (intStatus >= 0)
            {
                strSQLDirectly += string.Format("   AND p.status={0}", intStatus);
            }
            if (blnHideCanceled)
            {
                strSQLDirectly += string.Format("   AND p.status<>{0}", (int)Constants.EnumPurchaseStatus.CANCELADO);
            }

            // Each half is wrapped in parentheses and joined with UNION, which also removes
            // duplicate rows. The outer ORDER BY id DESC sorts the combined result by purchase id.
            return SoftwareErpDataObjectRow.DataSource("( " + strSQL + " ) union ( " + strSQLDirectly + " ) order by id desc ", objParameters.ToArray());
		}

        /// <summary>
        /// Busca todos os purchase's.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectByFind(string strFindExpression)
        {
            // Passing -1 for status, company and product turns each of those filters off, and
            // false keeps canceled purchases. Only the text search and the profile then restrict
            // the rows.
            return SelectByFind(strFindExpression, -1, -1, false, -1);
        }

        /// <summary>
        /// Seleciona todos os registros disponíveis relatório.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectByCompany(long lngCompanyID, int intMonth, int intYear)
        {
            List<object> objParameters = new List<object>();

            // A report of paid purchases by payment month, where total is the net value
            // total_value minus discount computed in SQL for each row.
            string strSQL = "select cust.name as customer_name, cust.city as customer_city, cust.state as customer_state, p.*,p.total_value-p.discount as total, c.name as company_name from purchase p ";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }
            
            strSQL += "inner join company c on(c.id = p.company_id) left join customer cust on(p.customer_id = cust.id)";
            strSQL += " where ";

            // -1 means all companies. Any other value, including 0, restricts p.company_id to that
            // value, and the trailing "and" lets the date condition follow.
            if (lngCompanyID != -1)
            {
                strSQL = strSQL + " p.company_id = " + lngCompanyID + " and ";
            }

            // Month and year are taken from paymant_date, not purchase_date, and the status must
            // be PAGO. These three values are appended with AddRange after the optional profile
            // id, matching their ? positions. A NULL paymant_date fails the EXTRACT comparisons,
            // so such rows are excluded.
            strSQL += " EXTRACT(MONTH FROM (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and p.status=? order by p.paymant_date";
            objParameters.AddRange(new object[] { intMonth, intYear, (int)Constants.EnumPurchaseStatus.PAGO });

            DataSet dtsInfo = SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());

            decimal decTotalValue = 0;
            decimal decDiscount = 0;
            decimal decTotal = 0;

            // The sums run over the returned rows before the Total row is added, so the footer is
            // not counted in itself. Convert.ToDecimal throws on DBNull, so every returned row
            // needs non-NULL total_value, discount and total values.
            foreach (DataRow dtrInfo in dtsInfo.Tables[0].Rows)
            {
                decTotalValue += Convert.ToDecimal(dtrInfo["total_value"]);
                decDiscount += Convert.ToDecimal(dtrInfo["discount"]);
                decTotal += Convert.ToDecimal(dtrInfo["total"]);
            }

            // The footer sets only customer_name and the three sums, and every other column stays
            // DBNull. With two rows whose totals are 100 and 50, the footer shows a total of 150.
            DataRow dtrNewRow = dtsInfo.Tables[0].NewRow();
            dtrNewRow["customer_name"] = "Total";
            dtrNewRow["total_value"] = decTotalValue;
            dtrNewRow["discount"] = decDiscount;
            dtrNewRow["total"] = decTotal;

            dtsInfo.Tables[0].Rows.Add(dtrNewRow);

            return dtsInfo;
        }

        /// <summary>
        /// Seleciona os registros pelo código de revendedores ou não.
        /// </summary>
		[DataObjectMethodAttribute(DataObjectMethodType.Select)]
		public static DataSet SelectByVendor(long lngVendorID, int intMonth, int intYear)
		{
            List<object> objParameters = new List<object>();

            // Direct half of the UNION: purchases whose own vendor_id matches, with kickback =
            // (total_value - discount) * (Kickback_Directly/100). If Kickback_Directly/100
            // evaluates to 0.1, a net value of 180 gives a kickback of 18.
            string strSQL = @"select v.name as vendor_name, 
                                cust.name as customer_name, cust.city as customer_city, 
                                cust.state as customer_state, p.*,p.total_value-p.discount as total,
                                ((p.total_value-p.discount)*(v.Kickback_Directly/100)) as kickback, 
                                c.name as company_name
                             from purchase p inner join company c on(c.id = p.company_id)";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            strSQL += " left join customer cust on(p.customer_id = cust.id) left join vendor v on(p.vendor_id = v.id)";

            strSQL += " where ";
			/* Se passar -1 busca todos os produtos que sejam revendidos, independente de quem for o revendedor. */
			if (lngVendorID == -1)
			{
				strSQL += " p.vendor_id <> 0 and ";
			}
			else
			{
				strSQL = strSQL + " p.vendor_id = " + lngVendorID + " and ";
			}
			// The PAGO status is written into the text with string.Format, while month and year
			// stay as placeholders. Only two parameters therefore follow the profile id for this
			// half. Each half carries its own ORDER BY inside its parentheses.
			strSQL += string.Format(@" EXTRACT(MONTH FROM (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and p.status={0} order by p.purchase_date desc ", (int)Constants.EnumPurchaseStatus.PAGO);

            objParameters.Add(intMonth);
            objParameters.Add(intYear);
            
            // Indirect half of the UNION: purchases with no vendor of their own (p.vendor_id = 0)
            // whose customer has a vendor, joined through cust.vendor_id and priced at
            // kickback_indirect. Inner joins here drop purchases whose customer or vendor row is
            // missing, unlike the left joins of the direct half.
            string strSQLDirectly = @"select v.name as vendor_name, 
                                    cust.name as customer_name, 
                                    cust.city as customer_city, 
                                    cust.state as customer_state, 
                                    p.*,p.total_value-p.discount as total, 
                                    ((p.total_value-p.discount)*(v.kickback_indirect/100)) as kickback,
                                    c.name as company_name 
                              from purchase p inner join company c on(c.id = p.company_id) ";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQLDirectly += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }
            
            strSQLDirectly += @"  inner join customer cust on(p.customer_id = cust.id) 
                                    inner join vendor v on(cust.vendor_id = v.id)";


            strSQLDirectly += @" where p.vendor_id = 0 and ";
            /* Se passar -1 busca todos os produtos que sejam revendidos, independente de quem for o revendedor. */
            if (lngVendorID == -1)
            {
                strSQLDirectly += " cust.vendor_id > 0 and ";
            }
            else
            {
                strSQLDirectly = strSQLDirectly + " cust.vendor_id = " + lngVendorID + " and ";
            }
            strSQLDirectly += string.Format(@" EXTRACT(MONTH FROM (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and p.status={0} order by p.purchase_date desc", (int)Constants.EnumPurchaseStatus.PAGO);

            // This second month and year pair feeds the indirect half's placeholders. With a
            // profile set, the list now reads profile, month, year, profile, month, year, matching
            // the order of ? in the union text.
            objParameters.Add(intMonth);
            objParameters.Add(intYear);

            DataSet dtsInfo = SoftwareErpDataObjectRow.DataSource("( " + strSQL + " ) union ( " + strSQLDirectly + " ) order by id desc ", objParameters.ToArray());

            decimal decTotalValue = 0;
            decimal decDiscount = 0;
            decimal decTotal = 0;
            decimal decKickback = 0;

            // "Kickback" and "kickback" refer to the same column. PostgreSQL folds unquoted
            // aliases to lowercase, and DataRow lookup by name falls back to a case-insensitive
            // match when no two columns differ only by case.
            foreach (DataRow dtrInfo in dtsInfo.Tables[0].Rows)
            {
                decTotalValue += Convert.ToDecimal(dtrInfo["total_value"]);
                decDiscount += Convert.ToDecimal(dtrInfo["discount"]);
                decTotal += Convert.ToDecimal(dtrInfo["total"]);
                decKickback += Convert.ToDecimal(dtrInfo["Kickback"]);
            }

            DataRow dtrNewRow = dtsInfo.Tables[0].NewRow();
            dtrNewRow["customer_name"] = "Total";
            dtrNewRow["total_value"] = decTotalValue;
            dtrNewRow["discount"] = decDiscount;
            dtrNewRow["total"] = decTotal;
            dtrNewRow["kickback"] = decKickback;

            dtsInfo.Tables[0].Rows.Add(dtrNewRow);

            return dtsInfo;
		}


        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectByVendorDirectly(long lngVendorID, int intMonth, int intYear)
        {
            List<object> objParameters = new List<object>();

            // Vendors are reached through either the purchase or the customer. The report keeps
            // only purchases that have no rel_purchase_product row flagged renew = true, and it
            // prices every row at Kickback_Directly.
            string strSQL = @"select v.name as vendor_name, 
                                cust.name as customer_name, cust.email as customer_email,cust.city as customer_city, 
                                cust.state as customer_state, p.*,p.total_value-p.discount as total,
                                c.name as company_name,
                                ((p.total_value-p.discount)*(v.Kickback_Directly/100)) as Kickback 
                             from purchase p inner join company c on(c.id = p.company_id) ";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }
            
            // The OR join matches a vendor reached through p.vendor_id or through cust.vendor_id.
            // When those point to two different vendors, the purchase appears once for each. The
            // left joins keep rows whose vendor is missing, and their kickback is then NULL.
            strSQL += @" left join customer cust on(p.customer_id = cust.id) 
                                left join vendor v on(p.vendor_id = v.id or cust.vendor_id = v.id)";

            strSQL += " where ";
            /* Se passar -1 busca todos os produtos que sejam revendidos, independente de quem for o revendedor. */
            if (lngVendorID == -1)
            {
                strSQL += "  (p.vendor_id <> 0 or cust.vendor_id<>0 ) and ";
            }
            else
            {
                strSQL = strSQL + " ( p.vendor_id = " + lngVendorID + " or cust.vendor_id = " + lngVendorID + "  ) and ";
            }
            strSQL += @" EXTRACT(MONTH FROM (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and p.status=? ";
            objParameters.Add(intMonth);
            objParameters.Add(intYear);
            objParameters.Add((int)Constants.EnumPurchaseStatus.PAGO);

            // Excludes purchases that have any product row with renew = true. The true value is
            // bound after PAGO, in placeholder order.
            strSQL += @" AND p.id not in ( SELECT rpp.purchase_id FROM rel_purchase_product rpp where rpp.purchase_id=p.id and rpp.renew=? )  ";
            objParameters.Add(true);

            strSQL += " order by p.purchase_date desc";


            DataSet dtsInfo = SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());

            decimal decTotalValue = 0;
            decimal decDiscount = 0;
            decimal decTotal = 0;
            decimal decKickback = 0;

            foreach (DataRow dtrInfo in dtsInfo.Tables[0].Rows)
            {
                decTotalValue += Convert.ToDecimal(dtrInfo["total_value"]);
                decDiscount += Convert.ToDecimal(dtrInfo["discount"]);
                decTotal += Convert.ToDecimal(dtrInfo["total"]);
                // Only Kickback is NULL-guarded, because the left-joined vendor can be missing.
                // The other three columns go straight to Convert.ToDecimal.
                decKickback += Convert.ToDecimal(dtrInfo["Kickback"] == DBNull.Value ? 0 : dtrInfo["Kickback"]);
            }

            DataRow dtrNewRow = dtsInfo.Tables[0].NewRow();
            dtrNewRow["customer_name"] = "Total";
            dtrNewRow["total_value"] = decTotalValue;
            dtrNewRow["discount"] = decDiscount;
            dtrNewRow["total"] = decTotal;
            dtrNewRow["kickback"] = decKickback;

            dtsInfo.Tables[0].Rows.Add(dtrNewRow);

            return dtsInfo;
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectByVendorIndirect(long lngVendorID, int intMonth, int intYear)
        {
            List<object> objParameters = new List<object>();

            // The counterpart of SelectByVendorDirectly. Vendors come only from the customer
            // through inner joins, each row is priced at kickback_indirect, and the renew filter
            // below is the inverse of that report's filter.
            string strSQL = @"select v.name as vendor_name, 
                                    cust.name as customer_name, 
cust.email as customer_email, 
                                    cust.city as customer_city, 
                                    cust.state as customer_state, 
                                    p.*,p.total_value-p.discount as total, 
                                    ((p.total_value-p.discount)*(v.kickback_indirect/100)) as kickback,
                                    c.name as company_name 
                              from purchase p inner join company c on(c.id = p.company_id) ";
            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            strSQL += @"           inner join customer cust on(p.customer_id = cust.id) 
                                    inner join vendor v on(cust.vendor_id = v.id)";


            strSQL += " where  ";
            /* Se passar -1 busca todos os produtos que sejam revendidos, independente de quem for o revendedor. */
            if (lngVendorID == -1)
            {
                strSQL += " cust.vendor_id > 0 and ";
            }
            else
            {
                strSQL = strSQL + " cust.vendor_id = " + lngVendorID + " and ";
            }
            strSQL += @" EXTRACT(MONTH FROM (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and p.status=? ";
            objParameters.Add(intMonth);
            objParameters.Add(intYear);
            objParameters.Add((int)Constants.EnumPurchaseStatus.PAGO);

            // Keeps only purchases with at least one renew = true product row. Together with the
            // NOT IN filter of SelectByVendorDirectly, this splits each vendor's paid purchases by
            // the renew flag.
            strSQL += @" AND p.id in ( SELECT rpp.purchase_id FROM rel_purchase_product rpp where rpp.purchase_id=p.id and rpp.renew=? )  ";
            objParameters.Add(true);
            
            strSQL += "  order by p.purchase_date desc";


            DataSet dtsInfo = SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());

            decimal decTotalValue = 0;
            decimal decDiscount = 0;
            decimal decTotal = 0;
            decimal decKickback = 0;

            foreach (DataRow dtrInfo in dtsInfo.Tables[0].Rows)
            {
                decTotalValue += Convert.ToDecimal(dtrInfo["total_value"]);
                decDiscount += Convert.ToDecimal(dtrInfo["discount"]);
                decTotal += Convert.ToDecimal(dtrInfo["total"]);
                decKickback += Convert.ToDecimal(dtrInfo["Kickback"]);
            }

            DataRow dtrNewRow = dtsInfo.Tables[0].NewRow();
            dtrNewRow["customer_name"] = "Total";
            dtrNewRow["total_value"] = decTotalValue;
            dtrNewRow["discount"] = decDiscount;
            dtrNewRow["total"] = decTotal;
            dtrNewRow["kickback"] = decKickback;

            dtsInfo.Tables[0].Rows.Add(dtrNewRow);

            return dtsInfo;
        }

        /// <summary>
        /// Seleciona o soma dos registros disponíveis relatório.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectTotalValue(long lngCompanyID, int intMonth, int intYear)
        {
            List<object> objParameters = new List<object>();

            // Produces one row per company name, with the summed total_value and discount of paid
            // purchases in the month and their difference as total.
            string strSQL = "select c.name as company_name, SUM(p.total_value) as total_value, SUM(discount) as total_discount, (SUM(p.total_value)-SUM(discount)) as total";
            strSQL += " from purchase p left join company c on c.id = p.company_id";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }
            
            strSQL += " where";
			if (lngCompanyID != -1)
			{
				strSQL = strSQL + " p.company_id = " + lngCompanyID + " and ";
			}
            strSQL += " EXTRACT(MONTH from (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and p.status=?";
            
            objParameters.Add(intMonth);
            objParameters.Add(intYear);
            objParameters.Add((int)Constants.EnumPurchaseStatus.PAGO);
            
            strSQL += " group by (c.name)";
            strSQL += " order by (c.name)";

            DataSet dtsInfo = SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());

            // Columns added without a type default to string. The per-row average and forecast
            // below are therefore stored as formatted text.
            dtsInfo.Tables[0].Columns.Add("average_daily");
            dtsInfo.Tables[0].Columns.Add("forecast");

            decimal decTotalValue = 0;
            decimal decTotalDiscount = 0;
            decimal decTotal = 0;

            decimal decAverageDaily = 0;
            decimal decForecast = 0;

            // intDaysTotalMonth is the full length of the month. The divisor starts equal to it
            // and drops to today's day number when the report is for the current month of the
            // current year, so the average covers only the days elapsed so far.
            int intDaysTotalMonth = DateTime.DaysInMonth(intYear, intMonth);
            int intDaysTotalMonthFirstColumn = intDaysTotalMonth;
            if (DateTime.Now.Month == intMonth)
            {
                if (DateTime.Now.Year == intYear)
                {
                    intDaysTotalMonthFirstColumn = DateTime.Now.Day;
                }
            }

            foreach (DataRow dtrInfo in dtsInfo.Tables[0].Rows)
            {
                decTotalValue += Convert.ToDecimal(dtrInfo["total_value"]);
                decTotalDiscount += Convert.ToDecimal(dtrInfo["total_discount"]);
                decTotal += Convert.ToDecimal(dtrInfo["total"]);

                // For example, a total of 3000 in a 30-day current month on day 10 gives an
                // average_daily of 300.00 and a forecast of 300.00 * 30 = 9000.00. The forecast
                // re-parses the formatted average with Convert.ToDecimal under the same current
                // culture that ToString("n") used, so it is built from the rounded average.
                dtrInfo["average_daily"] =  (Convert.ToDecimal(dtrInfo["total"]) / intDaysTotalMonthFirstColumn).ToString("n");
                dtrInfo["forecast"] =  (Convert.ToDecimal(dtrInfo["average_daily"]) * intDaysTotalMonth).ToString("n");

                // The footer's average and forecast are sums of the rounded per-row values, not
                // values recomputed from the grand total.
                decAverageDaily += Convert.ToDecimal(dtrInfo["average_daily"]);
                decForecast += Convert.ToDecimal(dtrInfo["forecast"]);

            }
			// The footer is added only when all companies were requested. A single-company report
			// returns its rows alone.
			if (lngCompanyID == -1)
			{
				DataRow dtrNewRow = dtsInfo.Tables[0].NewRow();
				dtrNewRow["company_name"] = "Total";
				dtrNewRow["total_value"] = decTotalValue;
				dtrNewRow["total_discount"] = decTotalDiscount;
				dtrNewRow["total"] = decTotal;
                dtrNewRow["average_daily"] = decAverageDaily;
                dtrNewRow["forecast"] = decForecast;
                
				dtsInfo.Tables[0].Rows.Add(dtrNewRow);
			}

            return dtsInfo;
        }

        /// <summary>
        /// Seleciona o soma dos registros disponíveis relatório.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectTotalValue(long lngCompanyID, int intYear)
        {
            List<object> objParameters = new List<object>();

            string strSQL = "select c.name as company_name, SUM(p.total_value) as total_value, SUM(discount) as total_discount, (SUM(p.total_value)-SUM(discount)) as total";
            strSQL += " from purchase p left join company c on c.id = p.company_id";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            strSQL += " where";
			if (lngCompanyID != -1)
			{
				strSQL = strSQL + " p.company_id = " + lngCompanyID + " and ";
			}

            strSQL += " EXTRACT(YEAR from (p.paymant_date)) = ? and p.status=?";
            objParameters.Add(intYear);
            objParameters.Add((int)Constants.EnumPurchaseStatus.PAGO);

            strSQL += " group by (c.name)";
            strSQL += " order by (c.name)";

            DataSet dtsInfo = SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());

            dtsInfo.Tables[0].Columns.Add("average_monthly");
            dtsInfo.Tables[0].Columns.Add("forecast");

            decimal decTotalValue = 0;
            decimal decTotalDiscount = 0;
            decimal decTotal = 0;

            decimal decAverageMonthly = 0;
            decimal decForecast = 0;
            
            // The year length is 366 when intYear is divisible by 4 and 365 otherwise, and it
            // becomes the forecast multiplier. For the current year, the divisor switches to
            // today's day of the year. The roles of the two variables are the reverse of their
            // names in the monthly overload.
            int intDaysTotalMonth = 365;
            if ((intYear % 4) == 0)
            {
                intDaysTotalMonth = 366;
            }
            int intDaysTotalMonthFirstColumn = intDaysTotalMonth;

            if (DateTime.Now.Year == intYear)
            {
                intDaysTotalMonth = DateTime.Now.DayOfYear;
            }

            foreach (DataRow dtrInfo in dtsInfo.Tables[0].Rows)
            {
                decTotalValue += Convert.ToDecimal(dtrInfo["total_value"]);
                decTotalDiscount += Convert.ToDecimal(dtrInfo["total_discount"]);
                decTotal += Convert.ToDecimal(dtrInfo["total"]);

                // average_monthly holds the total divided by a number of days. For example, a
                // total of 1000 on day 100 of a 365-day current year gives 10.00 and a forecast of
                // 10.00 * 365 = 3650.00. For a past year the divisor and multiplier are equal, so
                // the forecast equals the total up to rounding.
                dtrInfo["average_monthly"] =  (Convert.ToDecimal(dtrInfo["total"]) / intDaysTotalMonth).ToString("n");
                dtrInfo["forecast"] =  (Convert.ToDecimal(dtrInfo["average_monthly"]) * intDaysTotalMonthFirstColumn).ToString("n");

                decAverageMonthly += Convert.ToDecimal(dtrInfo["average_monthly"]);
                decForecast += Convert.ToDecimal(dtrInfo["forecast"]);

            }
			// The footer appears only for the all-companies request (-1). Its average and forecast
			// add up the rounded per-row text values.
			if (lngCompanyID == -1)
			{

				DataRow dtrNewRow = dtsInfo.Tables[0].NewRow();
				dtrNewRow["company_name"] = "Total";
				dtrNewRow["total_value"] = decTotalValue;
				dtrNewRow["total_discount"] = decTotalDiscount;
				dtrNewRow["total"] = decTotal;
                dtrNewRow["average_monthly"] = decAverageMonthly;
                dtrNewRow["forecast"] = decForecast;
                
				dtsInfo.Tables[0].Rows.Add(dtrNewRow);
			}
            return dtsInfo;
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectTotalValueVendorDirectly(long lngVendorID, int intMonth, int intYear)
        {
            List<object> objParameters = new List<object>();
            
            // The aggregate counterpart of SelectByVendorDirectly. For each vendor name it sums
            // value, discount, net and the Kickback_Directly commission over paid purchases in the
            // month that have no renewal product.
            string strSQL = @"select v.name as vendor_name, 
                                SUM(p.total_value) as total_value, SUM(discount) as total_discount, 
                                (SUM(p.total_value)-SUM(discount)) as total,
                                SUM( (p.total_value-discount)*(v.Kickback_Directly/100) )  as Kickback ";

            // These are inner joins, unlike the row report, so purchases without a customer or a
            // matching vendor are dropped. The OR join counts one purchase under two vendors when
            // its own vendor and its customer's vendor differ.
            strSQL += @" from purchase p 
                inner join customer cust on cust.id = p.customer_id
               inner join vendor v on ( v.id = p.vendor_id or v.id = cust.vendor_id )";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            strSQL += " where";
            /* Se passar -1 busca todos os produtos que sejam revendidos, independente de quem for o revendedor. */
            if (lngVendorID == -1)
            {
                strSQL += " (p.vendor_id <> 0 or cust.vendor_id<>0 ) and ";
            }
            else
            {
                strSQL += " ( p.vendor_id = " + lngVendorID + " or  cust.vendor_id = " + lngVendorID + " ) and ";
            }

            strSQL += " EXTRACT(MONTH from (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and p.status=?";

            objParameters.Add(intMonth);
            objParameters.Add(intYear);
            objParameters.Add((int)Constants.EnumPurchaseStatus.PAGO);

            strSQL += " AND p.id not in ( SELECT rpp.purchase_id FROM rel_purchase_product rpp where rpp.purchase_id=p.id and rpp.renew=? )  ";
            objParameters.Add(true);

            // Grouping is by vendor name only, so two vendors that share a name are summed into
            // one row.
            strSQL += " group by (v.name)";
            strSQL += " order by (v.name)";

            DataSet dtsInfo = SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());

            // The footer is built only for the all-vendors request (-1). A single vendor's report
            // returns its grouped row or rows without a Total.
            if (lngVendorID == -1)
            {
                decimal decTotalValue = 0;
                decimal decTotalDiscount = 0;
                decimal decTotal = 0;
                decimal decKickback = 0;
                
                foreach (DataRow dtrInfo in dtsInfo.Tables[0].Rows)
                {
                    decTotalValue += Convert.ToDecimal(dtrInfo["total_value"]);
                    decTotalDiscount += Convert.ToDecimal(dtrInfo["total_discount"]);
                    decTotal += Convert.ToDecimal(dtrInfo["total"]);
                    decKickback += Convert.ToDecimal(dtrInfo["Kickback"]);
                }

                DataRow dtrNewRow = dtsInfo.Tables[0].NewRow();
                dtrNewRow["vendor_name"] = "Total";
                dtrNewRow["total_value"] = decTotalValue;
                dtrNewRow["total_discount"] = decTotalDiscount;
                dtrNewRow["total"] = decTotal;
                dtrNewRow["kickback"] = decKickback;

                dtsInfo.Tables[0].Rows.Add(dtrNewRow);
            }
            
            
            return dtsInfo;
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectTotalValueVendorIndirect(long lngVendorID, int intMonth, int intYear)
        {
            List<object> objParameters = new List<object>();
            
            // The aggregate counterpart of SelectByVendorIndirect. The vendor is taken only from
            // the customer, the commission is at Kickback_indirect, and only purchases with a
            // renew = true product row are counted.
            string strSQL = @"select v.name as vendor_name, 
                                     SUM(p.total_value) as total_value, 
                                     SUM(discount) as total_discount, 
                                    (SUM(p.total_value)-SUM(discount)) as total,
                                     SUM( (p.total_value-discount)*(v.Kickback_indirect/100) ) as Kickback ";
            strSQL += " from purchase p inner join customer cust on cust.id = p.customer_id";
            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            strSQL += @"                  inner join vendor v on v.id = cust.vendor_id";

            strSQL += " where  ";
            /* Se passar -1 busca todos os produtos que sejam revendidos, independente de quem for o revendedor. */
            if (lngVendorID == -1)
            {
                strSQL += " cust.vendor_id <> 0 and ";
            }
            else
            {
                strSQL = strSQL + " cust.vendor_id = " + lngVendorID + " and ";
            }

            strSQL += " EXTRACT(MONTH from (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and p.status=?";

            objParameters.Add(intMonth);
            objParameters.Add(intYear);
            objParameters.Add((int)Constants.EnumPurchaseStatus.PAGO);

            // The renewal filter is bound last, after the PAGO status, matching the order of the
            // placeholders in the text.
            strSQL += " AND p.id  in ( SELECT rpp.purchase_id FROM rel_purchase_product rpp where rpp.purchase_id=p.id and rpp.renew=? )  ";
            objParameters.Add(true);

            strSQL += " group by (v.name)";
            strSQL += " order by (v.name)";

            DataSet dtsInfo = SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());

			if (lngVendorID == -1)
			{
				decimal decTotalValue = 0;
				decimal decTotalDiscount = 0;
				decimal decTotal = 0;
				decimal decKickback = 0;

				foreach (DataRow dtrInfo in dtsInfo.Tables[0].Rows)
				{
					decTotalValue += Convert.ToDecimal(dtrInfo["total_value"]);
					decTotalDiscount += Convert.ToDecimal(dtrInfo["total_discount"]);
					decTotal += Convert.ToDecimal(dtrInfo["total"]);
					decKickback += Convert.ToDecimal(dtrInfo["Kickback"]);
				}

				DataRow dtrNewRow = dtsInfo.Tables[0].NewRow();
				dtrNewRow["vendor_name"] = "Total";
				dtrNewRow["total_value"] = decTotalValue;
				dtrNewRow["total_discount"] = decTotalDiscount;
				dtrNewRow["total"] = decTotal;
				dtrNewRow["kickback"] = decKickback;

				dtsInfo.Tables[0].Rows.Add(dtrNewRow);
			}
            return dtsInfo;
        }

        /// <summary>
        /// Seleciona o soma dos registros disponíveis relatório.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectTotalValueVendor(long lngVendorID, int intMonth, int intYear)
        {
            List<object> objParameters = new List<object>();
            
            // Direct half: groups by vendor id, name and comments, and divides the summed
            // Kickback_Directly product by 100 after summing. The indirect half divides by 100
            // inside each term instead. vendor_id is selected so the union can be ordered and
            // merged by vendor.
            string strSQL = @"select v.name as vendor_name,v.id as vendor_id, v.comments, 
                                SUM(p.total_value) as total_value, SUM(discount) as total_discount, 
                                (SUM(p.total_value)-SUM(discount)) as total ,
                                SUM((p.total_value-discount)*(v.Kickback_Directly))/100 as Kickback ";

            strSQL += @" from purchase p 
                inner join customer cust on cust.id = p.customer_id
               inner join vendor v on ( v.id = p.vendor_id or v.id = cust.vendor_id )";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }
            
            strSQL += " where";
            /* Se passar -1 busca todos os produtos que sejam revendidos, independente de quem for o revendedor. */
            if (lngVendorID == -1)
            {
                strSQL += " ( p.vendor_id <> 0 or cust.vendor_id<>0) and ";
            }
            else
            {
                strSQL += " ( p.vendor_id = " + lngVendorID + " or cust.vendor_id= " + lngVendorID  + " ) and ";
            }


            strSQL += " EXTRACT(MONTH from (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and p.status=?";

            objParameters.Add(intMonth);
            objParameters.Add(intYear);
            objParameters.Add((int)Constants.EnumPurchaseStatus.PAGO);
            strSQL += " AND p.id not in ( SELECT rpp.purchase_id FROM rel_purchase_product rpp where rpp.purchase_id=p.id and rpp.renew=? )  ";
            objParameters.Add(true);

            strSQL += " group by v.id,v.name,v.comments";

            string strVendorIndirect = @"select v.name as vendor_name,v.id as vendor_id,v.comments, 
                                     SUM(p.total_value) as total_value, 
                                     SUM(discount) as total_discount, 
                                    (SUM(p.total_value)-SUM(discount)) as total,
                                    SUM( (p.total_value-discount)*(v.Kickback_indirect/100) ) as Kickback ";
            strVendorIndirect += " from purchase p inner join customer cust on cust.id = p.customer_id";
            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strVendorIndirect += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            // A left join here, so the customer's vendor may be missing, and the row's vendor
            // columns and kickback then come back NULL. The NULL guards in the loop below cover
            // that case.
            strVendorIndirect += @"                  left join vendor v on v.id = cust.vendor_id";

            strVendorIndirect += " where  ";
            /* Se passar -1 busca todos os produtos que sejam revendidos, independente de quem for o revendedor. */
            if (lngVendorID == -1)
            {
                strVendorIndirect += " cust.vendor_id <> 0 and ";
            }
            else
            {
                strVendorIndirect = strVendorIndirect + " cust.vendor_id = " + lngVendorID + " and ";
            }

            strVendorIndirect += " EXTRACT(MONTH from (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and p.status=?";

            objParameters.Add(intMonth);
            objParameters.Add(intYear);
            objParameters.Add((int)Constants.EnumPurchaseStatus.PAGO);

            strVendorIndirect += " AND p.id in ( SELECT rpp.purchase_id FROM rel_purchase_product rpp where rpp.purchase_id=p.id and rpp.renew=? )  ";
            objParameters.Add(true);

            strVendorIndirect += " group by  v.id,v.name,v.comments ";

            // Ordering the union by vendor_id places a vendor's direct row and renewal row next to
            // each other, which the merge loop depends on.
            DataSet dtsInfo = SoftwareErpDataObjectRow.DataSource("( " + strSQL + " ) union ( " + strVendorIndirect + " ) order by vendor_id ", objParameters.ToArray());
            decimal decTotalValue = 0;
            decimal decTotalDiscount = 0;
            decimal decTotal = 0;
            decimal decKickback = 0;

            // The -1 start value cannot match a row's id on the first pass, because NULL ids read
            // as 0. The first row is therefore never merged.
            long lngLastId = -1;
            DataRow dtrLast = null;

            ArrayList arrListRemove = new ArrayList();
            foreach (DataRow dtrInfo in dtsInfo.Tables[0].Rows)
            {
                // The grand totals are accumulated from each row before any merge, so merged
                // amounts are not counted twice.
                decTotalValue += Convert.ToDecimal(dtrInfo["total_value"] == DBNull.Value ? 0 : dtrInfo["total_value"]);
                decTotalDiscount += Convert.ToDecimal(dtrInfo["total_discount"] == DBNull.Value ? 0 : dtrInfo["total_discount"]);
                decTotal += Convert.ToDecimal(dtrInfo["total"] == DBNull.Value ? 0 : dtrInfo["total"]);
                decKickback += Convert.ToDecimal(dtrInfo["kickback"] == DBNull.Value ? 0 : dtrInfo["kickback"]);

                long lngRowVendorID = Convert.ToInt32(dtrInfo["vendor_id"] == DBNull.Value ? 0 : dtrInfo["vendor_id"]);
                // When this row has the same vendor_id as the previous row, the previous row's
                // values are added into this one and the previous row is queued for removal. For
                // example, vendor 7 with a direct row (total 100, kickback 10) and a renewal row
                // (total 50, kickback 2.5) ends as one row with total 150 and kickback 12.5.
                if (lngLastId == lngRowVendorID)
                {                    
                    dtrInfo["kickback"] = Convert.ToDouble(dtrInfo["kickback"]) + Convert.ToDouble(dtrLast["kickback"] == DBNull.Value ? 0 : dtrLast["kickback"]);
                    dtrInfo["total_value"] = Convert.ToDouble(dtrInfo["total_value"]) + Convert.ToDouble(dtrLast["total_value"] == DBNull.Value ? 0 : dtrLast["total_value"]);
                    dtrInfo["total_discount"] = Convert.ToDouble(dtrInfo["total_discount"]) + Convert.ToDouble(dtrLast["total_discount"] == DBNull.Value ? 0 : dtrLast["total_discount"]);
                    dtrInfo["total"] = Convert.ToDouble(dtrInfo["total"]) + Convert.ToDouble(dtrLast["total"] == DBNull.Value ? 0 : dtrLast["total"]);
                    arrListRemove.Add(dtrLast);
                }

                lngLastId = lngRowVendorID;
                dtrLast = dtrInfo;

            }

            // Rows are removed after the loop because changing a DataRowCollection while
            // enumerating it throws InvalidOperationException.
            foreach (DataRow dtrRow in arrListRemove)
            {
                dtsInfo.Tables[0].Rows.Remove(dtrRow);
            }

            // Unlike the separate direct and indirect totals, this footer is added for every
            // vendor id, not only for -1.
            DataRow dtrNewRow = dtsInfo.Tables[0].NewRow();
			dtrNewRow["vendor_name"] = "Total";
			dtrNewRow["total_value"] = decTotalValue;
			dtrNewRow["total_discount"] = decTotalDiscount;
			dtrNewRow["total"] = decTotal;
            dtrNewRow["kickback"] = decKickback;

            dtsInfo.Tables[0].Rows.Add(dtrNewRow);

            return dtsInfo;
        }


        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectTotalDays(long lngCompanyID, int intMonth, int intYear)
        {
            List<object> objParameters = new List<object>();
            
            // Produces one row per day of paymant_date with the sums of paid purchases, ordered by
            // day. Days without payments are absent rather than zero, and no footer is added.
            string strSQL = "select EXTRACT(DAY from (p.paymant_date)) as payment_day, SUM(p.total_value) as total_value, SUM(discount) as total_discount, (SUM(p.total_value)-SUM(discount)) as total";
            strSQL += " from purchase p ";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += "  inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }
            strSQL += @"  left join company c on c.id = p.company_id where";
			// -1 means all companies. Any other value is written into the text as a filter, so no
			// parameter is added before the month and year.
			if (lngCompanyID != -1)
			{
				strSQL = strSQL + " p.company_id = " + lngCompanyID + " and ";
			}
            strSQL += " EXTRACT(MONTH from (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and p.status=?";
            objParameters.Add(intMonth);
            objParameters.Add(intYear);
            objParameters.Add((int)Constants.EnumPurchaseStatus.PAGO);

            strSQL += " group by EXTRACT(DAY from (p.paymant_date))";
            strSQL += " order by EXTRACT(DAY from (p.paymant_date))";

            return SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());

        }

        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectTotalMonths(long lngCompanyID, int intYear)
        {
            List<object> objParameters = new List<object>();
            
            // Produces one row per month of paymant_date within the year for paid purchases.
            // Months without payments are absent, and no footer is added.
            string strSQL = "select EXTRACT(MONTH from (p.paymant_date)) as paymant_month, SUM(p.total_value) as total_value, SUM(discount) as total_discount, (SUM(p.total_value)-SUM(discount)) as total";
            strSQL += " from purchase p ";
            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            strSQL += @" left join company c on c.id = p.company_id where";
			if (lngCompanyID != -1)
			{
				strSQL = strSQL + " p.company_id = " + lngCompanyID + " and ";
			}

            strSQL += " EXTRACT(YEAR from (p.paymant_date)) = ? and p.status=?";
            objParameters.Add(intYear);
            objParameters.Add((int)Constants.EnumPurchaseStatus.PAGO);

            strSQL += " group by EXTRACT(MONTH from (p.paymant_date))";
            strSQL += " order by EXTRACT(MONTH from (p.paymant_date))";

            return SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectTotalPaymentType(long lngCompanyID, int intMonth, int intYear)
        {
            List<object> objParameters = new List<object>();
            
            // Computes the net paid value per payment type. Grouping by both description and id
            // keeps two types that share a description apart, while purchases with no payment type
            // fall into one row with a NULL description.
            string strSQL = "select pt.description, (SUM(p.total_value)-SUM(discount)) as total";
            strSQL += " from purchase p";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }
            strSQL += " left join company c on c.id = p.company_id";
            strSQL += "  left join paymant_type pt on pt.id = p.paymant_type_id";

            strSQL += " where";
			if (lngCompanyID != -1)
			{
				strSQL = strSQL + " p.company_id = " + lngCompanyID + " and ";
			}

            strSQL += " EXTRACT(MONTH from (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ? and p.status=?";
            objParameters.Add(intMonth);
            objParameters.Add(intYear);
            objParameters.Add((int)Constants.EnumPurchaseStatus.PAGO);

            strSQL += " group by pt.description, pt.id";
            strSQL += " order by pt.description";

            DataSet dtsInfo = SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());
            decimal decTotal = 0;

            foreach (DataRow dtrInfo in dtsInfo.Tables[0].Rows)
            {
                decTotal += Convert.ToDecimal(dtrInfo["total"]);
            }
            // The footer total is written as a string with two decimals. The per-row totals stay
            // as the database returned them.
            DataRow dtrNewRow = dtsInfo.Tables[0].NewRow();
            dtrNewRow["description"] = "Total";
            dtrNewRow["total"] = decTotal.ToString("n2");
            
            dtsInfo.Tables[0].Rows.Add(dtrNewRow);
            return dtsInfo;
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectTotalPaymentType(long lngCompanyID, int intYear)
        {
            List<object> objParameters = new List<object>();
            
            // The yearly version of the per-payment-type report, with the same grouping, filters
            // and two-decimal footer, but restricted only by the year of paymant_date.
            string strSQL = "select pt.description, (SUM(p.total_value)-SUM(discount)) as total";
            strSQL += " from purchase p ";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            strSQL += @"  left join company c on c.id = p.company_id";
            strSQL += @"  left join paymant_type pt on pt.id = p.paymant_type_id";

            strSQL += " where";
			if (lngCompanyID != -1)
			{
				strSQL = strSQL + " p.company_id = " + lngCompanyID + " and ";
			}

            strSQL += " EXTRACT(YEAR from (p.paymant_date)) = ? and p.status=?";
            objParameters.Add(intYear);
            objParameters.Add((int)Constants.EnumPurchaseStatus.PAGO);

            strSQL += " group by pt.description, pt.id";
            strSQL += " order by pt.description";

            DataSet dtsInfo = SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());
            decimal decTotal = 0;

            foreach (DataRow dtrInfo in dtsInfo.Tables[0].Rows)
            {
                decTotal += Convert.ToDecimal(dtrInfo["total"]);
            }
            DataRow dtrNewRow = dtsInfo.Tables[0].NewRow();
            dtrNewRow["description"] = "Total";
            dtrNewRow["total"] = decTotal.ToString("n2");
            
            dtsInfo.Tables[0].Rows.Add(dtrNewRow);
            return dtsInfo;
        }
        /// <summary>
        /// Salva as alterações feitas no objeto.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Update)]
        public static Purchase Update(Purchase objPurchase)
		{
            // A static wrapper so that ObjectDataSource-style callers can pass a Purchase and
            // receive the same instance back after the base Update call.
            objPurchase.Update();
			return objPurchase;
		}

        /// <summary>
        /// Insere um novo registro na base de dados.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Insert)]
        public static Purchase Insert(Purchase objPurchase)
		{
            // Returns the same instance after the base Insert, so any values the base class writes
            // back onto the object during the insert are visible to the caller.
            objPurchase.Insert();
			return objPurchase;
		}

        /// <summary>
        /// Apaga um registro da base de dados.
        /// </summary>
		[DataObjectMethodAttribute(DataObjectMethodType.Delete)]
		public static void Delete(Purchase objPurchase)
		{
            // Delegates to the instance Delete and returns nothing, so callers keep their own
            // reference to the deleted object.
            objPurchase.Delete();
		}

        /// <summary>
        /// Select a purchase by OldPurchase.
        /// </summary>
        public static Purchase SelectByOldPurchaseID(long lngOldProductID)
        {
            string strSQL = @"select * from purchase where old_purchase_id=?";

            // A new Purchase is always returned, never null. The non-list SelectInternal overload
            // loads into this instance, as the id constructor does.
            Purchase objInfo = new Purchase();

            objInfo.SelectInternal(strSQL, lngOldProductID);

            return objInfo;
        }

        /// <summary>
        /// Changes a customer purchase to another customer purchase.
        /// </summary>
        public static void ChangeCustomerID(long lngOldCustomerID, long lngNewCustomerID)
        {
            // Moves every purchase of the old customer to the new one in a single UPDATE. The new
            // id is bound first because its ? comes first. No profile join is applied, so
            // purchases of every company are moved.
            DataObjectRow.ExecuteNonQuery("Update Purchase set customer_id =? where customer_id=?", lngNewCustomerID, lngOldCustomerID);
        }

        /// <summary>
        /// Busca por registros sem cliente na base de dados, com base em um comando sql.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectByFindWithoutCustomer(string strFindExpression, int intStatus, bool blnHideCanceled)
        {
            List<object> objParameters = new List<object>();

            // Only purchase columns are searched, because this query has no customer join.
            // start_email is the only text field available to identify the buyer.
            string[] strarrFields = new string[] { "p.id", "p.start_email", "p.purchase_date" };

            string strSQL = @" select p.*,p.Start_Email as email,pt.deadline
                               from purchase p ";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            // A customer_id that is 0, negative or NULL counts as no customer. The SuperLike
            // condition is ANDed after that test.
            strSQL += @" left join paymant_type pt on (pt.id=p.paymant_type_id)
                               where (p.customer_id<=0 or p.customer_id is null ) and " + SQLFormat.SuperLike(strarrFields, strFindExpression);

            if (intStatus >= 0)
            {
                strSQL += string.Format("   AND p.status={0}", intStatus);
            }
            if (blnHideCanceled)
            {
                strSQL += string.Format("   AND p.status<>{0}", (int)Constants.EnumPurchaseStatus.CANCELADO);
            }

            strSQL += " order by p.id desc ";

            return SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());
        }

        /// <summary>
        /// Cancela as compas do mesmo grupo.
        /// </summary>
        public static void CancelPurchasesSameGroupKey(long lngPurchaseID, TimeSpan tsRange)
        {
            // Loads the reference purchase. Its GroupKey, CustomerID and ID drive the UPDATE
            // below.
            Purchase objFind = new Purchase(lngPurchaseID);

            // An empty or NULL group key stops here, so nothing is canceled.
            if (objFind.GroupKey == string.Empty)
            {
                return;
            }
            // The window is centred on the current time, not on the purchase's own date. With a
            // two-hour tsRange it runs from two hours ago to two hours ahead, and both bounds are
            // exclusive in the SQL.
            DateTime dtStart = DateTime.Now.Add(tsRange.Negate());
            DateTime dtEnd = DateTime.Now.Add(tsRange);

            StringBuilder sbSQL = new StringBuilder();
            // Sets the matching purchases to CANCELADO. The status is written into the text, so
            // the only placeholders are the five in the WHERE clause, bound in order as start,
            // end, customer, PAGO and the reference id. Paid purchases and the reference purchase
            // itself are never changed.
            sbSQL.Append(" UPDATE Purchase set status=").Append((int)Constants.EnumPurchaseStatus.CANCELADO);
            sbSQL.Append(" WHERE ( purchase_date > ? AND purchase_date < ? AND customer_id = ? AND status <> ? AND id <> ? ) ");

            bool blnFoundOne = false;

            // Splitting ";3;5;" gives "", "3", "5" and "". The empty tokens are skipped below.
            string[] strarrFields = objFind.GroupKey.Split(';');

            StringBuilder sbSQLg = new StringBuilder();
            foreach (string strField in strarrFields)
            {
                // A token equal to "19" discards any clause built so far and substitutes 1=2,
                // which no row satisfies. The UPDATE then changes nothing.
                if (strField == "19")
                {
                    sbSQLg.Clear();
                    sbSQLg.Append(" 1=2 ");
                    break;
                }
                if (strField != string.Empty)
                {
                    // Conditions after the first are joined with OR, so a purchase that shares any
                    // one token with the reference purchase matches.
                    if (blnFoundOne)
                    {
                        sbSQLg.Append(" OR ");
                    }
                    blnFoundOne = true;
                    sbSQLg.Append(" ( ");
                    // Each token is wrapped in semicolons before being passed to SQLFormat.Like,
                    // so it is compared together with its separators.
                    sbSQLg.Append(SQLFormat.Like("group_key", ";" + strField + ";", true, true));
                    sbSQLg.Append(" ) ");
                }
            }
            // If every token was empty, the group condition is left out entirely. The UPDATE then
            // cancels every other non-paid purchase of the same customer inside the window.
            if (sbSQLg.Length > 0)
            {
                sbSQL.Append("  AND ( ");
                sbSQL.Append(sbSQLg);
                sbSQL.Append(" ) ");
            }

            DataObjectRow.ExecuteNonQuery(sbSQL.ToString(), dtStart, dtEnd, objFind.CustomerID, (int)Constants.EnumPurchaseStatus.PAGO, objFind.ID);
        }

        /// <summary>
        /// Seleciona as registros incompletos.
        /// </summary>
        internal static List<Purchase> SelectIncompletePurchases(Constants.EnumPurchaseStatus udtStatus, bool blnOnlyNotNotifiedPurchases)
        {
            List<object> objPurchases = new List<object>();

            string strSQL = @" SELECT p.* 
                               FROM purchase p ";
            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objPurchases.Add(SoftwareErpDataObject.ProfileID);
            }
            // Selects purchases of the given status that were created more than five minutes ago
            // and still have no payment type (NULL or not above 0). For example, a purchase made 3
            // minutes ago is skipped and the same purchase is returned at 6 minutes.
            strSQL +=  @"
                               WHERE p.status=? and p.purchase_date < ? and 
                                ( (p.paymant_type_id is null) or  ( paymant_type_id <= 0 ) ) ";
            objPurchases.Add((int)udtStatus);
            // The five-minute cutoff is computed from DateTime.Now at call time and bound after
            // the status, in placeholder order.
            objPurchases.Add(DateTime.Now.AddMinutes(-5));

            if (blnOnlyNotNotifiedPurchases)
            {
                // NULL counts as not notified, in line with how NotifiedIncompletePurchase reads
                // NULL as false.
                strSQL += " and ( p.notified_incomplete_purchase=? or p.notified_incomplete_purchase is null ) ";
                objPurchases.Add(false);
            }
            return new Purchase().SelectInternal(new List<Purchase>(), strSQL, objPurchases.ToArray()) as List<Purchase>;
        }

        /// <summary>
        /// Seleciona os registros sem cliente.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static List<Purchase> SelectPurchasesWithoutCustomer(Constants.EnumPurchaseStatus udtStatus, bool blnOnlyNotNotifiedPurchases)
        {
            List<object> objParameters = new List<object>();
            
            string strSQL = @" select p.*
                               from purchase p  ";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            // Selects purchases of the given status that are older than five minutes and have no
            // customer. A customer_id of 0, negative or NULL counts as none.
            strSQL += @"     where p.status=? and p.purchase_date < ? and (p.customer_id<=0 or p.customer_id is null )  ";

            objParameters.Add((int)udtStatus);
            objParameters.Add(DateTime.Now.AddMinutes(-5));
            
            if (blnOnlyNotNotifiedPurchases)
            {
                strSQL += " and ( p.notified_incomplete_purchase=? or p.notified_incomplete_purchase is null ) ";
                objParameters.Add(false);
            }
            return new Purchase().SelectInternal(new List<Purchase>(), strSQL, objParameters.ToArray()) as List<Purchase>;
        }

        /// <summary>
        /// Seleciona os registros ainda não registrados de um tipo de pagamento no período indicado.
        /// </summary>
        public static List<Purchase> SelectPurchasesWaitingPayment(string strPaymentType, DateTime dtStart, DateTime dtEnd)
        {
            List<object> objParameters = new List<object>();
            
            string strSQL =
                @" SELECT p.* 
                               FROM purchase p ";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }
            
            // An inner join, so purchases without a payment type never appear. The 1=1 condition
            // gives the following conditions a uniform "and" prefix.
            strSQL +=@"  inner join paymant_type pt on (pt.id=p.paymant_type_id )
                               WHERE 1=1  and  p.status<>?  ";

            objParameters.Add((int)Constants.EnumPurchaseStatus.PAGO);

            // Matches payment types through an SQLFormat.Like condition on string_config, built
            // from "type=" followed by strPaymentType. The value goes into the text rather than
            // the parameter list.
            strSQL = strSQL + @" and ( " + SQLFormat.Like("pt.string_config",  "type="+strPaymentType, true, true) + " )";
            // Both ends of the purchase_date range are inclusive, and they are bound after PAGO.
            strSQL += " and p.purchase_date >= ? and p.purchase_date <= ?";

            objParameters.Add(dtStart);
            objParameters.Add(dtEnd);

            return new Purchase().SelectInternal(new List<Purchase>(), strSQL, objParameters.ToArray()) as List<Purchase>;
        }


        public static List<Purchase> SelectBacklogs()
        {
            List<object> objParameters = new List<object>();
            
            string strSQL = @" select p.*
                               from purchase p ";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            // A left join, so a purchase without a payment type has a NULL deadline. Such a
            // purchase is returned through the "deadline is null" branch regardless of its
            // maturity.
            strSQL += @" left join paymant_type pt on (pt.id=p.paymant_type_id)
                               where ";
            // Both status values are written into the text with string.Format, leaving
            // DateTime.Now as the only placeholder after the profile. A NULL maturity makes the
            // sum NULL, so that branch is false for it.
            strSQL += string.Format("    ( p.status={0} OR p.status={1}  ) AND( ( (p.maturity+ pt.deadline*'1 minutes'::interval)<? ) or ( pt.deadline is null ) ) ", (int)Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, (int)Constants.EnumPurchaseStatus.EM_NEGOCIACAO);
            objParameters.Add(DateTime.Now);

            return new Purchase().SelectInternal(new List<Purchase>(), strSQL, objParameters.ToArray()) as List<Purchase>;
        }

        internal static List<Purchase> SelectPurchasesWaitingPayment(long lngPaymentTypeID, DateTime dtLimit, int intMonthsCount)
		{
            List<object> objParameters = new List<object>();

            string strSQL = @" SELECT p.* 
                               FROM purchase p ";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            // Selects AGUARDANDO_PAGAMENTO purchases of one payment type that have not been
            // notified (false or NULL) and whose purchase_date lies after the lower bound and at
            // or before dtLimit.
            strSQL += @"
                               WHERE p.status=? 
                            and  ( p.notified_waiting_paymant=? or  notified_waiting_paymant is null ) 
                            and  (p.paymant_type_id = ? and p.purchase_date<= ? ) and p.purchase_date>?";

            objParameters.Add((int)Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO);
            objParameters.Add(false);

            objParameters.Add(lngPaymentTypeID);
            objParameters.Add(dtLimit);
            // For example, with intMonthsCount 3 the window starts exactly three months before
            // dtLimit (exclusive) and ends at dtLimit (inclusive). A negative count would move the
            // lower bound past dtLimit and select nothing.
            objParameters.Add(dtLimit.AddMonths(intMonthsCount *-1 ));


            return new Purchase().SelectInternal(new List<Purchase>(), strSQL, objParameters.ToArray()) as List<Purchase>;
        }

		/// <summary>
		/// Changes all the purchases from a certain status to another.
		/// </summary>
		public static void ChangePurchasesStatus(DateTime dtLimitDate, Constants.EnumPurchaseStatus udtPrevStatus, Constants.EnumPurchaseStatus udtNextStatus)
		{
			// A bulk status change across all companies, with no profile join. maturity must be
			// strictly before dtLimitDate, so a NULL maturity never qualifies.
			string strSQL = @"UPDATE purchase SET status = ? 
                                WHERE  maturity <? and status=?  ";
            Purchase objNewInstance = new Purchase();

			// The arguments follow the placeholder order: the new status for SET, then the date
			// limit and the previous status in the WHERE clause.
			objNewInstance.InternalExecuteNonQuery(strSQL, (int)udtNextStatus, dtLimitDate, (int)udtPrevStatus);
        }


        /// <summary>
        /// Seleciona as compras dos últimos dois meses com pagamento tipo 2 ainda não capturadas.
        /// </summary>
        internal static List<Purchase> SelectTodayPurchasesCaptured(Constants.EnumPurchaseStatus udtStatus, bool blnOnlyNotNotifiedPurchases)
        {
            List<object> objPurchases = new List<object>();

            string strSQL = @"select p.*
                              from purchase p ";
            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objPurchases.Add(SoftwareErpDataObject.ProfileID);
            }

            // The window is two months back from now, paymant_type_id 2 is fixed in the text, and
            // purchases whose id already appears in purchase_visanet are skipped.
            strSQL +=
               @"  where  p.status = ? and p.paymant_type_id=2 and p.purchase_Date > ?  and p.id not in (select x.purchase_id from purchase_visanet x)";

            objPurchases.Add((int)udtStatus);
            objPurchases.Add(DateTime.Now.AddMonths(-2));
            
            if (blnOnlyNotNotifiedPurchases)
            {
                strSQL += " and ( p.notified_incomplete_purchase=? or p.notified_incomplete_purchase is null ) ";
                objPurchases.Add(false);
            }

            return new Purchase().SelectInternal(new List<Purchase>(), strSQL, objPurchases.ToArray()) as List<Purchase>;
        }


        /// <summary>
        /// Seleciona os registros pagos que ainda não têm venda de ingresso.
        /// </summary>
        public static List<Purchase> SelectPurchasesWithoutTicketSale(DateTime startDate, long lngCompanyID)
        {
            List<object> objParameters = new List<object>();
                                    
            string strSQL = @" select p.*
                               from purchase p  ";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            // There are five placeholders after the optional profile: PAGO, the purchase type,
            // true for the release flag, the start date and the two ticket_sale statuses. They are
            // added below in exactly that order.
            strSQL += @"    where p.status=?  and p.purchase_type = ? and p.release_ticket_sale<>?  and p.paymant_date >= ? and p.id  not in  (select ts.purchase_id from ticket_sale ts where ts.status = ? or ts.status=?)  ";
                                    
            objParameters.Add((int)Constants.EnumPurchaseStatus.PAGO);
            // Only EnumPurchaseTypes.Normal purchases are included.
            objParameters.Add((int)Constants.EnumPurchaseTypes.Normal); //somente compras do show 
                                    

            objParameters.Add(true);
            objParameters.Add(startDate);
                                    
            objParameters.Add((int)TicketSale.TicketSaleStatuses.AGUARDANDO_CRIACAO);
            objParameters.Add((int)TicketSale.TicketSaleStatuses.AUTORIZADA);

            if (lngCompanyID > 0)
            {
                // The company filter is appended last as text with no ?, so it does not shift the
                // parameter order. It applies only for ids above 0.
                strSQL += " and company_id= " + lngCompanyID;

            }
            return new Purchase().SelectInternal(new List<Purchase>(), strSQL, objParameters.ToArray()) as List<Purchase>;
        }
        

        /// <summary>
        /// Seleciona um relatório com todas as compras por trackers.
        /// </summary>
        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectToTrackerReport(long lngCompany, int intYear, int intMonth, int intStatus)
        {
            List<object> objParameters = new List<object>();
            
            string strSQL = @"SELECT p.id,p.tracker , p.total_value - p.discount as total
                                FROM purchase p ";

            if (SoftwareErpDataObject.ProfileID > 0)
            {
                strSQL += " inner join rel_profile_company  rpc on (rpc.company_id=p.company_id and rpc.profile_id=? ) ";
                objParameters.Add(SoftwareErpDataObject.ProfileID);
            }

            // The year and month of purchase_date are compared against placeholders placed on the
            // left of each '=', and they are bound year first, then month.
            strSQL += @"
                                WHERE ?=" + SQLFormat.DatePart(SQLFormat.EnumDatePartType.Year, "p.purchase_date") + "   AND     ?=" + SQLFormat.DatePart(SQLFormat.EnumDatePartType.Month, "p.purchase_date");
            
            objParameters.Add(intYear);
            objParameters.Add(intMonth);
            
            if (lngCompany > 0)
            {
                strSQL += "   AND     ?=p.company_id";
                objParameters.Add(lngCompany);
            }

            // A status of 0 or below applies no exact status filter.
            if (intStatus > 0)
            {
                strSQL += "   AND     ?=p.status";
                objParameters.Add(intStatus);
            }

            // Canceled purchases are excluded unless intStatus is CANCELADO. For example, passing
            // CANCELADO returns only canceled rows, any other positive status returns that status,
            // and 0 returns every status except CANCELADO.
            if ( intStatus !=(int)Constants.EnumPurchaseStatus.CANCELADO)
            {
                strSQL += "   AND     ?<>p.status";
                objParameters.Add((int)Constants.EnumPurchaseStatus.CANCELADO);
            }

            strSQL += " ORDER BY ID DESC";

            DataSet ds = SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());
            // The six URL columns are added untyped, so they hold strings. Any that are not filled
            // stay DBNull.
            ds.Tables[0].Columns.Add("UrlReferencia");
            ds.Tables[0].Columns.Add("UrlReferenciaSite");
            ds.Tables[0].Columns.Add("UrlReferenciaWords");
            ds.Tables[0].Columns.Add("UrlEntrada");
            ds.Tables[0].Columns.Add("UrlEntradaSite");
            ds.Tables[0].Columns.Add("UrlEntradaWords");

            // Captures the text after "urlEntrada = " up to the next ';'. A match needs exactly
            // one space on each side of '=' and a closing ';'. rgPattern2 does the same for
            // urlReferencia.
            System.Text.RegularExpressions.Regex rgPattern = new System.Text.RegularExpressions.Regex("urlEntrada \\= (?<value>[^\\;]+);");
            System.Text.RegularExpressions.Regex rgPattern2 = new System.Text.RegularExpressions.Regex("urlReferencia \\= (?<value>[^\\;]+);");

            System.Text.RegularExpressions.Regex rgPattern3 = new System.Text.RegularExpressions.Regex("http\\:\\/\\/(?<site>[^\\/]+)\\/(?<word>[\\w\\W]+)");
            foreach (DataRow drwResult in ds.Tables[0].Rows)
            {
                string strResult = string.Empty;
                /* Para poder nao dar erro */
                if (drwResult["tracker"] != DBNull.Value)
                {
                    // A NULL tracker leaves strResult empty, so none of the patterns match and the
                    // row's URL columns stay DBNull.
                    strResult = drwResult["tracker"].ToString();
                }

                /* Entrada */
                System.Text.RegularExpressions.Match m = rgPattern.Match(strResult);
                // Only the first urlEntrada segment in the tracker text is used. Its value is
                // stored before the host split, so Site and Words are filled only when both
                // matches succeed.
                if (m.Success)
                {
                    drwResult["UrlEntrada"] = m.Groups["value"].ToString();

                    m = rgPattern3.Match(drwResult["UrlEntrada"].ToString());
                    if (m.Success)
                    {
                        drwResult["UrlEntradaSite"] = m.Groups["site"].ToString();
                        drwResult["UrlEntradaWords"] = m.Groups["word"].ToString();
                    }
                }
                /* Referencia */
                m = rgPattern2.Match(strResult);
                // The same two-step extraction for urlReferencia. The Match variable is reused, so
                // this block checks the fresh result of rgPattern2.
                if (m.Success)
                {
                    drwResult["UrlReferencia"] = m.Groups["value"].ToString();

                    m = rgPattern3.Match(drwResult["UrlReferencia"].ToString());
                    if (m.Success)
                    {
                        drwResult["UrlReferenciaSite"] = m.Groups["site"].ToString();
                        drwResult["UrlReferenciaWords"] = m.Groups["word"].ToString();
                    }
                }
            }
            

            return ds;
        }
		#endregion

    }
}
