/*
 * Builds OLE DB connections, commands, adapters, parameters and Jet SQL fragments around one
 * OleDbConnection that is created with the factory and shared by Connection, CreateConnection and
 * CreateTransaction. CreateNewConnection gives out separate connections that use the same string.
 * The typed CreateDataParameter overloads all go through CreateParameter, which pairs each .NET
 * type with an OleDbType, a size and a precision. Like and Limit return text for the caller to
 * splice into a statement, while OffSet and DatePart throw NotSupportedException. Dispose disposes
 * only the shared connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text;

namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
  /// <summary>
  /// Factory over System.Data.OleDb, used for Jet/Access, MSDASQL and SQLOLEDB strings. The
  /// OLE DB providers exist only on Windows.
  /// </summary>
  public class OleDbFactory : Factory, IDisposable
  {
    /// <summary>
    /// The one connection the factory owns; whatever a caller does to the object returned by
    /// Connection or CreateConnection, such as opening, closing or disposing it, happens to every
    /// other user of the factory.
    /// </summary>
    protected OleDbConnection connection = new OleDbConnection();

    public OleDbFactory(string connectionString)
    {
      connection.ConnectionString = connectionString;
    }

    public string GetConnectionString()
    {
      return connection.ConnectionString;
    }

    public IDbConnection Connection
    {
      get { return connection; }
    }

    public virtual IDbConnection CreateConnection()
    {
      return connection;
    }

    /// <summary>
    /// Each call returns a new, unopened connection owned by the caller, so work on it does not
    /// touch the shared connection's state or transaction.
    /// </summary>
    public IDbConnection CreateNewConnection()
    {
      return new OleDbConnection(connection.ConnectionString);
    }

    public IDbDataAdapter CreateDataAdapter()
    {
      return new OleDbDataAdapter();
    }

    public DbDataAdapter CreateDbDataAdapter()
    {
      return new OleDbDataAdapter();
    }

    public IDbCommand CreateCommand()
    {
      return new OleDbCommand();
    }

    /// <summary>
    /// The parameter name is the column name plus the row version, so "Id" with
    /// DataRowVersion.Original becomes "IdOriginal"; the current and original values of one column
    /// can then sit in the same command. SourceColumn and SourceVersion let a data adapter take the
    /// value from the row, scale is always 0 and the direction is always Input.
    /// </summary>
    private IDbDataParameter CreateParameter(string columName, OleDbType type, int size, bool isNullable, byte precision, object columnValue, DataRowVersion version)
    {
      return new OleDbParameter(columName + version.ToString(), type, size,
        ParameterDirection.Input, isNullable, precision, 0,
        columName, version, columnValue);
    }

    /// <summary>
    /// Strings map to VarChar with the caller's size; every other overload below sets its own fixed
    /// size and precision.
    /// </summary>
    public IDbDataParameter CreateDataParameter(string columName, int columnSize, bool isNullable, string columnValue, ParameterDirection direction, DataRowVersion version)
    {
      return CreateParameter(columName, OleDbType.VarChar, columnSize, isNullable, 0, columnValue, version);
    }

    public IDbDataParameter CreateDataParameter(string columName, bool isNullable, int columnValue, ParameterDirection direction, DataRowVersion version)
    {
      return CreateParameter(columName, OleDbType.Integer, 4, isNullable, 10, columnValue, version);
    }

    public IDbDataParameter CreateDataParameter(string columName, bool isNullable, short columnValue, ParameterDirection direction, DataRowVersion version)
    {
      return CreateParameter(columName, OleDbType.SmallInt, 2, isNullable, 5, columnValue, version);
    }

    public IDbDataParameter CreateDataParameter(string columName, bool isNullable, long columnValue, ParameterDirection direction, DataRowVersion version)
    {
      return CreateParameter(columName, OleDbType.BigInt, 8, isNullable, 0, columnValue, version);
    }

    public IDbDataParameter CreateDataParameter(string columName, bool isNullable, byte columnValue, ParameterDirection direction, DataRowVersion version)
    {
      return CreateParameter(columName, OleDbType.UnsignedTinyInt, 1, isNullable, 1, columnValue, version);
    }

    public IDbDataParameter CreateDataParameter(string columName, bool isNullable, float columnValue, ParameterDirection direction, DataRowVersion version)
    {
      return CreateParameter(columName, OleDbType.Single, 4, isNullable, 10, columnValue, version);
    }

    public IDbDataParameter CreateDataParameter(string columName, bool isNullable, double columnValue, ParameterDirection direction, DataRowVersion version)
    {
      return CreateParameter(columName, OleDbType.Double, 8, isNullable, 10, columnValue, version);
    }

    public IDbDataParameter CreateDataParameter(string columName, bool isNullable, decimal columnValue, ParameterDirection direction, DataRowVersion version)
    {
      return CreateParameter(columName, OleDbType.Decimal, 8, isNullable, 10, columnValue, version);
    }

    public IDbDataParameter CreateDataParameter(string columName, bool isNullable, bool columnValue, ParameterDirection direction, DataRowVersion version)
    {
      return CreateParameter(columName, OleDbType.Boolean, 1, isNullable, 1, columnValue, version);
    }

    public IDbDataParameter CreateDataParameter(string columName, bool isNullable, DateTime columnValue, ParameterDirection direction, DataRowVersion version)
    {
      return CreateParameter(columName, OleDbType.Date, 0, isNullable, 10, columnValue, version);
    }

    public IDbDataParameter CreateDataParameter(string columName, bool isNullable, TimeSpan columnValue, ParameterDirection direction, DataRowVersion version)
    {
      return CreateParameter(columName, OleDbType.DBTime, 0, isNullable, 10, columnValue, version);
    }

    public IDbDataParameter CreateDataParameter(string columName, bool isNullable, byte[] columnValue, ParameterDirection direction, DataRowVersion version)
    {
      return CreateParameter(columName, OleDbType.VarBinary, 0, isNullable, 10, columnValue, version);
    }

    public DbParameter CreateDbParameter(string name, object value)
    {
      return new OleDbParameter(name, value);
    }

    /// <summary>
    /// Produces "field like '...' " with single quotes doubled before ToAccentInsensitive runs;
    /// Like("Nome", "d'a", true, true) gives "Nome like '%" + ToAccentInsensitive("d''a") + "%' ".
    /// The trailing space lets the caller append the next clause directly.
    /// </summary>
    public string Like(string strField, string strCondition, bool blnStartFree, bool blnEndFree)
    {
      StringBuilder sbRet = new StringBuilder();
      sbRet.Append(strField).Append(" like '");
      if (blnStartFree)
      {
        sbRet.Append("%");
      }
      sbRet.Append(SQLFormat.ToAccentInsensitive(strCondition.Replace("'", "''")));
      if (blnEndFree)
      {
        sbRet.Append("%");
      }
      sbRet.Append("' ");
      return sbRet.ToString();
    }

    public string OffSet(long intFirstRegister)
    {
      // Jet has no way to skip rows.
      throw new NotSupportedException();
    }

    /// <summary>
    /// Returns only "TOP n", for example "TOP 10"; the caller has to place it right after SELECT.
    /// </summary>
    public string Limit(long intLimit)
    {
      return string.Format("TOP {0}", intLimit);
    }

    /// <summary>
    /// Returns the SQL as given, so parameter markers reach the provider unchanged.
    /// </summary>
    public string ReplaceParametersSQL(string strSql)
    {
      return strSql;
    }

    public string DatePart(SQLFormat.EnumDatePartType enumDatePartType, string strValue)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Begins the transaction on the shared connection, which has to be open already; commands
    /// meant to join it must use that same connection.
    /// </summary>
    public IDbTransaction CreateTransaction()
    {
      return connection.BeginTransaction();
    }

    public void ClearAllPools()
    {
      // Marks the OLE DB object pool as releasable once the last underlying connection is
      // released; it does not close the shared connection.
      OleDbConnection.ReleaseObjectPool();
    }

    public virtual void Dispose()
    {
      // Locks the connection instance so that disposal does not overlap with other code holding a
      // lock on the same object.
      lock (connection)
      {
        connection.Dispose();
      }
    }
  }
}
