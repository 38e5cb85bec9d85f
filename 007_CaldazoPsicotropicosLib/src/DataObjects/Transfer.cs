/*
 * Maps rows of the TRANSFER table onto an object whose properties read and write named columns
 * through the base indexer. Instances are loaded by id or by ticket sale id, listed with
 * SelectAll, and saved through static Insert, Update and Delete wrappers that the DataObjectMethod
 * attributes expose to data-source binding. MoveToTopMessage works on many rows at once, stamping
 * a top message id onto every transfer dated inside a range.
 */
using System;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
	[DataObject]
	public class Transfer : PsicoDataObject
	{
		public Transfer() : base("TRANSFER")
		{
            // Each instance, including those built by the loading constructor, GetFromTicketSale
            // and CreateNew, starts with top_message_id set to 0.
            TopMessageID = 0;
        }

		public Transfer(long lngID) : this()
		{
			// Chaining to this() sets the table name and the default top message id before the row
			// is loaded into this same instance.
			SelectInternal("SELECT * FROM transfer where id=?", new object[1] {lngID});
		}

		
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
		
		public long TopMessageID
		{
			get
			{
				return Convert.ToInt64(this["top_message_id"]);
			}
			set
			{
				this["top_message_id"] = value;
			}
		}

		public long TicketSaleId
		{
			get
			{
				return Convert.ToInt64(this["TICKET_SALE_ID"]);
			}
			set
			{
				this["TICKET_SALE_ID"] = value;
			}
		}
		
		public DateTime TransferDate
		{
			get
			{
				return Convert.ToDateTime(this["TRANSFER_DATE"]);
			}
			set
			{
				this["TRANSFER_DATE"] = value;
			}
		}

        public static void MoveToTopMessage(long topMessageId, DateTime dateStart, DateTime dateEnd)
        {
            Transfer transfer = new Transfer();
            // Both date bounds are inclusive and the values bind in placeholder order:
            // topMessageId, dateStart, then dateEnd. If dateEnd holds midnight, transfers later
            // that same day are left out.
            transfer.InternalExecuteNonQuery("UPDATE TRANSFER SET TOP_MESSAGE_ID = ? WHERE ((TRANSFER_DATE >= ?) AND (TRANSFER_DATE <= ?))", new object[] { topMessageId, dateStart, dateEnd });
        }
		
		[DataObjectMethod(DataObjectMethodType.Select)]
		public static System.Collections.Generic.List<Transfer> SelectAll()
		{
			return (new Transfer()).SelectInternal(new System.Collections.Generic.List<Transfer>(),"select * from TRANSFER") as System.Collections.Generic.List<Transfer>;
		}
		
		[DataObjectMethod(DataObjectMethodType.Insert)]
		public static Transfer Insert(Transfer t)
		{
			return (Transfer) t.Insert();
		}
		
		[DataObjectMethod(DataObjectMethodType.Update)]
		public static Transfer Update(Transfer t)
		{
			return (Transfer) t.Update();
		}
		
		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static void Delete(Transfer t)
		{ 
			t.Delete();
		}


        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new Transfer(); 
        }

        protected override string[] ReadOnlyFields
        {
            get { return new string[] { "id" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { "id" }; }
        }

        public static Transfer GetFromTicketSale(long lngTicketSaleID)
        {
            Transfer obj = new Transfer();
            obj.SelectInternal("SELECT * FROM transfer where ticket_sale_id=?", new object[1] { lngTicketSaleID });

            // An Id above zero is taken as a found row; any other Id returns null.
            if (obj.Id > 0)
            {
                return obj;
            }
            else
                return null;
        }

        public int GetCount()
        {
            Transfer obj = new Transfer();
            // COUNT(ID) counts every row with a non-null id across the whole table, whatever row
            // the calling instance holds.
            string sSql = "SELECT COUNT(ID) FROM TRANSFER";

            return Convert.ToInt32(obj.InternalExecuteScalar(sSql));
        }
	}
}
