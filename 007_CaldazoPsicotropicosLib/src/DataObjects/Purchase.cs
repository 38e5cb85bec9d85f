/*
 * Maps rows of the PURCHASE table to objects through the PsicoDataObject base, whose indexer holds
 * column values by name and whose SelectInternal, InternalExecuteScalar and
 * InternalExecuteNonQuery run parameterized SQL. The static helpers create a throwaway Purchase
 * only to reach those protected query methods. They then either return loaded objects or change
 * many rows at once. The attributed static methods expose select, insert, update and delete to
 * data-source controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
	[DataObject]
	public class Purchase : PsicoDataObject
	{
		public Purchase() : base("PURCHASE")
		{
		    // A new purchase starts with TopMessageID 0, so a purchase that was never loaded or
		    // assigned reads back 0 from TopMessageID.
		    TopMessageID = 0;
		}

		public Purchase(long lngID) : this()
		{
			SelectInternal("SELECT * FROM purchase where id=?", lngID);
		}

		public long Id
		{
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

        public long TopMessageID
        {
            get { return Convert.ToInt64(this["top_message_id"]); }
            set { this["top_message_id"] = value; }
        }

		public long TicketSaleId
		{
			get { return Convert.ToInt64(this["TICKET_SALE_ID"]); }
			set { this["TICKET_SALE_ID"] = value; }
		}

		public DateTime PurchaseDate
		{
			get { return Convert.ToDateTime(this["PURCHASE_DATE"]); }
			set { this["PURCHASE_DATE"] = value; }
		}

		protected override string[] ReadOnlyFields
		{
			get
			{
				return new string[] {"id"};
			}
		}

		protected override string[] PrimaryKeyFields
		{
			get
			{
				return new string[] { "id" };
			}
		}

		public override DataObject CreateNew()
		{
			return new Purchase();
		}

		/// <summary>
		/// Counts every row of PURCHASE, not anything tied to this instance; the fresh Purchase
		/// only supplies the query method.
		/// </summary>
		public int GetCount()
		{
			Purchase objPurchase = new Purchase();

			String sql = "SELECT COUNT(ID) FROM PURCHASE";

			return Convert.ToInt32(objPurchase.InternalExecuteScalar(sql));
		}

		public static Purchase GetFromTicketSaleDate(long lngTicketSaleID, DateTime dtPurchaseDate)
		{
			Purchase objPurchase = new Purchase();
			objPurchase.SelectInternal("SELECT * FROM purchase where ticket_sale_id=? and purchase_date=?", lngTicketSaleID, dtPurchaseDate);
			// Id above zero is taken as proof that a row matched both the ticket sale and the
			// exact date; otherwise null is returned.
			if (objPurchase.Id>0)
				return objPurchase;
			else
				return null;
		}

	    public static void MoveToTopMessage(long topMessageId, DateTime dateStart, DateTime dateEnd)
	    {
	        Purchase objPurchase = new Purchase();
	        // Both date bounds are inclusive, so an end value at midnight leaves out later times
	        // that day. Every matching purchase is reassigned in one statement, whatever top
	        // message it had before.
	        objPurchase.InternalExecuteNonQuery("UPDATE PURCHASE SET TOP_MESSAGE_ID = ? WHERE ((PURCHASE_DATE >= ?) AND (PURCHASE_DATE <= ?))", topMessageId, dateStart, dateEnd);
	    }

		[DataObjectMethod(DataObjectMethodType.Select)]
		public static List<Purchase> SelectAll()
		{
			Purchase objPurchase = new Purchase();
			return objPurchase.SelectInternal(new List<Purchase>(), "select * from PURCHASE") as List<Purchase>;
		}

		[DataObjectMethod(DataObjectMethodType.Insert)]
		public static Purchase Insert(Purchase p)
		{
			return p.Insert() as Purchase;
		}

		[DataObjectMethod(DataObjectMethodType.Update)]
		public static Purchase Update(Purchase p)
		{
			return p.Update() as Purchase;
		}

		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static void Delete(Purchase p)
		{
			p.Delete();
		}
	}
}
