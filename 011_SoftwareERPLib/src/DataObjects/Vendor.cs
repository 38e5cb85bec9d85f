/*
 * Maps rows of the vendor table to typed properties on the DataObject base, with the same static
 * select, insert, update and delete surface as the employee record. Text properties read empty for
 * NULL columns. The two kickback rates read as 0 instead of throwing. List selects fill a new list
 * through SelectInternal on a throwaway instance, and DataSet selects run SQL through
 * SoftwareErpDataObjectRow.DataSource. CheckLogin returns one vendor row matched on email.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace SoftwareERP.Lib.DataObjects
{
	[DataObject]
	public class Vendor : DataObject
	{
		#region Constructor

		public Vendor() : base("VENDOR", null) { }

		public Vendor(long lngVendorID) : this()
		{
			// Loads the vendor whose id matches, passing the id as the ? parameter.
			SelectInternal("SELECT * FROM vendor WHERE id=?", lngVendorID);
		}

		public Int64 ID
		{
			// Convert.ToInt64 throws on DBNull, so ID and DocumentType need a loaded or assigned
			// value.
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

		public Int64 DocumentType
		{
			get { return Convert.ToInt64(this["document_type"]); }
			set { this["document_type"] = value; }
		}

		public string Name
		{
			// Convert.ToString maps DBNull to an empty string, so every text property returns ""
			// for a NULL column.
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

		public string Comments
		{
			get { return Convert.ToString(this["Comments"]); }
			set { this["Comments"] = value; }
		}

		public decimal KickbackDirectly
		{
			// A NULL rate reads as 0 instead of throwing, unlike ID. For example, a vendor with no
			// rate set reports 0.
			get { return (this["Kickback_Directly"] == DBNull.Value ? 0 : Convert.ToDecimal(this["Kickback_Directly"])); }
			// The decimal is stored as given, so writing back a 0 read from NULL saves 0 rather
			// than NULL.
			set { this["Kickback_Directly"] = value; }
		}

		public decimal KickbackIndirect
		{
			get { return (this["Kickback_Indirect"] == DBNull.Value ? 0 : Convert.ToDecimal(this["Kickback_Indirect"])); }
			set { this["Kickback_Indirect"] = value; }
		}


		public override DataObject CreateNew()
		{
			// This returns a blank Vendor, the same as the parameterless constructor.
			return new Vendor();
		}

		protected override string[] ReadOnlyFields
		{
			get { return new string[] { "ID" }; }
		}

		protected override string[] PrimaryKeyFields
		{
			// ID is the sole key field and the sole read-only field given to the base.
			get { return new string[] { "ID" }; }
		}
		#endregion

		#region Métodos Estáticos
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static DataSet SelectAll()
		{
			return SoftwareErpDataObjectRow.DataSource("select * from vendor");
		}
		
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<Vendor> SelectByID(long lngID)
		{
			string strFind = "select * from vendor where id=?";
			
			// The as cast yields null if SelectInternal returns anything other than a
			// List<Vendor>.
			return new Vendor().SelectInternal(new List<Vendor>(), strFind, lngID) as List<Vendor>;
		}
		
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<Vendor> SelectByObject(object objVendor)
		{
			string strFind = "select * from vendor where id=?";
			// A null argument converts to 0 and matches only a vendor whose id is 0.
			return new Vendor().SelectInternal(new List<Vendor>(), strFind, Convert.ToInt64(objVendor)) as List<Vendor>;
		}
		
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static DataSet SelectByFind(string strFindExpression)
		{
			string[] strFields = new string[] {"v.name","v.city","v.telephone","v.email","v.state"};
			// SQLFormat.SuperLike builds the WHERE clause over the five listed columns. The result
			// holds name, id, city and state ordered by name.
			return SoftwareErpDataObjectRow.DataSource("select v.name,v.id,v.city,v.state from vendor v where " + 
                SQLFormat.SuperLike(strFields, strFindExpression) + " order by name ");
		}

		[DataObjectMethod(DataObjectMethodType.Update)]
		public static void Update(Vendor objVendor)
		{
			// This hands off to the instance Update, so the base decides which columns are
			// written.
			objVendor.Update();
		}

		[DataObjectMethod(DataObjectMethodType.Insert)]
		public static void Insert(Vendor objVendor)
		{
			objVendor.Insert();
		}
		
		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static void Delete(Vendor objVendor)
		{
			objVendor.Delete();
		}

		#endregion

		#region Override
		
		public static DataObjectRow CheckLogin(string strEmail, string strPassword)
		{
			StringBuilder sb = new StringBuilder();
            // The email condition comes from SQLFormat.Like, and strEmail is passed again as the
            // SelectSingle argument.
            sb.Append("SELECT * FROM vendor WHERE " + SQLFormat.Like("email", strEmail, false, false));
			
            DataObjectRow ds = null;
            try
            {
                ds = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.SelectSingle(sb.ToString(), strEmail);
            }
            catch (Exception ex)
            {
                // Errors from SelectSingle reach the caller as the same exception object.
                throw ex;
            }

			return ds;
		}

		#endregion

	}
}
