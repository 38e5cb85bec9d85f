/*
 * Maps rows of rel_purchase_product, each linking a purchase to a product with a price, a length
 * and a renew flag, and provides report queries over them. Plain lookups fill typed lists through
 * SelectInternal or return joined DataSets. The report methods build SQL that joins purchase,
 * rel_purchase_product and product, filtered by payment month or year, status 2 and optionally one
 * company. Two of them then rework the DataSet in C#: SelectProductTotalValue appends a Total row,
 * and SelectTotalValueAverage folds each product's new and renew rows into one row with split
 * columns.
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
	public class RelPurchaseProduct : Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject
	{
		/// <summary>
		/// This is the only constructor; the static queries create an instance just to call
		/// SelectInternal on it.
		/// </summary>
		public RelPurchaseProduct():base("REL_PURCHASE_PRODUCT",null){}
		      
	/*  Propriedades  */


	public long ID 
	{

		get
		{
			return Convert.ToInt64(this["ID"]);
		}
		set
		{ 
			this["ID"]=value;
		}
	}
	public long ProductID 
	{
		get
		{
			return Convert.ToInt64(this["product_id"]);
		}
		set
		{ 
			this["product_id"]=value;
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
	public string Description 
	{
		get
		{
			// Returns string.Empty for both null and DBNull. The numeric getters here use Convert,
			// which throws on DBNull.
			if (this["description"] == null || this["description"] == DBNull.Value)
				return string.Empty;
			
			return this["description"].ToString();
		}
		set
		{ 
			this["description"]=value;
		}
	}
	public long PurchaseID 
	{
		get
		{
			return Convert.ToInt64(this["purchase_id"]);
		}
		set
		{ 
			this["purchase_id"]=value;
		}
	}
	public long Length 
	{
		get
		{
			return Convert.ToInt64(this["length"]);
		}
		set
		{ 
			this["length"]=value;
		}
    }
	public bool Renew 
	{
		get
		{
            // Convert.ToBoolean throws on DBNull. The report methods below replace a NULL renew
            // with false before reading it.
            return Convert.ToBoolean(this["renew"]);
		}
		set
		{ 
			this["renew"]=value;
		}
	}
  


	public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
	{
		return new RelPurchaseProduct();
	}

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
		return SoftwareErpDataObjectRow.DataSource("select * from Rel_Purchase_Product");
	}

	 

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
	public static List<RelPurchaseProduct> SelectByID(long lngID)
	{
		string sqlSelect = "select * from Rel_Purchase_Product where id=?";
		RelPurchaseProduct objTest = new RelPurchaseProduct();
		return objTest.SelectInternal(new List<RelPurchaseProduct>(), sqlSelect, lngID) as List<RelPurchaseProduct>;
	}

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
	public static List<RelPurchaseProduct> SelectByObject(object objRelPurchaseProduct)
	{
		string sqlSelect = "select * from Rel_Purchase_Product where id=?";
		RelPurchaseProduct objTest = new RelPurchaseProduct();
		// Convert.ToInt64 maps null to 0, which queries id=0, and throws FormatException on
		// non-numeric text.
		return objTest.SelectInternal(new List<RelPurchaseProduct>(), sqlSelect, Convert.ToInt64(objRelPurchaseProduct)) as List<RelPurchaseProduct>;
	}

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
	public static DataSet SelectByFind(string strFindExpression)
	{
		string[] findFields = { "prod.name" };

		// Both joins are inner joins, so links whose product or purchase row is missing are left
		// out. The purchase join adds no columns but still acts as a filter. The product name
		// comes back as product_name, ahead of every rel_purchase_product column.
		return SoftwareErpDataObjectRow.DataSource("select prod.name as product_name, rpp.* " +
					"from rel_purchase_product rpp " +
					"  inner join product prod on(prod.id = rpp.product_id)  " +
					"  inner join purchase purc on(purc.id = rpp.purchase_id)  " +
					"where " + SQLFormat.SuperLike(findFields, strFindExpression, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND) + " " +
					"order by prod.name ");
	}

    [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
    public static DataSet SelectByPurchaseID(long lngPurchaseID)
    {
        // Returns one purchase's lines with the product name and tax name aliased as product_name
        // and product_tax_name. lngPurchaseID fills the single ? placeholder.
        return SoftwareErpDataObjectRow.DataSource("select prod.name as product_name,prod.tax_name as product_tax_name, rpp.* " +
                    "from rel_purchase_product rpp " +
                    "  inner join product prod on(prod.id = rpp.product_id)  " +
                    "  inner join purchase purc on(purc.id = rpp.purchase_id)  " +
                    "where purc.id = ?"  +
                    " order by prod.name ", lngPurchaseID);
    }


    [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update)]
	public static void Update(RelPurchaseProduct objRelPurchaseProduct)
	{
		objRelPurchaseProduct.Update();
	}

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Insert)]
	public static void Insert(RelPurchaseProduct objRelPurchaseProduct)
	{
		objRelPurchaseProduct.Insert();
	}

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete)]
	public static void Delete(RelPurchaseProduct objRelPurchaseProduct)
	{
		objRelPurchaseProduct.Delete();
	}
		
	internal static List<RelPurchaseProduct> SelectByPurchase(long lngPurchaseID)
	{
		// Returns typed objects carrying only rel_purchase_product columns. Being internal, it is
		// reachable only inside this assembly.
		string sqlSelect = "select rpp.* from rel_purchase_product rpp " + 
							" where rpp.purchase_id=?";
		RelPurchaseProduct objTest = new RelPurchaseProduct();
		return objTest.SelectInternal(new List<RelPurchaseProduct>(), sqlSelect, lngPurchaseID) as List<RelPurchaseProduct>;
	}

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
	public static DataSet SelectTotalLength(long lngCompanyID, int intMonth, int intYear)
	{
		// Sums length per product for one payment month and year. Grouping by prod.id as well
		// keeps two products that share a name in separate rows.
		string sql = "select prod.name as prod_name, SUM(rpp.length) as total_length";
		sql += " from purchase p inner join rel_purchase_product rpp on p.id = rpp.purchase_id";
		sql += "                 inner join product prod on prod.id = rpp.product_id"; 
		sql += " where";

        // An id of -1 skips the company filter, giving all companies. Any other id is written into
        // the SQL text as a number, and the trailing " and " joins it to the date conditions that
        // always follow.
        if (lngCompanyID != -1)
            sql += " p.company_id = " + lngCompanyID.ToString() + " and ";
        
        sql += " EXTRACT(MONTH FROM (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ?";
        sql += " AND p.status=?";
		sql += " group by prod.name, prod.id";
		sql += " order by prod.name";

		// The arguments fill the placeholders in order: month, year, then the status value 2.
		return SoftwareErpDataObjectRow.DataSource(sql, intMonth, intYear, 2);
	}

    /// <summary>
    /// Yearly form of the method above: the month condition is dropped, and the placeholders take
    /// the year and then 2.
    /// </summary>
    public static DataSet SelectTotalLength(long lngCompanyID, int intYear)
    {
        string sql = "select prod.name as prod_name, SUM(rpp.length) as total_length";
        sql += " from purchase p inner join rel_purchase_product rpp on p.id = rpp.purchase_id";
        sql += "                 inner join product prod on prod.id = rpp.product_id";
        sql += " where";

        if (lngCompanyID != -1)
            sql += " p.company_id = " + lngCompanyID.ToString() + " and ";

        sql += " EXTRACT(YEAR from (p.paymant_date)) = ?";
        sql += " AND p.status=?";
        sql += " group by prod.name, prod.id";
        sql += " order by prod.name";

        return SoftwareErpDataObjectRow.DataSource(sql, intYear, 2);
    }


	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
	public static DataSet SelectProductTotalValue(long lngCompanyID, int intMonth, int intYear)
	{
        // dayMaximum is the divisor for the daily averages. It is the month's full length, or
        // today's day number when the month and year are the current ones. Example: a past
        // February 2024 gives 29, while the current month on its 10th day gives 10.
        int dayMaximum = DateTime.DaysInMonth(intYear, intMonth);
        if (DateTime.Now.Month == intMonth)
            if (DateTime.Now.Year == intYear)
                dayMaximum = DateTime.Now.Day;

		// dayMaximum is written into the SQL text rather than bound as a parameter.
		// average_daily_value multiplies the daily length by the product's list price, while
		// total_value uses each line's own price.
		string sql = "select prod.name as prod_name, SUM(rpp.price * rpp.length) as total_value, sum(rpp.length)/"+dayMaximum.ToString()+" as average_daily, sum(rpp.length)/"+dayMaximum.ToString()+" *prod.price as average_daily_value";
		sql += " from purchase p inner join rel_purchase_product rpp on p.id = rpp.purchase_id";
		sql += "                 inner join product prod on prod.id = rpp.product_id"; 
		sql += " where";

        if (lngCompanyID != -1)
		    sql += " p.company_id = " + lngCompanyID.ToString() + " and ";

        sql += " EXTRACT(MONTH FROM (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ?";
        sql += " AND p.status=?";
		// Grouping by price and name rather than id means that products with the same name and
		// price fall into a single row.
		sql += " group by prod.price, prod.name";
		sql += " order by prod.name";

		DataSet dsRetorno = SoftwareErpDataObjectRow.DataSource(sql, intMonth, intYear, 2);

		decimal totalValue   = 0;
		decimal totalAverage=0;
        decimal totalAverageValue = 0;
        // The totals are summed in C# from the returned rows. Convert.ToDecimal throws on a DBNull
        // cell, so each summed column needs a value. With no rows, the Total row is still added,
        // holding zeros.
        foreach (DataRow dr in dsRetorno.Tables[0].Rows)
        {
            totalValue += Convert.ToDecimal(dr["total_value"]);
            totalAverage += Convert.ToDecimal(dr["average_daily"]);
            totalAverageValue += Convert.ToDecimal(dr["average_daily_value"]);
        }
        // NewRow takes the table's schema, so the Total row fills only the four columns set below
        // and leaves the rest DBNull. It is appended after the name-sorted product rows.
        DataRow newRow = dsRetorno.Tables[0].NewRow();

        newRow["prod_name"] = "Total";
        newRow["total_value"] = totalValue;
        newRow["average_daily"] = totalAverage;
        newRow["average_daily_value"] = totalAverageValue;

        dsRetorno.Tables[0].Rows.Add(newRow);

		return dsRetorno;
	
	}

    [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
    public static DataSet SelectProductTotalValue(long lngCompanyID, int intYear)
    {
        // A year divisible by 4 counts as 366 days, any other as 365. In the current year, today's
        // day-of-year number is used instead, e.g. 45 on 14 February.
        int dayMaximum = (intYear % 4 == 0 ? 366 : 365);
        if (DateTime.Now.Year == intYear)
            dayMaximum = DateTime.Now.DayOfYear;

        string sql = "select prod.name as prod_name, SUM(rpp.price * rpp.length) as total_value, sum(rpp.length)/" + dayMaximum.ToString() + " as average_daily, sum(rpp.length)/" + dayMaximum.ToString() + " *prod.price as average_daily_value";
        sql += " from purchase p inner join rel_purchase_product rpp on p.id = rpp.purchase_id";
        sql += "                 inner join product prod on prod.id = rpp.product_id";
        sql += " where";

        if (lngCompanyID != -1)
            sql += " p.company_id = " + lngCompanyID.ToString() + " and ";

        sql += " EXTRACT(YEAR from (p.paymant_date)) = ?";
        sql += " AND p.status=?";
        sql += " group by prod.price, prod.name";
        sql += " order by prod.name";

        DataSet dsRetorno = SoftwareErpDataObjectRow.DataSource(sql, intYear, 2);

        decimal totalValue=0;
        decimal totalAverage = 0;
        decimal totalAverageValue = 0;
        foreach (DataRow dr in dsRetorno.Tables[0].Rows)
        {
            totalValue += Convert.ToDecimal(dr["total_value"]);
            totalAverage += Convert.ToDecimal(dr["average_daily"]);
            totalAverageValue += Convert.ToDecimal(dr["average_daily_value"]);
        }
        DataRow newRow = dsRetorno.Tables[0].NewRow();

        newRow["prod_name"] = "Total";
        newRow["total_value"] = totalValue;
        newRow["average_daily"] = totalAverage;
        newRow["average_daily_value"] = totalAverageValue;

        dsRetorno.Tables[0].Rows.Add(newRow);

        return dsRetorno;
    }

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
	public static DataSet SelectTotalValue(long lngCompanyID, int intYear)
	{
		// Returns one row per product name, price and payment month. month_date holds the month
		// number, and rows are ordered by name and then month.
		string sql = "select prod.name as prod_name, SUM(rpp.price * rpp.length) as total_value, EXTRACT(MONTH from (p.paymant_date)) as month_date";
		sql += " from purchase p inner join rel_purchase_product rpp on p.id = rpp.purchase_id";
		sql += "                 inner join product prod on prod.id = rpp.product_id"; 
		sql += " where";

        if (lngCompanyID != -1)
            sql += " p.company_id = " + lngCompanyID.ToString() + " and ";

        sql += " EXTRACT(YEAR from (p.paymant_date)) = ?";
        sql += " AND p.status=?";
		sql += " group by prod.price, prod.name, EXTRACT(MONTH from (p.paymant_date))";
		sql += " order by prod.name, EXTRACT(MONTH from (p.paymant_date))";

		return SoftwareErpDataObjectRow.DataSource(sql, intYear, 2);
	}

	[System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
	public static DataSet SelectTotalValueAverage(long lngCompanyID, int intMonth, int intYear)
	{
        // Same day count as SelectProductTotalValue: the month's length, or today's day number
        // within the current month.
        int dayMaximum = DateTime.DaysInMonth(intYear, intMonth);
        if (DateTime.Now.Month == intMonth)
            if (DateTime.Now.Year == intYear)
                dayMaximum = DateTime.Now.Day;

        // total_value subtracts p.discount from each line before summing. prod_id and renew come
        // back for the merge loop below.
        string sql = "select prod.id as prod_id, rpp.renew, prod.name as prod_name, SUM(rpp.price * rpp.length - p.discount) as total_value, sum(rpp.length)/" + dayMaximum.ToString() + " as average_daily, sum(rpp.length)/" + dayMaximum.ToString() + " *prod.price as average_daily_value";
        sql += " from purchase p inner join rel_purchase_product rpp on p.id = rpp.purchase_id";
        sql += "                 inner join product prod on prod.id = rpp.product_id";
        sql += " where";

        if (lngCompanyID != -1)
            sql += " p.company_id = " + lngCompanyID.ToString() + " and ";

        sql += " EXTRACT(MONTH FROM (p.paymant_date)) = ? and EXTRACT(YEAR from (p.paymant_date)) = ?";
        sql += " AND p.status=?";
        // Grouping by rpp.renew gives a product up to three rows: renew true, false and NULL. The
        // loop then folds these together.
        sql += " group by prod.price, prod.name, rpp.renew, prod_id";
        sql += " order by prod.name";
        DataSet ds = SoftwareErpDataObjectRow.DataSource(sql, intMonth, intYear, 2);
        // Columns added without a type are string columns. They hold the n2-formatted text written
        // below, which Convert.ToDecimal parses back when rows are merged.
        ds.Tables[0].Columns.Add("new_total_value");
        ds.Tables[0].Columns.Add("new_average_daily");
        ds.Tables[0].Columns.Add("new_average_daily_value");

        ds.Tables[0].Columns.Add("renew_total_value");
        ds.Tables[0].Columns.Add("renew_average_daily");
        ds.Tables[0].Columns.Add("renew_average_daily_value");

        // addTotal points at the first row of the current product and collects that product's
        // figures. Because prod_id starts at -1, the first row opens a new product whenever its id
        // differs from -1.
        DataRow addTotal = null;
        long prod_id = -1;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // A NULL renew is stored as false, so those lines count as new sales and
            // Convert.ToBoolean does not meet DBNull.
            if(dr["renew"] == DBNull.Value)
                dr["renew"]=false;
            // Each row is compared only with the previous product id, so merging relies on a
            // product's rows being adjacent in the name ordering.
            if (Convert.ToInt64(dr["prod_id"]) != prod_id)
            {
                // The first row of a product places its figures in the renew or the new columns
                // according to its flag, and writes 0 into the other set.
                if (Convert.ToBoolean(dr["renew"]) == true)
                {
                    dr["renew_total_value"] = Convert.ToDecimal(dr["total_value"]).ToString("n2");
                    dr["renew_average_daily"] = Convert.ToDecimal(dr["average_daily"]).ToString("n2");
                    dr["renew_average_daily_value"] = Convert.ToDecimal(dr["average_daily_value"]).ToString("n2");

                    dr["new_total_value"] = 0;
                    dr["new_average_daily"] = 0;
                    dr["new_average_daily_value"] = 0;
                }
                else
                {
                    dr["new_total_value"] = Convert.ToDecimal(dr["total_value"]).ToString("n2");
                    dr["new_average_daily"] = Convert.ToDecimal(dr["average_daily"]).ToString("n2");
                    dr["new_average_daily_value"] = Convert.ToDecimal(dr["average_daily_value"]).ToString("n2");
                    dr["renew_total_value"] = 0;
                    dr["renew_average_daily"] = 0;
                    dr["renew_average_daily_value"] = 0;
                }
                prod_id = Convert.ToInt64(dr["prod_id"]);
                addTotal = dr;
            }
            else
            {
                // A later row for the same product folds into addTotal: a renew row writes the
                // renew columns, and a new row adds its figures to the new columns. Example: a new
                // row with total 100 followed by a renew row with 40 leaves new_total_value
                // "100.00", renew_total_value "40.00" and total_value 140.
                if (Convert.ToBoolean(dr["renew"]) == true)
                {
                    addTotal["renew_total_value"] = Convert.ToDecimal(dr["total_value"]).ToString("n2");
                    addTotal["renew_average_daily"] = Convert.ToDecimal(dr["average_daily"]).ToString("n2");
                    addTotal["renew_average_daily_value"] = Convert.ToDecimal(dr["average_daily_value"]).ToString("n2");
                }
                else
                {
                    addTotal["new_total_value"] = (Convert.ToDecimal(dr["total_value"]) + Convert.ToDecimal(addTotal["new_total_value"])).ToString("n2");
                    addTotal["new_average_daily"] = (Convert.ToDecimal(dr["average_daily"]) + Convert.ToDecimal(addTotal["new_average_daily"])).ToString("n2");
                    addTotal["new_average_daily_value"] = (Convert.ToDecimal(dr["average_daily_value"]) + Convert.ToDecimal(addTotal["new_average_daily_value"])).ToString("n2");
                }

                // The combined columns are rebuilt from the new and renew parts only when a second
                // row merges in. A product with a single row keeps the values the query returned.
                addTotal["total_value"] = (Convert.ToDecimal(addTotal["new_total_value"]) + Convert.ToDecimal(addTotal["renew_total_value"]));
                addTotal["average_daily"] = (Convert.ToDecimal(addTotal["new_average_daily"]) + Convert.ToDecimal(addTotal["renew_average_daily"]));
                addTotal["average_daily_value"] = (Convert.ToDecimal(addTotal["new_average_daily_value"]) + Convert.ToDecimal(addTotal["renew_average_daily_value"]));
                // Delete drops the merged row from the result, leaving one row per product behind
                // its anchor.
                dr.Delete();

            }
        }

		return ds;
	
	}


    [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
    public static DataSet SelectTotalValueAverage(long lngCompanyID, int intYear)
    {
        // Same year day count as the yearly SelectProductTotalValue.
        int dayMaximum = (intYear % 4 == 0 ? 366 : 365);
        if (DateTime.Now.Year == intYear) 
                dayMaximum = DateTime.Now.DayOfYear;

        // The *_monthly columns hold summed length divided by dayMaximum, which is a day count,
        // and the merge below follows the same rules as the monthly version.
        string sql = "select prod.id as prod_id, rpp.renew, prod.name as prod_name, SUM(rpp.price * rpp.length - p.discount) as total_value, sum(rpp.length)/" + dayMaximum.ToString() + " as average_monthly, sum(rpp.length)/" + dayMaximum.ToString() + " *prod.price as average_monthly_value";
        sql += " from purchase p inner join rel_purchase_product rpp on p.id = rpp.purchase_id";
        sql += "                 inner join product prod on prod.id = rpp.product_id";
        sql += " where";

        if (lngCompanyID != -1)
            sql += " p.company_id = " + lngCompanyID.ToString() + " and ";

        sql += " EXTRACT(YEAR from (p.paymant_date)) = ?";
        sql += " AND p.status=?";
        sql += " group by prod.price, prod.name, rpp.renew, prod_id";
        sql += " order by prod.name";
        DataSet ds = SoftwareErpDataObjectRow.DataSource(sql, intYear, 2);
        ds.Tables[0].Columns.Add("new_total_value");
        ds.Tables[0].Columns.Add("new_average_monthly");
        ds.Tables[0].Columns.Add("new_average_monthly_value");

        ds.Tables[0].Columns.Add("renew_total_value");
        ds.Tables[0].Columns.Add("renew_average_monthly");
        ds.Tables[0].Columns.Add("renew_average_monthly_value");

        DataRow addTotal = null;
        long prod_id = -1;
        // Same first-row and merge steps as the month-based SelectTotalValueAverage, with the
        // *_monthly columns in place of *_daily.
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            if (dr["renew"] == DBNull.Value)
                dr["renew"] = false;
            if (Convert.ToInt64(dr["prod_id"]) != prod_id)
            {
                if (Convert.ToBoolean(dr["renew"]) == true)
                {
                    dr["renew_total_value"] = Convert.ToDecimal(dr["total_value"]).ToString("n2");
                    dr["renew_average_monthly"] = Convert.ToDecimal(dr["average_monthly"]).ToString("n2");
                    dr["renew_average_monthly_value"] = Convert.ToDecimal(dr["average_monthly_value"]).ToString("n2");

                    dr["new_total_value"] = 0;
                    dr["new_average_monthly"] = 0;
                    dr["new_average_monthly_value"] = 0;
                }
                else
                {
                    dr["new_total_value"] = Convert.ToDecimal(dr["total_value"]).ToString("n2");
                    dr["new_average_monthly"] = Convert.ToDecimal(dr["average_monthly"]).ToString("n2");
                    dr["new_average_monthly_value"] = Convert.ToDecimal(dr["average_monthly_value"]).ToString("n2");
                    dr["renew_total_value"] = 0;
                    dr["renew_average_monthly"] = 0;
                    dr["renew_average_monthly_value"] = 0;
                }
                prod_id = Convert.ToInt64(dr["prod_id"]);
                addTotal = dr;
            }
            else
            {
                if (Convert.ToBoolean(dr["renew"]) == true)
                {
                    addTotal["renew_total_value"] = Convert.ToDecimal(dr["total_value"]).ToString("n2");
                    addTotal["renew_average_monthly"] = Convert.ToDecimal(dr["average_monthly"]).ToString("n2");
                    addTotal["renew_average_monthly_value"] = Convert.ToDecimal(dr["average_monthly_value"]).ToString("n2");
                }
                else
                {
                    addTotal["new_total_value"] = (Convert.ToDecimal(dr["total_value"]) + Convert.ToDecimal(addTotal["new_total_value"])).ToString("n2");
                    addTotal["new_average_monthly"] = (Convert.ToDecimal(dr["average_monthly"]) + Convert.ToDecimal(addTotal["new_average_monthly"])).ToString("n2");
                    addTotal["new_average_monthly_value"] = (Convert.ToDecimal(dr["average_monthly_value"]) + Convert.ToDecimal(addTotal["new_average_monthly_value"])).ToString("n2");
                }

                addTotal["total_value"] = (Convert.ToDecimal(addTotal["new_total_value"]) + Convert.ToDecimal(addTotal["renew_total_value"]));
                addTotal["average_monthly"] = (Convert.ToDecimal(addTotal["new_average_monthly"]) + Convert.ToDecimal(addTotal["renew_average_monthly"]));
                addTotal["average_monthly_value"] = (Convert.ToDecimal(addTotal["new_average_monthly_value"]) + Convert.ToDecimal(addTotal["renew_average_monthly_value"]));
                dr.Delete();

            }
        }

        return ds;

    }

    [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Select)]
    public static List<RelPurchaseProduct> Select(long purchaseId)
    {
        // Same query as the internal SelectByPurchase, exposed publicly and marked as a Select
        // method.
        string sqlSelect = "select * from Rel_Purchase_Product where purchase_id=?";
        RelPurchaseProduct objTest = new RelPurchaseProduct();
        return objTest.SelectInternal(new List<RelPurchaseProduct>(), sqlSelect, purchaseId) as List<RelPurchaseProduct>;
    }
	}
}
