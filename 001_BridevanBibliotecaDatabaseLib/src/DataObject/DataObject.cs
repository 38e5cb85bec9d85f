/*
 * Maps database rows to objects whose fields sit in a hashtable keyed by lower-case column name.
 * DataObject builds INSERT, UPDATE, DELETE and SELECT text with "?" placeholders from those fields
 * and its key lists, and every statement goes through Execute. Execute binds the parameters in
 * order and runs on the object's Transaction or on a connection from IntelliConnection. On failure
 * it retries once if RecoverConnection recovers, otherwise it wraps the error in
 * DataObjectException. DataObjectRow is the concrete row type: its static helpers build a
 * throwaway instance only to carry the transaction into the protected Internal methods, and
 * ReadRow copies each result record back into FieldsHash.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib.Factories;
using System.Collections.Generic;
using System.Data.Common;

namespace Bridevan.Biblioteca.DatabaseLib.DataObject
{
    /// <summary>
    /// Error raised by Execute for any failed statement, carrying the command that was running so
    /// the SQL can be shown.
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

        /// <summary>
        /// Joins the fixed base text, the inner error and, when a command is known, its text; e.g.
        /// inner "timeout" and command "SELECT 1" give "DataObject Error\ntimeout\nSQL Error:SELECT
        /// 1".
        /// </summary>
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

        /// <summary>
        /// Execute passes the command after ReplaceParametersSQL has rewritten it, so the SQL shown
        /// is in the provider's parameter form.
        /// </summary>
        public DataObjectException(IDbCommand objCommand, Exception objException)
            : base("DataObject Error", objException)
        {
            _objCommand = objCommand;
        }
    }

    [DataObject(true)]
    public class DataObjectRow : DataObject
    {
        /// <summary>
        /// Stays empty unless the key constructor is used, which reuses the same key array here, so
        /// Insert omits the keys and Update puts them only in the WHERE clause.
        /// </summary>
        private readonly string[] _mstrReadOnlyFields = new string[0];
        private string[] _mstrPrimaryKeyFields = new string[0];

        /// <summary>
        /// No primary key here, so Insert works but Update and Delete throw DataException from
        /// KeyCondition.
        /// </summary>
        public DataObjectRow(string strTableName) : base(strTableName, null) { }

        public DataObjectRow(string strTableName, string[] strPrimaryKeyFields) : base(strTableName, null)
        {
            _mstrPrimaryKeyFields = strPrimaryKeyFields;
            _mstrReadOnlyFields = strPrimaryKeyFields;
        }

        public DataObjectRow()
            : base("GENERIC_TABLE", null)
        {
        }

        /// <summary>
        /// Copies only the table name, so rows produced by the list Select have no keys or
        /// transaction; Update or Delete on them throws.
        /// </summary>
        public override DataObject CreateNew()
        {
            return new DataObjectRow(TableName);
        }

        /// <summary>
        /// A new array of the field names present now, in hashtable order, so later field changes
        /// don't alter it.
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
        /// Lower-casing makes lookups case-insensitive; a field never loaded reads as null.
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

        public static List<DataObjectRow> Select(string strSQL, IDbTransaction transaction, params object[] objParams)
        {
            var objDataObjectRow = new DataObjectRow{Transaction = transaction};

          // SelectInternal returns the very list passed in, so the cast back to
          // List<DataObjectRow> holds.
          return objDataObjectRow.SelectInternal(new List<DataObjectRow>(), strSQL, objParams) as List<DataObjectRow>;
        }

        public static DataObjectRow Select(long lngID, string strTable)
        {
            return Select(lngID, strTable, null);
        }

        /// <summary>
        /// Returns the row only when exactly one record has that id; zero or several give null. The
        /// row is built without keys, so it cannot be updated or deleted as returned.
        /// </summary>
        public static DataObjectRow Select(long lngID, string strTable, IDbTransaction transaction)
        {
            var datObjectRow = new DataObjectRow(strTable) {Transaction = transaction};

            // Puts id in the fields beforehand; ReadRow then overwrites it with the value read
            // from the "id" column.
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

        /// <summary>
        /// Never returns null: with no records the new row simply has no fields, and Keys is empty.
        /// </summary>
        public static DataObjectRow SelectSingle(string strSQL, IDbTransaction transaction, params object[] objParams)
        {
            var objDataObject = new DataObjectRow() {Transaction = transaction};

            return objDataObject.SelectInternal(strSQL, objParams) as DataObjectRow;
        }

        public static void Delete(long lngID, string strTable)
        {
            Delete(lngID, strTable, null);
        }

        /// <summary>
        /// Sets "id" as the key so Delete() builds, e.g. for (7, "T"), "DELETE FROM T WHERE id = ?"
        /// bound to 7.
        /// </summary>
        public static void Delete(long lngID, string strTable, IDbTransaction transaction)
        {
            DataObjectRow objDataObjectRow = new DataObjectRow(strTable)
                                                 {_mstrPrimaryKeyFields = new[] {"id"}, Transaction = transaction};

            objDataObjectRow["id"] = lngID;

            objDataObjectRow.Delete();
        }

        public static void Fill(DataSet objDataSet, string strTable, string strSQL, params object[] objParams)
        {
            Fill(objDataSet, strTable, strSQL, null, objParams);
        }

        /// <summary>
        /// Loads the result into table strTable of objDataSet through a provider data adapter.
        /// </summary>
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

        /// <summary>
        /// The result is in table "GENERICS_TABLE" of a new DataSet.
        /// </summary>
        public static DataSet DataSource(string strSQL, IDbTransaction transaction, params object[] objParams)
        {
            var objDataSet = new DataSet();
            var objDataObject = new DataObjectRow("GENERICS_TABLE") { Transaction = transaction }; // Faz isso para forar a utilizao do parametro da classe e no o esttico.s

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

        /// <summary>
        /// Returns the affected-row count reported by the provider, widened to long.
        /// </summary>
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

    /// <summary>
    /// Base of every table object. The fields live in FieldsHash under lower-case names, as read
    /// from the database; a missing name reads as null. Commands run in Transaction when one is
    /// set, otherwise on a connection taken from IntelliConnection and freed afterwards.
    /// </summary>
    public abstract class DataObject
    {
        /// <summary>
        /// Keys are always lower-case, so columns differing only in case share one entry.
        /// </summary>
        private readonly Hashtable _mobjFieldsHash = new Hashtable();
        private readonly string _mstrTableName;

        protected DataObject(string strTableName, IDbTransaction transaction = null)
        {
            _mstrTableName = strTableName;
            Transaction = transaction;
        }

        protected Hashtable FieldsHash
        {
            get { return _mobjFieldsHash; }
        }

        protected virtual object this[string strField]
        {
            get { return _mobjFieldsHash[strField.ToLower()]; }
            set { _mobjFieldsHash[strField.ToLower()] = value; }
        }

        /// <summary>
        /// Set by PsicoDataObject when a field gets another value; nothing reads it.
        /// </summary>
        public bool HasChanged { get; set; }

        public string TableName
        {
            get { return _mstrTableName; }
        }

        /// <summary>
        /// When set, Execute uses its connection and never retries through RecoverConnection;
        /// commit and rollback stay with the caller.
        /// </summary>
        public IDbTransaction Transaction { get; set; }

        /// <summary>
        /// Called once per record by the list SelectInternal to get an empty object of the right
        /// type.
        /// </summary>
        public abstract DataObject CreateNew();

        /// <summary>
        /// Names are matched without regard to case by Contains.
        /// </summary>
        protected abstract string[] ReadOnlyFields { get; }

        /// <summary>
        /// KeyCondition looks each name up lower-cased in FieldsHash, so a key absent from the
        /// fields binds as DBNull.
        /// </summary>
        protected abstract string[] PrimaryKeyFields { get; }

        /// <summary>
        /// Grava os campos que não são somente leitura. No Firebird as chaves primárias voltam do
        /// banco (RETURNING), então um id gerado por trigger fica no objeto.
        /// </summary>
        public virtual DataObject Insert()
        {
            var objFields = new List<string>();
            var objValues = new List<object>();
            foreach (string strField in FieldsHash.Keys)
            {
                if (!Contains(ReadOnlyFields, strField))
                {
                    objFields.Add(strField);
                    objValues.Add(FieldsHash[strField]);
                }
            }

            // Field names and values are collected in the same pass, so the i-th "?" binds the
            // i-th value. E.g. {nome:"A", id:5} with read-only [id] gives "INSERT INTO T (nome)
            // VALUES (?)" with ["A"]; no writable fields gives "INSERT INTO T DEFAULT VALUES".
            string strSQL = "INSERT INTO " + TableName + (objFields.Count == 0
                ? " DEFAULT VALUES"
                : " (" + string.Join(", ", objFields.ToArray()) + ") VALUES (" + string.Join(", ", objFields.ConvertAll(f => "?").ToArray()) + ")");

            // Only with keys and the Firebird factory are keys read back; on other providers a
            // generated key is not copied into the object.
            if (PrimaryKeyFields.Length > 0 && FactoryManager.Instance.DefaultFactory is FirebirdFactory)
            {
                strSQL += " RETURNING " + string.Join(", ", PrimaryKeyFields);

                Execute(strSQL, objValues.ToArray(), delegate(IDbCommand objCommand)
                {
                    using (IDataReader objReader = objCommand.ExecuteReader())
                    {
                        if (objReader.Read())
                        {
                            // Writes the returned key columns into this object's fields.
                            ReadRow(objReader, this);
                        }
                    }
                    return 0;
                });
            }
            else
            {
                InternalExecuteNonQuery(strSQL, objValues.ToArray());
            }

            return this;
        }

        /// <summary>
        /// Grava os campos que não são somente leitura nem chave, no registro da chave primária.
        /// </summary>
        public virtual DataObject Update()
        {
            // SET values are collected first and KeyCondition appends the key values after them,
            // matching the placeholder order. E.g. {id:5, nome:"B"} with keys [id] gives "UPDATE T
            // SET nome = ? WHERE id = ?" with ["B", 5].
            var objSets = new List<string>();
            var objValues = new List<object>();
            foreach (string strField in FieldsHash.Keys)
            {
                if (!Contains(ReadOnlyFields, strField) && !Contains(PrimaryKeyFields, strField))
                {
                    objSets.Add(strField + " = ?");
                    objValues.Add(FieldsHash[strField]);
                }
            }

            // With nothing to set, no SQL is sent and KeyCondition is not reached, so a keyless
            // object does not throw here.
            if (objSets.Count > 0)
            {
                InternalExecuteNonQuery("UPDATE " + TableName + " SET " + string.Join(", ", objSets.ToArray()) + KeyCondition(objValues), objValues.ToArray());
            }

            return this;
        }

        /// <summary>
        /// Remove o registro da chave primária.
        /// </summary>
        public virtual void Delete()
        {
            var objValues = new List<object>();
            // KeyCondition fills objValues while the SQL string is built, before ToArray reads it.
            InternalExecuteNonQuery("DELETE FROM " + TableName + KeyCondition(objValues), objValues.ToArray());
        }

        /// <summary>
        /// Adiciona a objList um objeto (CreateNew) por registro retornado.
        /// </summary>
        protected virtual IList SelectInternal(IList objList, string strSQL, params object[] objParams)
        {
            // Each record goes into a fresh CreateNew object, so callers can pass a typed list and
            // get it back filled.
            return Execute(strSQL, objParams, delegate(IDbCommand objCommand)
            {
                using (IDataReader objReader = objCommand.ExecuteReader())
                {
                    while (objReader.Read())
                    {
                        objList.Add(ReadRow(objReader, CreateNew()));
                    }
                }
                return objList;
            });
        }

        /// <summary>
        /// Carrega neste objeto o primeiro registro retornado. Sem registros, os campos ficam como
        /// estão.
        /// </summary>
        protected virtual DataObject SelectInternal(string strSQL, params object[] objParams)
        {
            Execute(strSQL, objParams, delegate(IDbCommand objCommand)
            {
                using (IDataReader objReader = objCommand.ExecuteReader())
                {
                    if (objReader.Read())
                    {
                        ReadRow(objReader, this);
                    }
                }
                return 0;
            });
            return this;
        }

        /// <summary>
        /// Carrega o registro de id informado e retorna quantos registros a consulta trouxe.
        /// </summary>
        protected int InternalSelect(long lngID)
        {
            // Counts every matching record but loads only the first, so the caller can tell a
            // missing id from a duplicated one.
            return Execute("SELECT * FROM " + TableName + " WHERE id = ?", new object[] { lngID }, delegate(IDbCommand objCommand)
            {
                int intCount = 0;
                using (IDataReader objReader = objCommand.ExecuteReader())
                {
                    while (objReader.Read())
                    {
                        if (intCount == 0)
                        {
                            ReadRow(objReader, this);
                        }
                        intCount++;
                    }
                }
                return intCount;
            });
        }

        protected void InternalFill(DataSet objDataSet, string strTable, string strSQL, params object[] objParams)
        {
            Execute(strSQL, objParams, delegate(IDbCommand objCommand)
            {
                // The adapter runs the already-bound command; the cast requires the provider's
                // command to derive from DbCommand.
                DbDataAdapter objAdapter = FactoryManager.Instance.DefaultFactory.CreateDbDataAdapter();
                objAdapter.SelectCommand = (DbCommand)objCommand;
                // Fill returns the row count, which InternalFill discards.
                return objAdapter.Fill(objDataSet, strTable);
            });
        }

        protected bool InternalHasRows(string strSQL, params object[] objParams)
        {
            return Execute(strSQL, objParams, delegate(IDbCommand objCommand)
            {
                using (IDataReader objReader = objCommand.ExecuteReader())
                {
                    // The reader is disposed before Execute frees the connection, and only the
                    // first Read decides the result.
                    return objReader.Read();
                }
            });
        }

        protected virtual long InternalExecuteNonQuery(string strSQL, params object[] objParams)
        {
            return Execute(strSQL, objParams, objCommand => (long)objCommand.ExecuteNonQuery());
        }

        protected virtual object InternalExecuteScalar(string strSQL, params object[] objParams)
        {
            return Execute(strSQL, objParams, objCommand => objCommand.ExecuteScalar());
        }

        /// <summary>
        /// Always runs without a transaction, even when called from an object whose Transaction is
        /// set.
        /// </summary>
        protected static object ExecuteScalar(string strSQL, params object[] objParams)
        {
            return DataObjectRow.ExecuteScalar(strSQL, null, objParams);
        }

        protected static long ExecuteNonQuery(string strSQL, params object[] objParams)
        {
            return DataObjectRow.ExecuteNonQuery(strSQL, null, objParams);
        }

        /// <summary>
        /// Case-insensitive membership test, used for both the read-only list and the key list.
        /// </summary>
        private static bool Contains(string[] strFields, string strField)
        {
            foreach (string strItem in strFields)
            {
                if (string.Equals(strItem, strField, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// " WHERE pk1 = ? AND ...", com os valores das chaves acrescentados a objValues.
        /// </summary>
        private string KeyCondition(List<object> objValues)
        {
            // Checked before any SQL is built, so Update and Delete on a keyless table fail
            // without reaching the database.
            if (PrimaryKeyFields.Length == 0)
            {
                throw new DataException("A tabela " + TableName + " não tem chave primária definida");
            }

            var objConditions = new List<string>();
            foreach (string strKey in PrimaryKeyFields)
            {
                objConditions.Add(strKey + " = ?");
                objValues.Add(FieldsHash[strKey.ToLower()]);
            }
            // E.g. keys [a, b] give " WHERE a = ? AND b = ?", with their two values appended after
            // whatever objValues already held.
            return " WHERE " + string.Join(" AND ", objConditions.ToArray());
        }

        private static DataObject ReadRow(IDataRecord objRecord, DataObject objTarget)
        {
            for (int intField = 0; intField < objRecord.FieldCount; intField++)
            {
                // Overwrites same-named fields and keeps the others; a database NULL is stored as
                // DBNull.Value, not null.
                objTarget.FieldsHash[objRecord.GetName(intField).ToLower()] = objRecord.GetValue(intField);
            }
            return objTarget;
        }

        /// <summary>
        /// Monta o comando com os parâmetros "?" na ordem de objParams e o entrega a objAction. Uma
        /// conexão perdida é tentada de novo uma vez quando RecoverConnection a recupera.
        /// </summary>
        private T Execute<T>(string strSQL, object[] objParams, Func<IDbCommand, T> objAction, bool blnRetry = true)
        {
            Factory objFactory = FactoryManager.Instance.DefaultFactory;
            IDbCommand objCommand = objFactory.CreateCommand();
            IntelliConnection objConnection = null;
            try
            {
                if (Transaction != null)
                {
                    objCommand.Connection = Transaction.Connection;
                    objCommand.Transaction = Transaction;
                }
                else
                {
                    objConnection = IntelliConnection.GetFreeConnection();
                    objCommand.Connection = objConnection.Connection;
                }

                // The provider rewrites the "?" placeholders, while parameters are named @p0, @p1…
                // in objParams order, so their order must match the placeholders; a null value
                // becomes DBNull.
                objCommand.CommandText = objFactory.ReplaceParametersSQL(strSQL);
                if (objParams != null)
                {
                    for (int intParam = 0; intParam < objParams.Length; intParam++)
                    {
                        objCommand.Parameters.Add(objFactory.CreateDbParameter("@p" + intParam, objParams[intParam] ?? DBNull.Value));
                    }
                }

                // The action runs while the connection is held, which is why every reader is
                // consumed inside the delegate.
                return objAction(objCommand);
            }
            catch (Exception objException)
            {
                // blnRetry is false on the second call, so recovery is tried at most once; the
                // retry builds a new command and connection, and its own DataObjectException
                // passes straight out.
                if (blnRetry && Transaction == null && RecoverConnection.Instance.TryRecover(objException))
                {
                    return Execute(strSQL, objParams, objAction, false);
                }
                throw new DataObjectException(objCommand, objException);
            }
            finally
            {
                // Runs on success and on failure; a transaction's connection is left open for the
                // transaction's owner.
                objCommand.Dispose();
                if (objConnection != null)
                {
                    objConnection.Free();
                }
            }
        }
    }
}
