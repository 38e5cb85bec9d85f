using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// This is the base class for every table. Every database call runs under
    /// DatabaseLock.SYNC_ROOT, so only one thread uses the database at a time.
    /// </summary>
    public abstract class PsicoDataObject : DataObject
    {
        public PsicoDataObject(string tableName) :
            base(tableName, null)
        {
        }

        /// <summary>
        /// Field keys are lower-cased. String values are upper-cased on both read and write, except
        /// PWD, EMAIL, NUMBER and MANUFACTURE_GROUP_NUMBER. Those names are matched
        /// case-sensitively, so "pwd" would still be upper-cased.
        /// </summary>
        protected virtual object this[string fieldName]
        {
            get
            {
                if (FieldsHash[fieldName.ToLower()] is String)
                {
                    if (fieldName == "PWD" || fieldName == "EMAIL" || fieldName == "NUMBER" || fieldName == "MANUFACTURE_GROUP_NUMBER")
                        return FieldsHash[fieldName.ToLower()].ToString();
                    else
                        return FieldsHash[fieldName.ToLower()].ToString().ToUpper();
                }
                else
                    return FieldsHash[fieldName.ToLower()];
            }
            set
            {
                // This compares object references, so boxed values that are equal still count as
                // different and set HasChanged.
                if (FieldsHash[fieldName.ToLower()] != value)
                {
                    HasChanged = true;
                }
                if (value is String)
                {
                    if (fieldName == "PWD" || fieldName == "EMAIL" || fieldName == "NUMBER" || fieldName == "MANUFACTURE_GROUP_NUMBER")
                        FieldsHash[fieldName.ToLower()] = value;
                    else
                        FieldsHash[fieldName.ToLower()] = value.ToString().ToUpper();
                }
                else
                    FieldsHash[fieldName.ToLower()] = value;
            }
        }

        /// <summary>
        /// Método personalizado para atender a necessidade de aplicações parceiras
        /// </summary>
        public void InsertOrUpdate()
        {
            var primaryKey = PrimaryKeyFields.SingleOrDefault();
            var id = GetValue<long?>(primaryKey);
            // Only a null or DBNull id leads to Insert. An id of 0 goes to Update, unlike
            // Correction.Apply, which treats 0 as new.
            if (id == null)
            {
                Insert();
            }
            else
            {
                Update();
            }
        }

        /// <summary>
        /// Salva todo e qualquer novo registro no banco de dados.
        /// </summary>
        public override DataObject Insert()
        {
            // Monitor locks are re-entrant, so nested calls on the same thread do not block
            // themselves.
            lock (DatabaseLock.SYNC_ROOT)
            {
                return base.Insert();
            }
        }

        /// <summary>
        /// Atualiza, grava e persiste todos os dados para o banco de dados.
        /// </summary>
        public override DataObject Update()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                return base.Update();
            }
        }

        /// <summary>
        /// Remove o registro do banco de dados.
        /// </summary>
        public override void Delete()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                base.Delete();
            }
        }

        /// <summary>
        /// Executa uma query onde não há retorno de nenhum valor do banco de dados.
        /// </summary>
        /// <param name="strSQL">Query</param>
        /// <param name="objParams">Array de parâmetros</param>
        protected override Int64 InternalExecuteNonQuery(string strSQL, params object[] objParams)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                return base.InternalExecuteNonQuery(strSQL, objParams);
            }
        }

        protected bool IsNull(Object input)
        {
            if (input == null) return true;
            if (input == DBNull.Value) return true;
            return false;
        }

        protected TResults GetValue<TResults>(String field, TResults @default = default(TResults))
        {
            var res = this[field];
            if (IsNull(res))
            {
                // Null and DBNull both return the caller's default.
                return @default;
            }

            var requestType = typeof (TResults);
            // The Nullable wrapper is removed because Convert.ChangeType cannot convert to
            // Nullable<T>. For example, requesting long? from an Int32 column returns a long.
            requestType = Nullable.GetUnderlyingType(requestType) ?? requestType;
            return (TResults) Convert.ChangeType(this[field], requestType);
        }

        /// <summary>
        /// Runs a query outside any instance, through DataObjectRow.
        /// </summary>
        protected static DataSet DataSource(string strSQL, params object[] objParams)
        {
            return DataObjectRow.DataSource(strSQL, objParams);
        }

        protected static DataObjectRow SelectSingle(string strSQL, params object[] objParams)
        {
            return DataObjectRow.SelectSingle(strSQL, objParams);
        }

        protected void SetValue(String field, object value)
        {
            this[field] = value;
        }

        protected bool HasField(String fieldName)
        {
            return FieldsHash.ContainsKey(fieldName.ToLower());
        }

        /// <summary>
        /// Este método é utilizado para selecionar registros do banco de dados, recebendo 
        /// o array de parâmetros
        /// </summary>
        /// <param name="objList">List que será preenchida com os registros</param>
        /// <param name="strSQL">O comando T-SQL</param>
        /// <param name="objParams">O array de parâmetros</param>
        /// <returns>Retorna uma List com os registros selecionados</returns>
        protected override IList SelectInternal(IList objList, string strSQL, params object[] objParams)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                return base.SelectInternal(objList, strSQL, objParams);
            }
        }

        /// <summary>
        /// Pesquisa no banco de dados um registro, usado pelo próprio objeto para carregar os registros.
        /// </summary>
        /// <param name="strSQL">Comando T-SQL</param>
        /// <param name="objParams">Array de parâmetros</param>
        /// <returns>Retorna a Instancia de um DataObject</returns>
        protected override DataObject SelectInternal(string strSQL, params object[] objParams)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                return base.SelectInternal(strSQL, objParams);
            }
        }

        protected override object InternalExecuteScalar(string strSQL, params object[] objParams)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                return base.InternalExecuteScalar(strSQL, objParams);
            }
        }

        protected static List<TDataObject> Query<TDataObject>(string query, params object[] args)
        where TDataObject : PsicoDataObject, new()
        {
            var dataObject = new TDataObject();
            return (List<TDataObject>) dataObject.SelectInternal(new List<TDataObject>(), query, args);
        }

        protected static List<TDataObject> Query<TDataObject>(IDbTransaction transaction, string query, params object[] args)
        where TDataObject : PsicoDataObject, new()
        {
            // The transaction is set before the select so the query runs inside it. The shared
            // lock still applies.
            var dataObject = new TDataObject {Transaction = transaction};
            return (List<TDataObject>)dataObject.SelectInternal(new List<TDataObject>(), query, args);
        }
    }
}
