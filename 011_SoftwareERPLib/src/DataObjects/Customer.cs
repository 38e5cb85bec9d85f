/*
 * Maps one row of the customer table onto typed properties, each reading or writing a column
 * through the base indexer, and adds static select, insert, update and delete helpers marked for
 * data-source binding. Constructing with an ID loads that row at once, while the parameterless
 * constructor gives an empty object bound to the CUSTOMER table. Queries that return lists build a
 * throwaway Customer and call SelectInternal with a new list, then cast the result back with as.
 * The active-customer search joins licenses and keeps only customers whose license for a product
 * was used in the last fifteen days.
 */
using System;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Data;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.Util;

namespace SoftwareERP.Lib.DataObjects
{
	[DataObject()]
	public class Customer : DataObject
	{

		/// <summary>
		/// Construtor Geral da classe 
		/// </summary>
		public Customer()
			: base("CUSTOMER", null)
		{
		}

		/// <summary>
		/// Construtor Geral da classe 
		/// </summary>
		public Customer(long lngCustomerID) : this()
		{    
			// The ID fills the single ? placeholder, so the id goes to the query as a parameter
			// rather than being pasted into the SQL text.
			SelectInternal("SELECT * FROM customer WHERE id=?", lngCustomerID); 
		}

		#region Propriedades

		public long ID
		{
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

		public int DocumentType
		{
			get
			{
				// Both a missing value (null) and a database NULL give 0, so an unsaved object
				// reads as type 0 instead of failing in Convert.
				if (this["document_type"] == null)
				{
					return 0;
				}
				if (this["document_type"] == DBNull.Value)
				{
					return 0;
				}
				return Convert.ToInt32(this["document_type"]);
			}
			set { this["document_type"] = value; }
		}

		public int CustomerType
		{
			get { return DataConvert.ToInt32(this["customer_type"], 0); }
			set { this["customer_type"] = value; }
		}

		public int Status
		{
			get
			{
				// Only DBNull is checked here, unlike DocumentType, so a null value goes straight
				// to Convert.ToInt32.
				if (this["status"] == DBNull.Value)
				{
					return 0;
				}
				return Convert.ToInt32(this["status"]);
			}
			set { this["status"] = value; }
		}

		public string Name
		{
			get { return Convert.ToString(this["name"]); }
			// Names are stored in upper case, so reading back "Ana" gives "ANA"; a null value
			// throws here because ToUpper is called on it.
			set { this["name"] = value.ToUpper(); }
		}

		public string SignupState
		{
			get { return Convert.ToString(this["signup_state"]); }
			set { this["signup_state"] = value; }
		}

		public string Neighborhood
		{
			get { return Convert.ToString(this["neighborhood"]); }
			set { this["neighborhood"] = value; }
		}

		public int AddressNumber
		{
			get
			{
				if (this["address_number"] == DBNull.Value)
				{
					return 0;
				}
				return Convert.ToInt32(this["address_number"]);
			}
			set { this["address_number"] = value; }
		}

		public string ContactName
		{
			get { return Convert.ToString(this["contact_name"]); }
			// Upper-cased like Name, with the same effect for a null value.
			set { this["contact_name"] = value.ToUpper(); }
		}

		public string Country
		{
			get { return Convert.ToString(this["country"]); }
			set { this["country"] = value; }
		}

		public string Document
		{
			get { return Convert.ToString(this["document"]); }
			set { this["document"] = value; }
		}

		public string Address
		{
			get { return Convert.ToString(this["address"]); }
			set { this["address"] = value.ToUpper(); }
		}

		public string AdditionalAddress
		{
			get { return Convert.ToString(this["additional_address"]); }
			set { this["additional_address"] = value; }
		}

		public string City
		{
			get { return Convert.ToString(this["city"]); }
			set { this["city"] = value.ToUpper(); }
		}

		public string State
		{
			get { return Convert.ToString(this["state"]); }
			set { this["state"] = value; }
		}

		public string ZipCode
		{
			get { return Convert.ToString(this["zip_code"]); }
			set { this["zip_code"] = value; }
		}

		public string Telephone
		{
			get { return Convert.ToString(this["telephone"]); }
			set { this["telephone"] = value; }
		}

		public string Password
		{
			get { return Convert.ToString(this["password"]); }
			set { this["password"] = value; }
		}

		public string Email
		{
			get { return Convert.ToString(this["email"]); }
			set { this["email"] = value; }
		}

		public string FinancialEmail
		{
			// Uses DataConvert with "" as the fallback argument, unlike the other string
			// properties, which use Convert.ToString.
			get { return DataConvert.ToString(this["financial_email"], ""); }
			set { this["financial_email"] = value; }
		}

		public long VendorID
		{
			// 0L is passed as the fallback when vendor_id has no usable value.
			get { return DataConvert.ToInt64(this["vendor_id"], 0L); }
			set { this["vendor_id"] = value; }
		}

		#endregion

		#region Metodos Sobrescritos

		public override DataObject CreateNew()
		{
			// Returns an empty instance of the same type so base-class code can make new rows
			// without knowing this class.
			return new Customer();
		}

		protected override string[] ReadOnlyFields
		{
			get
			{
				// ID is listed as read-only and as the primary key, so the base class uses it to
				// find the row.
				return new string[] { "ID" };
			}
		}

		protected override string[] PrimaryKeyFields
		{
			get
			{
				return new string[] { "ID" };
			}
		}

		#endregion

		#region Operacoes de acordo com o DataSource

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static DataSet SelectAll()
		{
			return SoftwareErpDataObjectRow.DataSource("select * from customer");
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<Customer> SelectAllCustomers()
		{

			string strSql = "select * from customer ";
			return new Customer().SelectInternal(new List<Customer>(), strSql,
				new object[] { }) as List<Customer>;
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<Customer> SelectByID(long lngID)
		{
			string strSql = "select * from customer where id=?";
			return new Customer().SelectInternal(new List<Customer>(), strSql, new object[] { lngID }) as List<Customer>;
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<Customer> SelectByObject(object objCustomer)
		{  
		   
			string strSql = "select * from customer where id=?";

			// The incoming object must convert to a long id; Convert.ToInt64 throws if it cannot.
			return new Customer().SelectInternal(new List<Customer>(), strSql, new object[] { Convert.ToInt64(objCustomer) }) as List<Customer>;
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static DataSet SelectByFind(string strFindExpression)
		{

			string[] arrFields = { "c.id", "c.name", "c.document", "c.city",
                                    "c.telephone","c.email","c.state"};

			// SuperLike builds the WHERE filter from the seven fields and the search expression,
			// with OR and AND passed as the two joining rules; only five columns are returned,
			// ordered by name.
			string sql = "select c.name,c.id,c.city,c.state,c.email from customer c where " +
							SQLFormat.SuperLike(arrFields, strFindExpression, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND)
								+ " order by name ";

			return SoftwareErpDataObjectRow.DataSource(sql);
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static DataSet SelectByFind(string strFindExpression, Int64 VendorID)
		{

			string[] arrFields = { "c.id", "c.name", "c.document", "c.city",
                                    "c.telephone","c.email","c.state"};

			// Same search as the overload above, plus a vendor filter whose value goes in as the
			// one ? parameter.
			string sql = "select c.name,c.id,c.city,c.state,c.email from customer c where " +
							SQLFormat.SuperLike(arrFields, strFindExpression, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND)
								+ " AND c.vendor_id = ?" + " order by name ";

			return SoftwareErpDataObjectRow.DataSource(sql,VendorID);
		}

		[DataObjectMethod(DataObjectMethodType.Update)]
		public static Customer Update(Customer objCustomer)
		{
			// If Update returns something other than a Customer, the as cast gives null.
			return objCustomer.Update() as Customer;
		}

		[DataObjectMethod(DataObjectMethodType.Insert)]
		public static Customer Insert(Customer objCustomer)
		{
			// The same instance is returned after Insert, so the caller sees whatever Insert set
			// on it.
			objCustomer.Insert();
			return objCustomer;
		}

		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static void Delete(Customer objCustomer)
		{
			objCustomer.Delete();
		}

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static Customer SelectByEmail(string strEmail)
        {            
            string sql = "SELECT * FROM customer WHERE "
                        + SQLFormat.Like("email", strEmail, false, false);

            Customer objCustomer = new Customer();
            objCustomer.SelectInternal(sql);

            return objCustomer;
        }
        
        public static List<Customer> SelectAtiveCustomers(long lngProductId,string stateName,String strCityName)
        {
            // The cutoff is midnight today minus fifteen days: run at any hour on the 20th, it is
            // 00:00 on the 5th.
            DateTime beginDate = DateTime.Now.Date.AddDays(-15);
            string sql;
             
            sql = "SELECT c.id,c.name,c.state,c.city ";
            sql += " FROM license l inner join customer c on ( c.id=l.customer_id ) ";
            // Placeholder order must match the parameter array below: the date first, then the
            // product id.
            sql += " WHERE  l.last_access_date > ?  AND l.product_id = ? ";
            // An empty state or city adds no filter; the values go into the SQL text through
            // SQLFormat.Like, so the parameter array always holds just two values.
            if (stateName != String.Empty)
            {
                sql += " AND " + SQLFormat.Like("c.state", stateName, false, false);
            }
            if (strCityName != String.Empty)
            {
                sql +=" AND " + SQLFormat.Like("c.city", strCityName, false, false);
            }
            // Grouping on every selected column turns a customer with several matching licenses
            // into one row.
            sql += " group by c.state,c.city,c.id,c.name ";
            sql += " order by c.state,c.city,c.id,c.name ";
                      
            return  new Customer().SelectInternal(new List<Customer>(), sql,
            new object[] { beginDate,lngProductId }) as List<Customer> ;
 
        }
        public static List<Customer> SelectAtiveCustomers(int lngProductId)
        {
            // The int id is widened to long, and empty strings turn off both the state and the
            // city filters.
            return SelectAtiveCustomers(Convert.ToInt64(lngProductId),string.Empty,string.Empty);
        }

        public static List<Customer> SelectAtiveCustomers(int lngProductId,string stateName)
        {
            // Filters on state only; the empty city skips the city clause.
            return SelectAtiveCustomers(Convert.ToInt64(lngProductId), stateName, string.Empty);
        }
		#endregion

	}

}
