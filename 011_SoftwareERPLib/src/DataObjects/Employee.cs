/*
 * Maps rows of the employee table to typed properties on the DataObject base and exposes static
 * select, insert, update and delete methods marked for data-bound controls. Each property reads or
 * writes one column through the base indexer and converts on read. List selects run SelectInternal
 * on a throwaway instance and fill a new list, while DataSet selects pass SQL to
 * SoftwareErpDataObjectRow.DataSource. CheckLogin fetches a single row matched on email.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace SoftwareERP.Lib.DataObjects
{
	[DataObject]
	public class Employee : DataObject
	{
		#region Constructor

		/// <summary>
		/// Creates a blank record. CreateNew and the static list selects use this same form.
		/// </summary>
		public Employee() : base("Employee", null) {}

		public Employee(long lngEmployeeID) : this()
		{
			// The id is passed as the argument for the ? placeholder instead of being written into
			// the SQL.
			SelectInternal("SELECT * FROM employee WHERE id=?", lngEmployeeID);
		}

		public long ID
		{
			// If the column holds DBNull, Convert.ToInt64 throws, so integer properties need a
			// loaded or assigned value.
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

        public Int64 ProfileID
        {
            get { return Convert.ToInt64(this["profile_id"]); }
            set { this["profile_id"] = value; }
        }

		public Int64 DocumentType
		{
			get { return Convert.ToInt64(this["document_type"]); }
			set { this["document_type"] = value; }
		}

		public string Name
		{
			// Convert.ToString turns DBNull and null into an empty string, so the text properties
			// never return null.
			get { return Convert.ToString(this["name"]); }
			set { this["name"] = value; }
		}

		public string ContactName
		{
			get { return Convert.ToString(this["contact_name"]); }
			set { this["contact_name"] = value; }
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
			set { this["address"] = value; }
		}

		public string AdditionalAddress
		{
			get { return Convert.ToString(this["additional_address"]); }
			set { this["additional_address"] = value; }
		}

		public string City
		{
			get { return Convert.ToString(this["city"]); }
			set { this["city"] = value; }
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

        public string Theme
        {
            get { return Convert.ToString(this["theme"]); }
            set { this["theme"] = value; }
        }

		public override DataObject CreateNew()
		{
			// This returns a blank Employee, the same as the parameterless constructor.
			return new Employee();
		}

		protected override string[] ReadOnlyFields
		{
			// ID is the only read-only field and also the only key field given to the base.
			get { return new string[] { "ID" }; }
		}

		protected override string[] PrimaryKeyFields
		{
			get { return new string[] { "ID" }; }
		}
		#endregion

		#region Métodos Estáticos
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static DataSet SelectAll()
		{
			// Same as SelectAll(false), with no placeholder row.
			return SelectAll(false);
		}
		
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static DataSet SelectAll(bool blnWithAll)
		{
			DataSet ds = SoftwareErpDataObjectRow.DataSource("select * from Employee");
			if (blnWithAll)
			{
				DataRow dr = ds.Tables[0].NewRow();
				dr["id"] = -1;
				dr["name"] = "Todos";
				ds.Tables[0].Rows.InsertAt(dr, 0);
			}
			return ds;
		}

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static DataSet SelectEmployeeCallService(Int64 lngEmployeeID)
		{
            DataSet ds = SoftwareErpDataObjectRow.DataSource("select e.name as employee_name, e.id as employee_id from Employee e where e.id=?", lngEmployeeID);
            DataRow dr = ds.Tables[0].NewRow();
            dr["employee_id"] = -1;
            dr["employee_name"] = "Todos";
            ds.Tables[0].Rows.InsertAt(dr, 0);
            return ds;
		}

		
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<Employee> SelectByID(long lngID)
		{
			string strFind = "select * from Employee where id=?";
			
			// SelectInternal fills the list it is given. The as cast yields null if the returned
			// object is not a List<Employee>.
			return new Employee().SelectInternal(new List<Employee>(), strFind, lngID) as List<Employee>;
		}
		
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<Employee> SelectByObject(object objEmployee)
		{
			string strFind = "select * from Employee where id=?";
			// Convert.ToInt64 accepts a boxed number or a numeric string. A null becomes 0 and
			// matches only a row whose id is 0.
			return new Employee().SelectInternal(new List<Employee>(), strFind, Convert.ToInt64(objEmployee)) as List<Employee>;
		}
		
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static DataSet SelectByFind(string strFindExpression)
		{
			// The expression is matched across these five columns by SQLFormat.SuperLike, whose
			// output forms the whole WHERE clause. Rows carry only name, id, city and state,
			// sorted by name.
			string[] strFields = new string[] {"e.name","e.city","e.telephone","e.email","e.state"};
			return SoftwareErpDataObjectRow.DataSource("select e.name,e.id,e.city,e.state from employee e where " + 
                SQLFormat.SuperLike(strFields, strFindExpression) + " order by name ");
		}

		[DataObjectMethod(DataObjectMethodType.Update)]
		public static void Update(Employee objEmployee)
		{
			// These static wrappers let a data source call the instance Update, Insert and Delete
			// on an object it has built.
			objEmployee.Update();
		}

		[DataObjectMethod(DataObjectMethodType.Insert)]
		public static void Insert(Employee objEmployee)
		{
			objEmployee.Insert();
		}
		
		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static void Delete(Employee objEmployee)
		{
			objEmployee.Delete();
		}

		#endregion

		#region Override
		
		public static DataObjectRow CheckLogin(string strEmail, string strPassword)
		{
			StringBuilder sb = new StringBuilder();
            // SQLFormat.Like builds the condition on the email column, and strEmail is also handed
            // to SelectSingle as a query argument.
            sb.Append("select * from employee where " + SQLFormat.Like ("email", strEmail, false, false));
			
            DataObjectRow ds = null;
            try
            {
                ds = DataObjectRow.SelectSingle(sb.ToString(), strEmail);
            }
            catch (Exception ex)
            {
                // Errors from SelectSingle propagate to the caller unchanged in type.
                throw ex;
            }

			return ds;
		}
		#endregion

	}
}
