/*
 * Maps SYSTEM_KEY_SETTINGS rows of key names and values as PsicoDataObject records, and offers
 * static helpers for data-bound grids: search, counts, paged and full listings, a single-row
 * lookup and a lookup by key name. Some helpers build a throwaway instance and run SelectInternal
 * or InternalExecuteScalar on it. Others call DataObjectRow while holding DatabaseLock.SYNC_ROOT.
 * Text criteria are built by SQLFormat, and ids are either written into the SQL or bound to ?
 * placeholders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class SystemKeySettings : PsicoDataObject
    {
        public SystemKeySettings() : base("SYSTEM_KEY_SETTINGS")
        { }

        /// <summary>
        /// Loads the row with this id. The number is formatted straight into the SQL text.
        /// </summary>
        public SystemKeySettings(long lngID) : this()
        {
            string strSelect = string.Format("SELECT * FROM SYSTEM_KEY_SETTINGS WHERE id={0}", lngID);
            SelectInternal(strSelect);
        }

        [DataObjectField(true)]
        public long Id
        {
            // Convert.ToInt64 turns the stored value into a long, and a DBNull value makes it
            // throw.
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        [DataObjectField(false)]
        public string KeyName
        {
            get {
                // A database null reads as an empty string, and KeyValue below follows the same
                // rule.
                if (this["KEY_NAME"] != DBNull.Value)
                {
                    return this["KEY_NAME"].ToString();
                }
                return string.Empty;
            }
            set { this["KEY_NAME"] = value; }
        }

        [DataObjectField(false)]
        public string KeyValue
        {
            get {
                if (this["KEY_VALUE"] != DBNull.Value)
                {
                    return this["KEY_VALUE"].ToString();
                }
                return string.Empty;
            }
            set { this["KEY_VALUE"] = value; }
        }

        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new SystemKeySettings();
        }

        protected override string[] ReadOnlyFields
        {
            get { return new[] { "ID" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new[] { "ID" }; }
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind)
        {
            var sql = new StringBuilder();
            string[] camposAPesquisar = new[] { "KEY_NAME" };

            sql.Append(" SELECT * ");
            sql.Append(" FROM ");
            sql.Append(" SYSTEM_KEY_SETTINGS ");
            // The match on KEY_NAME is built by SuperLike from strFind: every word, in any order.
            sql.Append(" WHERE ").Append(SQLFormat.SuperLike(camposAPesquisar, strFind, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.AND));

            // DataSource runs inside the shared lock, so it cannot overlap other database work
            // that takes DatabaseLock.SYNC_ROOT.
            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(sql.ToString());
            }
        }


        /// <summary>
        ///  Método para ser utilizado nos métodos onUpdating() e onDeleting
        ///  Ele irá buscar a linha antiga e jogar num DataRow
        /// </summary>
        /// <param name="objOldDataRow">DataRow que sua chamada foi feita</param>
        /// <returns>Um DataRow com os dados não modificados</returns>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string strSelect = "SELECT * FROM SYSTEM_KEY_SETTINGS WHERE id = ?";
            DataSet objDataSet;
            lock (DatabaseLock.SYNC_ROOT)
            {
                // The old row's id column is bound to the ? placeholder.
                objDataSet = DataObjectRow.DataSource(strSelect, objOldDataRow["id"]);
            }
            // If the row no longer exists, Rows[0] throws IndexOutOfRangeException;
            // ViewSupplier.SelectRow returns null in that case.
            DataRow objUpdatedDataRow = objDataSet.Tables[0].Rows[0];

            return objUpdatedDataRow;
        }

        public static int GetCount()
        {
            // COUNT(ID) counts rows with a non-null ID, and the scalar is converted to int.
            return Convert.ToInt32(new SystemKeySettings().InternalExecuteScalar("SELECT COUNT(ID) FROM SYSTEM_KEY_SETTINGS"));
        }

        public static int GetCount(string strField, string strFindExpression)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT COUNT(ID) FROM SYSTEM_KEY_SETTINGS WHERE ");
            // strField names the column, and SQLFormat.Like builds the match on strFindExpression
            // for the WHERE clause.
            sql.Append(SQLFormat.Like(strField, strFindExpression, false, true));

            return Convert.ToInt32(new SystemKeySettings().InternalExecuteScalar(sql.ToString()));

        }

        public static List<SystemKeySettings> SelectLimited(int offset, int limit)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT ");
            // The paging fragments go between SELECT and the column list, the limit first and then
            // the offset.
            sql.Append(SQLFormat.Limit(limit));
            sql.Append(SQLFormat.OffSet(offset));

            sql.Append("* FROM SYSTEM_KEY_SETTINGS");

            // The result of SelectInternal is cast with as, so a result that is not a
            // List<SystemKeySettings> comes back as null.
            return new SystemKeySettings().SelectInternal(new List<SystemKeySettings>(), sql.ToString()) as List<SystemKeySettings>;
        }

        public static List<SystemKeySettings> SelectWhere(string strField, string strFindExpression, int offset, int limit)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT ");
            sql.Append(" ").Append(SQLFormat.Limit(limit));
            sql.Append(SQLFormat.OffSet(offset));

            sql.Append("* FROM SYSTEM_KEY_SETTINGS WHERE ");

            // This single-field SuperLike overload is unlike the array form with AND logic used in
            // SelectToGridView.
            sql.Append( SQLFormat.SuperLike(strField, strFindExpression) );

            return new SystemKeySettings().SelectInternal(new List<SystemKeySettings>(), sql.ToString()) as List<SystemKeySettings>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<SystemKeySettings> SelectAll()
        {
            return new SystemKeySettings().SelectInternal(new List<SystemKeySettings>(), "select * from SYSTEM_KEY_SETTINGS") as List<SystemKeySettings>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<SystemKeySettings> SelectAll(long lngID)
        {
            // lngID is a long, so concatenating it adds only digits and a possible minus sign to
            // the SQL.
            return new SystemKeySettings().SelectInternal(new List<SystemKeySettings>(), "select * from SYSTEM_KEY_SETTINGS where id=" + lngID) as List<SystemKeySettings>;
        }

        /// <summary>
        /// These static wrappers, marked with DataObjectMethod, let a data-source control call the
        /// instance Insert, Update and Delete of the base class.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static SystemKeySettings Insert(SystemKeySettings t)
        {
            return (SystemKeySettings)t.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static SystemKeySettings Update(SystemKeySettings t)
        {
            return (SystemKeySettings)t.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(SystemKeySettings t)
        {
            t.Delete();
        }

        /// <summary>
        /// The parameter is matched against SYSTEM_KEY_SETTINGS.id, and the number is appended
        /// straight into the SQL.
        /// </summary>
        public static DataObjectRow Select(long lngUserPassportId)
        {
            StringBuilder sql = new StringBuilder();

            sql.Append(" SELECT ");
            sql.Append(" *");
            sql.Append(" FROM");
            sql.Append(" SYSTEM_KEY_SETTINGS");
            sql.Append(" WHERE id = ").Append(lngUserPassportId);

            try
            {
                lock (DatabaseLock.SYNC_ROOT)
                {
                    return DataObjectRow.SelectSingle(sql.ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static SystemKeySettings GetValueByKey(string keyName)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(" SELECT ");
            sql.Append(" * ");
            sql.Append(" FROM ");
            sql.Append(" SYSTEM_KEY_SETTINGS");
            sql.Append(" WHERE KEY_NAME = ?");

            // When the query finds nothing or throws, the exception is swallowed and this freshly
            // built object is returned unchanged. A null keyName fails at ToUpper inside the try,
            // so it ends the same way.
            var sysKeySettings = new SystemKeySettings();
            try
            {
                // KeyName is stored upper-cased, as every text field (PsicoDataObject).
                sysKeySettings = (SystemKeySettings)sysKeySettings.SelectInternal(sql.ToString(), keyName.ToUpper());

            }
            catch (Exception)
            {
            }
            return sysKeySettings;
        }
    }
}
