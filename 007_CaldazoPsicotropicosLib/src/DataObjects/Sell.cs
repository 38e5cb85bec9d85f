/*
 * Maps rows of the SELL table onto Sell objects whose properties read and write columns through
 * the inherited indexer, and adds static helpers that data-bound controls reach through the
 * DataObjectMethod attributes. The id constructor loads one row by passing a SELECT to
 * SelectInternal. The static methods each create a throwaway Sell only to reach the base class's
 * query helpers. Queries that call DataObjectRow directly run inside DatabaseLock.SYNC_ROOT; those
 * that go through the instance helpers take no lock here.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class Sell : PsicoDataObject
    {
        public Sell()
            : base("SELL")
        {
            // Every new Sell starts with top_message_id set to 0. The id constructor runs this
            // first and only then calls SelectInternal.
            TopMessageID = 0;
        }

        public Sell(long id)
            : this()
        {
            string strSQL;
            strSQL = string.Format("SELECT * FROM SELL WHERE ID={0}", id);
            SelectInternal(strSQL);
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

        public long PatientId
        {
            // Converts through the To<long>() extension, not Convert.ToInt64 as the other
            // properties do.
            get { return this["PATIENT_ID"].To<long>(); }
            set { this["PATIENT_ID"] = value; }
        }

        public DateTime SellDate
        {
            get { return Convert.ToDateTime(this["SELL_DATE"]); }
            set { this["SELL_DATE"] = value; }
        }

        /// <summary>
        /// id is the only read-only column and, in the next list, the only key column; both lists
        /// are consumed by the base class.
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

        public override DataObject CreateNew()
        {
            return new Sell();
        }

        /// <summary>
        /// Counts every row in SELL, whatever this instance holds. The new Sell exists only to run
        /// the scalar query.
        /// </summary>
        public int GetCount()
        {
            var ds = new Sell();
            string sql = "SELECT COUNT(ID) FROM SELL";
            object resultToExecute = ds.InternalExecuteScalar(sql);
            int intResult = Convert.ToInt32(resultToExecute);
            return intResult;
        }

        /// <summary>
        /// Both ends of the range are inclusive, and the three values bind to the ? markers in this
        /// order. If dateEnd carries a midnight time, sales later on that same day are left out.
        /// </summary>
        public static void MoveToTopMessage(long topMessageId, DateTime dateStart, DateTime dateEnd)
        {
            var sell = new Sell();
            sell.InternalExecuteNonQuery("UPDATE SELL SET TOP_MESSAGE_ID = ? WHERE ((SELL_DATE >= ?) AND (SELL_DATE <= ?))", topMessageId, dateStart, dateEnd);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind)
        {
            // Returns every matching row as one DataSet, without the Limit and OffSet paging that
            // the Supplier and TicketSale grid queries use.
            var sbld = new StringBuilder();
            var fields = new [] { "ID" };
            sbld.Append(" SELECT * FROM sell ");
            sbld.Append(" WHERE " + SQLFormat.SuperLike(fields, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));

            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(sbld.ToString());
            }
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Sell> SelectAll()
        {
            // The as cast gives null, not an exception, if SelectInternal returns anything other
            // than a List<Sell>.
            return new Sell().SelectInternal(new List<Sell>(), "select * from SELL") as List<Sell>;
        }
        
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Sell Insert(Sell s)
        {
            return (Sell)s.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Sell Update(Sell s)
        {
            return (Sell)s.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Sell s)
        {
            s.Delete();
        }

        public static Sell GetFromDate(DateTime sellDate, long customerId)
        {
            // SELL_DATE is matched by equality, not by range, and the id comes from the
            // VW_SELL_INFO view rather than from SELL itself.
            string sql = "SELECT SELL_ID FROM VW_SELL_INFO WHERE SELL_DATE = ? AND CUSTOMER_ID = ?";
            object resultToExecute;
            long lngResult;

            lock (DatabaseLock.SYNC_ROOT)
            {
                resultToExecute = DataObjectRow.ExecuteScalar(sql, sellDate, customerId);
                long? ret = resultToExecute.To<long?>();
                // A scalar that converts to null means no match, and the method returns null
                // without querying further.
                if (ret == null) return null;
                lngResult = (long)ret;
            }
            
            // The full row is read by a second query through the id constructor, after the lock
            // has been released.
            return new Sell(lngResult);
        }
    }
}
