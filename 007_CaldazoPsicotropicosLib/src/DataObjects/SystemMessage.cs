/*
 * Maps SYSTEM_MESSAGE rows: a typed, dated message whose text is stored as UTF-8 bytes, plus an
 * optional binary buffer with its own type code. SelectAll reads the newest messages, capped
 * through SQLFormat.Limit(100). Count gives the table's total row count, and DeleteOldMessages
 * clears anything 40 days old or older. SyncRoot exposes a lock object of its own, separate from
 * DatabaseLock.SYNC_ROOT, which guards the database calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Mensagens do sistema para processos rápidos
    /// </summary>
    [DataObject]
    public class SystemMessage : PsicoDataObject
    {
        #region Overrides
        protected override string[] ReadOnlyFields
        {
            get
            {
                return new string[] { "id" };
            }
        }

        protected override string[] PrimaryKeyFields
        {
            get
            {
                return new string[] { "id" };
            }
        }
        #endregion Overrides

        #region Constants
        private const Int32 MAX_RECORDS = 500;

        private static readonly Object mobjSyncRoot = new Object();

        public enum MessageTypes
        {
            Info = 0,
            Warning = 1,
            Error = 2,
        }
        #endregion

        #region Constructors
        public SystemMessage()
            : base("SYSTEM_MESSAGE")
        {

        }

        public SystemMessage(long id)
            : this()
        {
            var query = String.Format("SELECT * FROM SYSTEM_MESSAGE WHERE ID = {0}", id);
            SelectInternal(query);
        }
        #endregion

        #region Properties
        public Int16 BufferType
        {
            // GetValue returns 0 when the column is null or DBNull, instead of throwing.
            get { return GetValue<Int16>("MESSAGE_BUFFER_TYPE"); }
            set { SetValue("MESSAGE_BUFFER_TYPE", value); }
        }

        public Byte[] Buffer
        {
            // Null when the column is empty, through GetValue's default.
            get { return GetValue<byte[]>("MESSAGE_BUFFER"); }
            set { SetValue("MESSAGE_BUFFER", value); }
        }

        public MessageTypes MessageType
        {
            get { return (MessageTypes)Convert.ToInt32(this["MESSAGE_TYPE"]); }
            set { this["MESSAGE_TYPE"] = (int)value; }
        }

        public DateTime MessageDate
        {
            get { return Convert.ToDateTime(this["MESSAGE_DATE"]); }
            set { this["MESSAGE_DATE"] = value; }
        }

        public string Text
        {
            get
            {
                // Text is kept as bytes so that the base indexer's upper-casing does not touch it.
                var data = this["MESSAGE_TEXT"] as Byte[];
                return Encoding.UTF8.GetString(data);
            }
            set
            {
                var data = Encoding.UTF8.GetBytes(value);
                this["MESSAGE_TEXT"] = data;
            }
        }

        public Int32 Count
        {
            // Counts every row in SYSTEM_MESSAGE, whatever this instance holds. The lock is held
            // only for the query.
            get
            {

                DataObjectRow row;
                lock (DatabaseLock.SYNC_ROOT)
                {
                    row = DataObjectRow.SelectSingle("SELECT COUNT(ID) AS MESSAGE_COUNT FROM SYSTEM_MESSAGE");
                }
                return Convert.ToInt32(row["MESSAGE_COUNT"]);
            }
        }

        public static Object SyncRoot
        {
            get { return mobjSyncRoot; }
        }

        #endregion end Properties

        /// <summary>
        /// Delegates to PsicoDataObject.Insert, which takes DatabaseLock.SYNC_ROOT.
        /// </summary>
        public override DataObject Insert()
        {
            return base.Insert();
        }

        public override DataObject CreateNew()
        {
            return new SystemMessage();
        }

        public static List<SystemMessage> SelectAll()
        {
            var q = new StringBuilder();
            // The limit clause from SQLFormat goes between SELECT and the column list, and the
            // rows are ordered newest first.
            q.Append("SELECT ")
                .Append(SQLFormat.Limit(100))
                .Append(" * FROM SYSTEM_MESSAGE ORDER BY MESSAGE_DATE DESC");

            return new SystemMessage().SelectInternal(new List<SystemMessage>(), q.ToString()) as List<SystemMessage>;
        }

        public static void DeleteOldMessages()
        {
            // Uses local time. For example, a call at 12:00 deletes every message stamped at or
            // before 12:00 forty days earlier, that exact instant included, because the comparison
            // is <=.
            var oldestDate = DateTime.Now - TimeSpan.FromDays(40);
            var o = new SystemMessage();
            const String strSQL = "DELETE FROM SYSTEM_MESSAGE WHERE MESSAGE_DATE <= ?";
            // InternalExecuteNonQuery runs under DatabaseLock.SYNC_ROOT through the
            // PsicoDataObject override.
            o.InternalExecuteNonQuery(strSQL, oldestDate);
        }
    }
}
