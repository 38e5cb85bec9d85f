/*
 * Describes what a database provider must supply to this library: connections, commands, data
 * adapters, typed parameters, SQL dialect fragments and transactions. DataObject and
 * IntelliConnection reach it only through FactoryManager.Instance.DefaultFactory. DataObject
 * creates each command with CreateCommand, rewrites its SQL with ReplaceParametersSQL, binds
 * values with CreateDbParameter and fills data sets with CreateDbDataAdapter. IntelliConnection
 * opens connections from CreateNewConnection and calls ClearAllPools before dropping its own.
 */
using System;
using System.Data;
using System.Data.Common;

namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
    public interface Factory : IDisposable
    {
        IDbConnection Connection
        {
            get;
        }

        string GetConnectionString();

        void ClearAllPools();

        IDbConnection CreateConnection();
        /// <summary>
        /// IntelliConnection calls Open on the result right away, so it expects an unopened
        /// connection.
        /// </summary>
        IDbConnection CreateNewConnection();

        IDbDataAdapter CreateDataAdapter();
        /// <summary>
        /// InternalFill sets the adapter's SelectCommand to a command from CreateCommand cast to
        /// DbCommand, so both must come from the same provider.
        /// </summary>
        DbDataAdapter CreateDbDataAdapter();

        /// <summary>
        /// Execute sets its connection, transaction, text and parameters, then disposes it.
        /// </summary>
        IDbCommand CreateCommand();

        IDbDataParameter CreateDataParameter(string columName, int columnSize, bool isNullable, string columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(string columName, bool isNullable, int columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(string columName, bool isNullable, short columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(string columName, bool isNullable, long columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(string columName, bool isNullable, byte columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(string columName, bool isNullable, float columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(string columName, bool isNullable, double columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(string columName, bool isNullable, decimal columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(string columName, bool isNullable, bool columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(string columName, bool isNullable, DateTime columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(string columName, bool isNullable, TimeSpan columnValue, ParameterDirection direction, DataRowVersion version);

        IDbDataParameter CreateDataParameter(string columName, bool isNullable, byte[] columnValue, ParameterDirection direction, DataRowVersion version);

        DbParameter CreateDbParameter(string name, object value);

        string Like(string field, string condition, bool startFree, bool endFree);

        string OffSet(long intFirstRegister);

        string Limit(long intLimit);

        string ReplaceParametersSQL(string strSql);

        string DatePart(SQLFormat.EnumDatePartType enumDatePartType, string strValue);

        IDbTransaction CreateTransaction();
    }
}
