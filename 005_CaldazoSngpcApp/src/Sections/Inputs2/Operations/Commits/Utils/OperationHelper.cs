/*
 * Runs the insert or update statement for one model row inside a Firebird transaction. Callers
 * build it with the model, a lambda naming its nullable id property and the transaction, then set
 * the SQL through the chainable setters and call Execute. After an insert, the scalar the
 * statement returns is written into that id property, so a later Auto run on the same model
 * updates.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using FirebirdSql.Data.FirebirdClient;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Base;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Utils
{
    /// <summary>
    /// Saves one row of a model: the insert SQL ends in RETURNING ID and the new id is written to
    /// the model's id property; the update SQL runs as given.
    /// </summary>
    public class OperationHelper<TModel, TKey> where TKey : struct
    {
        private readonly TModel _model;
        private readonly PropertyInfo _idProperty;
        private readonly FbTransaction _transaction;

        private string _insertSql;
        private object[] _insertArgs;
        private string _updateSql;
        private object[] _updateArgs;

        public OperationHelper(TModel model, Expression<Func<TModel, TKey?>> idProperty, FbTransaction transaction)
        {
            _model = model;
            // The lambda must be a plain property access such as m => m.Id; any other body fails
            // these casts with InvalidCastException.
            _idProperty = (PropertyInfo)((MemberExpression)idProperty.Body).Member;
            _transaction = transaction;
        }

        public OperationHelper<TModel, TKey> SetInsertSql(string sql, params object[] args)
        {
            _insertSql = sql;
            _insertArgs = args;
            return this;
        }

        public OperationHelper<TModel, TKey> SetUpdateSql(string sql, params object[] args)
        {
            _updateSql = sql;
            _updateArgs = args;
            return this;
        }

        public void Execute(ModelRoles role)
        {
            // Insert maps to Insert; every other role maps to Update.
            Execute(role == ModelRoles.Insert ? HelperExecuteTypes.Insert : HelperExecuteTypes.Update);
        }

        /// <summary>
        /// A step whose SQL was not given does nothing.
        /// </summary>
        public void Execute(HelperExecuteTypes type)
        {
            // Auto decides by the id: null means insert, and any value means update.
            if (type == HelperExecuteTypes.Auto)
                type = _idProperty.GetValue(_model, null) == null ? HelperExecuteTypes.Insert : HelperExecuteTypes.Update;

            // Example: Id is null, Auto is chosen and the insert returns 42, so Id becomes 42.
            if (type == HelperExecuteTypes.Insert && _insertSql != null)
                _idProperty.SetValue(_model, _transaction.ExecuteScalar<TKey?>(_insertSql, _insertArgs), null);
            else if (type == HelperExecuteTypes.Update && _updateSql != null)
                _transaction.ExecuteNonQuery(_updateSql, _updateArgs);
        }
    }
}
