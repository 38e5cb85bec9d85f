/*
 * Maps one row of the product table onto typed properties, reading and writing columns by name
 * through the base DataObject indexer. Getters handle NULL in different ways: some convert the raw
 * value directly, some return 0, false or an empty string for DBNull, and some rely on ToString.
 * Static methods either return DataSets from SoftwareErpDataObjectRow.DataSource or fill typed
 * lists through the inherited SelectInternal. Update, Insert and Delete simply call the instance's
 * own persistence methods.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace SoftwareERP.Lib.DataObjects
{
	[System.ComponentModel.DataObject]
	public class Product : Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject
	{
		/// <summary>
		/// Passes the table name PRODUCT to the base class. The static list queries also create a
		/// blank instance this way just so they can call SelectInternal on it.
		/// </summary>
		public Product() : base("PRODUCT", null) {}
		public Product(long lngProductID) : base("PRODUCT", null)
		{
			// The id is passed as the value for the ? placeholder rather than written into the SQL
			// text.
			SelectInternal("select * from product where id=?", lngProductID);
		}
		      
	/*  Propriedades  */


	public long ID 
	{

		get
		{
			// Convert.ToInt64 throws InvalidCastException on DBNull, so reading ID needs a row
			// that already carries an id value.
			return Convert.ToInt64(this["ID"]);
		}
		set
		{ 
			this["ID"]=value;
		}
	}
	public int LicensePeriod 
	{

		get
		{
			// A NULL license_period reads as 0, so callers cannot tell NULL apart from a stored
			// zero.
			if (this["license_period"] == DBNull.Value)
				return 0;
			else
				return Convert.ToInt32(this["license_period"]);
		}
		set
		{ 
			this["license_period"]=value;
		}
	}
	public int RevaluationPeriod 
	{

		get
		{
            if (this["revaluation_period"] == DBNull.Value)
                return 0;
            else
                return Convert.ToInt32(this["revaluation_period"]);
		}
		set
		{ 
			this["revaluation_period"]=value;
		}
	}
  
	public string ProductNamespace 
	{
		get
		{
			// The as cast yields null for DBNull or for any non-string value. The ToString getters
			// below instead turn DBNull into an empty string.
			return this["product_namespace"] as string;
		}
		set
		{ 
			this["product_namespace"]=value;
		}
	}
	public string Name 
	{
		get
		{
			return this["name"].ToString();
		}
		set
		{ 
			this["name"]=value;
		}
	}
	public string TaxName 
	{
		get
		{
			return this["tax_name"].ToString();
		}
		set
		{ 
			this["tax_name"]=value;
		}
	}
	public string LicenseParamsRequired 
	{
		get
		{
			return this["license_params_required"].ToString();
		}
		set
		{ 
			this["license_params_required"]=value;
		}
	}
	public int MaxInstalledCopies 
	{
		get
		{
			// This getter has no DBNull guard, so a NULL max_installed_copies makes
			// Convert.ToInt32 throw instead of returning 0.
			return Convert.ToInt32(this["max_installed_copies"]);
		}
		set
		{ 
			this["max_installed_copies"]=value;
		}
	}
	public string SmallDescription 
	{
		get
		{
			return this["small_description"].ToString();
		}
		set
		{ 
			this["small_description"]=value;
		}
	}
	public string Description 
	{
		get
		{
			return this["description"].ToString();
		}
		set
		{ 
			this["description"]=value;
		}
	}
	public decimal Price 
	{
		get
		{
			return Convert.ToDecimal(this["price"]);
		}
		set
		{ 
			this["price"]=value;
		}
	}
	public decimal RenewPrice 
	{
		get
		{
			// Returns decimal.Zero for both a null reference and DBNull. Price above converts
			// without either check.
			if(this["renew_price"] == null || this["renew_price"] == DBNull.Value)
				return decimal.Zero;
			else
				return Convert.ToDecimal(this["renew_price"]);
		}
		set
		{ 
			this["renew_price"]=value;
		}
	}
	public string Site 
	{
		get
		{
			return this["site"].ToString();
		}
		set
		{ 
			this["site"]=value;
		}
	}
	public long CategoryId 
	{
		get
		{
			return Convert.ToInt64(this["category_id"]);
		}
		set
		{ 
			this["category_id"]=value;
		}
	}
	public long AvaliationPeriod 
	{
		get
		{
			if (this["avaliation_period"] == DBNull.Value)
				return 0;
			else
				return Convert.ToInt64(this["avaliation_period"]);
		}
		set
		{ 
			this["avaliation_period"]=value;
		}
	}
	public long CompanyId 
	{
		get
		{
			return Convert.ToInt64(this["company_id"]);
		}
		set
		{ 
			this["company_id"]=value;
		}
	}
	public int ProductType 
	{
		get
		{
			if (this["product_type"] == DBNull.Value || this["product_type"] == null)
				return 0;
			else
				return Convert.ToInt32(this["product_type"]);
		}
		set
		{ 
			this["product_type"]=value;
		}
	}
	public long OldProductId 
	{
		get
		{
			if (this["old_product_id"] == DBNull.Value)
				return 0;
			else
				return Convert.ToInt64(this["old_product_id"]);
		}
		set
		{ 
			this["old_product_id"]=value;
		}
	}
	public bool Active 
	{
		get
		{
			// A NULL active reads as false, so such products look inactive to callers of this
			// property.
			if (this["active"] == DBNull.Value)
				return false;
			else
				return Convert.ToBoolean(this["active"]);
		}
		set
		{ 
			this["active"]=value;
		}
	}

	public string OldSoftwareKey
	{
		get
		{
			if (this["old_software_key"] == DBNull.Value)
				return string.Empty;
			else
				return System.Convert.ToString(this["old_software_key"]);
		}
		set
		{ 
			this["old_software_key"]=value;
		}
	}

	public string ReleaseLicenseEmailContent
	{
		get
		{
			return this["release_license_email_content"].ToString();
		}
		set
		{ 
			this["release_license_email_content"]=value;
		}
	}

	public string ReleaseLicenseEmailSubject
	{
		get
		{
			return this["release_license_email_subject"].ToString();
		}
		set
		{ 
			this["release_license_email_subject"]=value;
		}
	}

	public string Contract 
	{
		get
		{
			return this["contract"].ToString();
		}
		set
		{ 
			this["contract"]=value;
		}
	}

	/// <summary>
	/// Returns a blank Product with no row loaded, of the same concrete type, for base-class code
	/// that needs a fresh instance.
	/// </summary>
	public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
	{
		return new Product();
	}

	/// <summary>
	/// A new array is built on every read, so a caller that changes the returned array does not
	/// affect later reads.
	/// </summary>
	protected override string[] ReadOnlyFields
	{
		get
		{
			return new string[] {"ID"};
		}
	}

	protected override string[] PrimaryKeyFields
	{
		get
		{
			return new string[] {"ID"};
		}
	}

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
	public static DataSet SelectAll()
	{
		return SoftwareErpDataObjectRow.DataSource("select * from product");
	}

	 

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
	public static List<Product> SelectByID(long lngID)
	{
		string sqlSelect = "select * from product where id=?";
		Product objTest = new Product();
		// The as cast yields null, rather than throwing, if SelectInternal returns something other
		// than a List<Product>.
		return objTest.SelectInternal(new List<Product>(), sqlSelect, lngID) as List<Product>;
	}

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
	public static List<Product> SelectByObject(object objProduct)
	{
		string sqlSelect = "select * from product where id=?";
		Product objTest = new Product();
		// Convert.ToInt64 turns null into 0, which queries id=0, and throws FormatException on a
		// non-numeric string.
		return objTest.SelectInternal(new List<Product>(), sqlSelect, Convert.ToInt64(objProduct)) as List<Product>;
	}

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
	public static List<Product> SelectByCategoryID(long lngCategoryID)
	{
		string sqlSelect = "select * from product where category_id=?";
		Product objTest = new Product();
		return objTest.SelectInternal(new List<Product>(), sqlSelect, lngCategoryID) as List<Product>;
	}

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
	public static DataSet SelectByFind(string strFindExpression)
	{
		// Passes name and small_description with OR and AND to SQLFormat.SuperLike, and inserts
		// the condition it returns into the SQL text; results are sorted by name.
		string[] findFields = { "p.name", "p.small_description" };

		return SoftwareErpDataObjectRow.DataSource("select * from product p " +
					"where " + SQLFormat.SuperLike(findFields, strFindExpression, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND) + " " +
					"order by name ");
	}

    public static Product SelectByNamespace(string productNamespace)
    {
        string sqlSelect = "select * from product where product_namespace=?";
        Product tmp = new Product();
        // If several products share a namespace, the first row returned by the database wins. No
        // match returns null.
        List<Product> lst = tmp.SelectInternal(new List<Product>(), sqlSelect, productNamespace) as List<Product>;
        if (lst.Count > 0)
            return lst[0];
        else
            return null;
    }


    [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
    public static DataSet SelectCustomerToBuyProducts(long lngCategoryID, long lngCustomerID)
    {
        // A customer id of 0 is replaced by -1 before binding, so the OldLicenses subquery counts
        // licenses for customer_id -1 instead.
        if (lngCustomerID == 0) lngCustomerID = -1;
        // The three ? placeholders are filled in order: customer id for the license subquery,
        // category id for p.category_id, then true for p.active. Reordering either the arguments
        // or the SQL changes which value lands where.
        return SoftwareErpDataObjectRow.DataSource(@"  SELECT  p.id ,p.price,p.renew_price as RenewPrice, 
                                        p.description,p.name,
                                        p.small_description as SmallDescription,
                                        (SELECT count(l.id) FROM license l WHERE l.customer_id=? and l.product_id=p.id ) AS OldLicenses
                                FROM    product p
                                WHERE   p.category_id=? AND p.active=?", lngCustomerID, lngCategoryID, true);
    }
			
	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update)]
	public static void Update(Product objProduct)
	{
		// These static wrappers expose the instance's Update, Insert and Delete under
		// DataObjectMethod attributes.
		objProduct.Update();
	}

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Insert)]
	public static void Insert(Product objProduct)
	{
		objProduct.Insert();
	}

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete)]
	public static void Delete(Product objProduct)
	{
		objProduct.Delete();
	}

	public static Product SelectByOldID(long lngOldProductID)
	{ 
		Product objProduct = new Product();
		// The result is not checked, so a Product is returned whether or not a row matched, and
		// callers never get null for a miss.
		objProduct.SelectInternal("select * from product where old_product_id=?", lngOldProductID);

		return objProduct;
		
	}
	}
}
