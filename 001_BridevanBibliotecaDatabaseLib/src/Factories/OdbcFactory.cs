/*
 * Adapts the .NET ODBC client to the Factory interface; FactoryManager installs it for connection
 * strings whose driver is PostgreSQL. One OdbcConnection is built from the string and shared, its
 * info messages are printed to the console, and CreateNewConnection gives independent copies.
 * Parameters are built as in FirebirdFactory but with ODBC types, and Like emits a plain LIKE with
 * doubled quotes. Paging, date parts, transactions and untyped parameters throw. Dispose holds
 * FactoryManager.ConnectionMutex while it disposes the shared connection.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Odbc;
using System.Data.Common;

namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
	public class OdbcFactory: Factory, IDisposable
	{
        /// <summary>
        /// Holds the string exactly as given to the constructor, returned by GetConnectionString;
        /// it is never rewritten.
        /// </summary>
        private readonly string _connectionString;
        private readonly OdbcConnection _connection = new OdbcConnection ();

		public OdbcFactory (string connectionString)
		{
            _connection.ConnectionString = connectionString;
            // Notices and warnings raised on the shared connection go to HandleInfoEvents;
            // connections from CreateNewConnection copy only the string and get no such handler.
            _connection.InfoMessage += new OdbcInfoMessageEventHandler (this.HandleInfoEvents);

            if (_connectionString == null)
                {
                _connectionString = (string)connectionString.Clone ();
                }
        }

        public string GetConnectionString ()
        {
            return _connectionString;
        }

        public void HandleInfoEvents (object sender, OdbcInfoMessageEventArgs e)
        {
            // Prints one block per ODBC error in the event, with its message, SQLState and native
            // code; nothing is logged elsewhere or rethrown.
            Console.WriteLine ("An event was thrown");
            foreach (OdbcError err in e.Errors)
            {
                Console.WriteLine ("Errors: " + err.Message);
                Console.WriteLine ("SQLState: " + err.SQLState);
                Console.WriteLine ("Native: " + err.NativeError);
            }
        }

        public virtual IDbConnection CreateConnection()
		{
            // The same connection object every time, so callers share its open state.
            return _connection;
		}

		public IDbConnection CreateNewConnection ()
		{
			OdbcConnection conn = new OdbcConnection();
			conn.ConnectionString = _connection.ConnectionString;
			return conn;
		}

        public IDbConnection Connection
        {
            get
            {
                return _connection;
            }
        }

		public IDbDataAdapter CreateDataAdapter()
		{
			return new OdbcDataAdapter();
		}

        public DbDataAdapter CreateDbDataAdapter()
        {
            return new OdbcDataAdapter();
        }
		
		public IDbCommand CreateCommand()
		{
			return new OdbcCommand();
		}

		public IDbDataParameter CreateDataParameter(string columName, int columnSize,
			bool isNullable, string columnValue, ParameterDirection direction, DataRowVersion version)
		{
			// Parameters are named column plus row version, e.g. "TITLEOriginal" for
			// DataRowVersion.Original, as in FirebirdFactory.
			OdbcParameter parameter = new OdbcParameter(columName + version.ToString(), OdbcType.VarChar  , columnSize,
				ParameterDirection.Input, isNullable, 0, 0,
				columName, version, columnValue);
			return parameter;
		}
		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, int columnValue, ParameterDirection direction, DataRowVersion version)
		{
			OdbcParameter parameter = new OdbcParameter(columName + version.ToString(), OdbcType.Int, 4,
				ParameterDirection.Input, isNullable, 10, 0,
				columName, version, columnValue);
			return parameter;
		}
        public IDbDataParameter CreateDataParameter(string columName, bool isNullable, long columnValue, ParameterDirection direction, DataRowVersion version)
        {
            OdbcParameter parameter = new OdbcParameter(columName + version.ToString(), OdbcType.BigInt, 8,
                ParameterDirection.Input, isNullable, 0, 0,
                columName, version, columnValue);
            return parameter;
        }
		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, bool columnValue, ParameterDirection direction, DataRowVersion version)
		{
			// Bool maps to Bit here and byte to TinyInt, whereas FirebirdFactory uses Numeric for
			// both.
			OdbcParameter parameter = new OdbcParameter(columName + version.ToString(), OdbcType.Bit, 1,
				ParameterDirection.Input, isNullable, 10, 0,
				columName, version, columnValue);
			return parameter;
		}
		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, short columnValue, ParameterDirection direction, DataRowVersion version)
		{
			OdbcParameter parameter = new OdbcParameter(columName + version.ToString(), OdbcType.SmallInt, 2,
				ParameterDirection.Input, isNullable, 5, 0,
				columName, version, columnValue);
			return parameter;
		}
		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, byte columnValue, ParameterDirection direction, DataRowVersion version)
		{
			OdbcParameter parameter = new OdbcParameter(columName + version.ToString(), OdbcType.TinyInt, 1,
				ParameterDirection.Input, isNullable, 1, 0,
				columName, version, columnValue);
			return parameter;
		}

		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, float columnValue, ParameterDirection direction, DataRowVersion version)
		{
			// Float, double and decimal all map to Decimal with size 8, precision 10 and scale 0.
			OdbcParameter parameter = new OdbcParameter(columName + version.ToString(), OdbcType.Decimal, 8,
				ParameterDirection.Input, isNullable, 10, 0,
				columName, version, columnValue);
			return parameter;
		}
		
		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, System.DateTime columnValue, ParameterDirection direction, DataRowVersion version)
		{
			OdbcParameter parameter = new OdbcParameter(columName + version.ToString(), OdbcType.DateTime, 0,
				ParameterDirection.Input, isNullable, 10, 0,
				columName, version, columnValue);
			return parameter;
		}
		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, System.TimeSpan columnValue, ParameterDirection direction, DataRowVersion version)
		{
			OdbcParameter parameter = new OdbcParameter(columName + version.ToString(), OdbcType.Time, 0,
				ParameterDirection.Input, isNullable, 10, 0,
				columName, version, columnValue);
			return parameter;
		}
		public IDbDataParameter CreateDataParameter(string columName, bool isNullable, byte[] columnValue, ParameterDirection direction, DataRowVersion version)
		{
			OdbcParameter parameter = new OdbcParameter(columName + version.ToString(), OdbcType.Binary, 0,
				ParameterDirection.Input, isNullable, 10, 0,
				columName, version, columnValue);
			return parameter;
		}

        public DbParameter CreateDbParameter (string name, object value)
            {
            // Untyped parameters are not offered for ODBC; only the typed CreateDataParameter
            // overloads work.
            throw new System.NotSupportedException ();
            }

        /// <summary>
        /// Builds "field like  '...' " with an optional '%' on either side. Unlike FirebirdFactory
        /// there is no uppercasing, so case sensitivity is whatever the database applies, and
        /// symbols in the condition are not replaced.
        /// </summary>
        public string Like (string field, string condition, bool startFree, bool endFree)
		{	
			StringBuilder strResult = new StringBuilder();
			strResult.Append (field);
			strResult.Append (" like ");
			strResult.Append (" '");
			
			if (startFree)
			{
				strResult.Append ("%");
			}
			
			string value = SQLFormat.ToAccentInsensitive(condition);
			if (value != null)
			{
				// Each ' is doubled so it stays inside the quoted literal, e.g. o'neil is written
				// as o''neil; if the accent step returns null, nothing is appended and the pattern
				// holds only the wildcards.
				value = value.Replace ("'", "''");
			}
			strResult.Append (value);
			
			if (endFree)
			{
				strResult.Append ("%");
			}
			
			strResult.Append ("' ");
			
			return strResult.ToString ();
		}

        public void Dispose ()
            {
            try
                {
                // Waits without a timeout on the named mutex, which any process opening the same
                // name also shares, so disposal is serialized with every other holder; the finally
                // block releases it on this same thread even when Dispose throws.
                FactoryManager.ConnectionMutex.WaitOne ();
                _connection.Dispose ();
                }
            finally
                {
                FactoryManager.ConnectionMutex.ReleaseMutex ();
                }
            }

        public string OffSet (long intFirstRegister)
            {
            // Paging is not available for ODBC: OffSet and Limit both throw, so no SKIP or FIRST
            // style clause can come from this factory.
            throw new System.Exception ("The method or operation is not implemented.");
            }

        public string Limit (long intLimit)
            {
            throw new System.Exception ("The method or operation is not implemented.");
            }

        public string ReplaceParametersSQL (string strSql)
            {
            return strSql;
            }

        public string DatePart (SQLFormat.EnumDatePartType enumDatePartType, string strValue)
            {
            throw new System.NotSupportedException ();
            }
        public IDbDataParameter CreateDataParameter(string columName, bool isNullable, double columnValue, ParameterDirection direction, DataRowVersion version)
        {
            OdbcParameter parameter = new OdbcParameter(columName + version.ToString(), OdbcType.Decimal, 8,
                ParameterDirection.Input, isNullable, 10, 0,
                columName, version, columnValue);
            return parameter;
        }

        public IDbDataParameter CreateDataParameter(string columName, bool isNullable, decimal columnValue, ParameterDirection direction, DataRowVersion version)
        {
            OdbcParameter parameter = new OdbcParameter(columName + version.ToString(), OdbcType.Decimal, 8,
                ParameterDirection.Input, isNullable, 10, 0,
                columName, version, columnValue);
            return parameter;
        }

        public IDbTransaction CreateTransaction ()
            {
            // CreateTransaction always throws here, and ClearAllPools below does nothing, leaving
            // ODBC pools as they are.
            throw new System.NotSupportedException ();
            }
        /// <summary>
        /// Limpar o POOL de conexões
        /// </summary>
        public void ClearAllPools ()
            {
            }
        }
	}
