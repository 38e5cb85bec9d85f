/*
 * Maps rows of the LOST table, each with a LOST_DATE and a top_message_id, onto Lost objects
 * through the PsicoDataObject indexer. Single rows are loaded by id or by exact date.
 * MoveToTopMessage reassigns top_message_id for a whole date range in one UPDATE. The static
 * wrappers expose select, insert, update and delete to a designer data source.
 */
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject()]
	public class Lost : PsicoDataObject
	{
        /// <summary>
        /// New instances start with top_message_id set to 0, so an inserted row has a value there
        /// even if the caller never sets one.
        /// </summary>
        public Lost() : base("LOST") { TopMessageID = 0; }
        public Lost(long lngID)
            : this()
        {
            SelectInternal("SELECT * FROM lost where id=?", lngID);
        }

        public long Id
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public long TopMessageID
        {
            // This getter has no DBNull check, so a NULL column makes Convert.ToInt64 throw.
            get { return Convert.ToInt64(this["top_message_id"]); }
            set { this["top_message_id"] = value; }
        }

        public DateTime LostDate
        {
            get { return Convert.ToDateTime(this["LOST_DATE"]); }
            set { this["LOST_DATE"] = value; }
        }

        protected override string[] ReadOnlyFields
        {
            get { return new[] { "id" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new[] { "id" }; }
        }

        public override DataObject CreateNew()
        {
            return new Lost();
        }

        public int GetCount()
        {
            Lost objLost = new Lost();
            string strSql = "SELECT COUNT(ID) FROM LOST";
            // Counts every row in LOST, with no filter.
            return Convert.ToInt32(objLost.InternalExecuteScalar(strSql));
        }

        public static Lost GetFromDate(DateTime dtLostDate)
        {
            Lost objLost = new Lost();
            objLost.SelectInternal("SELECT * FROM lost WHERE lost_date=?", dtLostDate);
            // Returns null when no row matched, which is detected by Id not being positive.
            return objLost.Id > 0 ? objLost : null;
        }

        public static void MoveToTopMessage(long topMessageId, DateTime dateStart, DateTime dateEnd)
        {
            var obj = new Lost();
            // Both bounds are inclusive, so a row dated exactly dateStart or exactly dateEnd is
            // moved as well.
            var sql = "UPDATE LOST SET TOP_MESSAGE_ID = ? WHERE ((LOST_DATE >= ?) AND (LOST_DATE <= ?))";

            obj.InternalExecuteNonQuery(sql, topMessageId, dateStart, dateEnd);
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Lost> SelectAll()
        {
            var objLost = new Lost();
            return objLost.SelectInternal(new List<Lost>(), "select * from LOST") as List<Lost>;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Lost Insert(Lost l)
        {
            return (Lost)l.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Lost Update(Lost l)
        {
            return (Lost)l.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Lost l)
        {
            l.Delete();
        }
    
	}
}
