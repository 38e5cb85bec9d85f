using System;
using System.ComponentModel;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib.DataAccess;
using Bridevan.Biblioteca.DatabaseLib.Factories;
using System.Collections.Generic;
using System.Data.Common;

namespace Bridevan.Biblioteca.DatabaseLib.DataObject
{
    /// <summary>
    /// Wraps a data-access failure. Message joins the base text with the inner exception's message,
    /// and adds the SQL text when a command was supplied.
    /// </summary>
    public class DataObjectException : Exception
    {
        private readonly IDbCommand _objCommand;

        public IDbCommand Command
        {
            get
            {
                return _objCommand;
            }
        }

        public override string Message
        {
            get
            {
                if (_objCommand == null)
                {
                    return base.Message + "\n" + InnerException.Message;
                }
                else
                {
                    return base.Message + "\n" + InnerException.Message + "\nSQL Error:" + _objCommand.CommandText;
                }
            }
        }

        public DataObjectException(IDbCommand objCommand, Exception objException)
            : base("DataObject Error", objException)
        {
            _objCommand = objCommand;
        }
    }

    [DataObject(true)]
    public class DataObjectRow : DataObject
    {
        private readonly string[] _mstrReadOnlyFields = new string[0];
        private string[] _mstrPrimaryKeyFields = new string[0];

        public DataObjectRow(string strTableName) : base(strTableName, null) { }

        public DataObjectRow(string strTableName, string[] strPrimaryKeyFields) : base(strTableName, null)
        {
            _mstrPrimaryKeyFields = strPrimaryKeyFields;
            // The same array serves as both key list and read-only list, so every primary key
            // passed here is also treated as read-only.
            _mstrReadOnlyFields = strPrimaryKeyFields;
        }

        public DataObjectRow()
            : base("GENERIC_TABLE", null)
        {
        }

        /// <summary>
        /// Only the table name is carried over; key and read-only fields of this instance are not
        /// copied.
        /// </summary>
        public override DataObject CreateNew()
        {
            return new DataObjectRow(TableName);
        }

        /// <summary>
        /// Returns a copy of the field names, so changing the array does not change the row.
        /// </summary>
        public string[] Keys
        {
            get
            {
                var objReturn = new string[FieldsHash.Keys.Count];

                FieldsHash.Keys.CopyTo(objReturn, 0);

                return objReturn;
            }
        }

        /// <summary>
        /// Names are lower-cased before every get and set, so "ID" and "Id" reach the same entry as
        /// "id". Going around this indexer loses that rule.
        /// </summary>
        public object this[string strField]
        {
            get
            {
                return base[strField.ToLower()];
            }
            set
            {
                base[strField.ToLower()] = value;
            }
        }

        protected override string[] ReadOnlyFields
        {
            get { return _mstrReadOnlyFields; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return _mstrPrimaryKeyFields; }
        }

        public static List<DataObjectRow> Select(string strSQL, params object[] objParams)
        {
            return Select(strSQL, null, objParams);
        }

        /// <summary>
        /// The overloads without a transaction pass null here; each call builds a fresh instance so
        /// the transaction rides on that instance.
        /// </summary>
        public static List<DataObjectRow> Select(string strSQL, IDbTransaction transaction, params object[] objParams)
        {
            var objDataObjectRow = new DataObjectRow{Transaction = transaction};

          // The list starts empty and is filled by SelectInternal. The "as" cast yields null if
          // the result is of another type.
          return objDataObjectRow.SelectInternal(new List<DataObjectRow>(), strSQL, objParams) as List<DataObjectRow>;
        }

        public static DataObjectRow Select(long lngID, string strTable)
        {
            return Select(lngID, strTable, null);
        }

        public static DataObjectRow Select(long lngID, string strTable, IDbTransaction transaction)
        {
            var datObjectRow = new DataObjectRow(strTable) {Transaction = transaction};

            // "id" is set before the lookup. The row is returned only when InternalSelect reports
            // exactly one record; zero or several give null.
            datObjectRow["id"] = lngID;

            if (datObjectRow.InternalSelect(lngID) == 1)
            {
                return datObjectRow;
            }

            return null;
        }

        public static DataObjectRow SelectSingle(string strSQL, params object[] objParams)
        {
            return SelectSingle(strSQL, null, objParams);
        }

        public static DataObjectRow SelectSingle(string strSQL, IDbTransaction transaction, params object[] objParams)
        {
            var objDataObject = new DataObjectRow() {Transaction = transaction};

            return objDataObject.SelectInternal(strSQL, objParams) as DataObjectRow;
        }

        public static void Delete(long lngID, string strTable)
        {
            Delete(lngID, strTable, null);
        }

        public static void Delete(long lngID, string strTable, IDbTransaction transaction)
        {
            // The table-name constructor leaves the key list empty, so "id" is declared as the key
            // here for Delete to have a key to match on.
            DataObjectRow objDataObjectRow = new DataObjectRow(strTable)
                                                 {_mstrPrimaryKeyFields = new[] {"id"}, Transaction = transaction};

            objDataObjectRow["id"] = lngID;

            objDataObjectRow.Delete();
        }

        public static void Fill(DataSet objDataSet, string strTable, string strSQL, params object[] objParams)
        {
            Fill(objDataSet, strTable, strSQL, null, objParams);
        }

        public static void Fill(DataSet objDataSet, string strTable, string strSQL, IDbTransaction transaction, params object[] objParams)
        {
            DataObjectRow objDataObject = new DataObjectRow("GENERICS_TABLE") { Transaction = transaction };

            objDataObject.InternalFill(objDataSet, strTable, strSQL, objParams);
        }

        public static bool HasRows(string strSQL, params object[] objParams)
        {
            return HasRows(strSQL, null, objParams);
        }

        /// <summary>
        /// Verifica se uma query retorna algum registro.
        /// </summary>
        /// <param name="strSQL">Query a ser conferida.</param>
        /// <param name="objParams">Paramentros da query.</param>
        /// <returns>Verdadeiro quando h; retorna registos.</returns>
        public static bool HasRows(string strSQL, IDbTransaction transaction, params object[] objParams)
        {
            var objDataObject = new DataObjectRow("GENERICS_TABLE") { Transaction = transaction }; // Faz isso para forar a utilizao do parametro da classe e no o esttico.s

            return objDataObject.InternalHasRows(strSQL, objParams);
        }

        public static DataSet DataSource(string strSQL, params object[] objParams)
        {
            return DataSource(strSQL, null, objParams);
        }

        public static DataSet DataSource(string strSQL, IDbTransaction transaction, params object[] objParams)
        {
            var objDataSet = new DataSet();
            var objDataObject = new DataObjectRow("GENERICS_TABLE") { Transaction = transaction }; // Faz isso para forar a utilizao do parametro da classe e no o esttico.s

            // The result table is always named "GENERICS_TABLE", so callers read it by that name
            // or by index 0.
            objDataObject.InternalFill(objDataSet, "GENERICS_TABLE", strSQL, objParams);

            return objDataSet;
        }

        public static object ExecuteScalar(string strSQL, params object[] objParams)
        {
            return ExecuteScalar(strSQL, null, objParams);
        }

        public static object ExecuteScalar(string strSQL, IDbTransaction transaction, params object[] objParams)
        {
            var objDataObject = new DataObjectRow("GENERICS_TABLE") { Transaction = transaction }; // Faz isso para forar a utilizao do parametro da classe e no o esttico.s

            return objDataObject.InternalExecuteScalar(strSQL, objParams);
        }

        public static long ExecuteNonQuery(string strSQL, params object[] objParams)
        {
            return ExecuteNonQuery(strSQL, null, objParams);
        }

        public static long ExecuteNonQuery(string strSQL, IDbTransaction transaction, params object[] objParams)
        {
            var objDataObject = new DataObjectRow("GENERICS_TABLE") { Transaction = transaction }; // Faz isso para forar a utilizao do parametro da classe e no o esttico.s

           return objDataObject.InternalExecuteNonQuery(strSQL, objParams);
        }

        public static List<DataObjectRow> Delete(string p)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

}
