/*
 * Adapts the Firebird ADO.NET client to the Factory interface that FactoryManager registers for
 * .gdb and .fdb databases. One FbConnection is built from the connection string and shared through
 * CreateConnection and Connection, while CreateNewConnection hands out independent copies with the
 * same string. Dispose and CreateTransaction act on the shared connection. The CreateDataParameter
 * overloads map each CLR type to a Firebird type and name the parameter after its column and row
 * version, and Like, OffSet, Limit and DatePart return Firebird SQL fragments for callers to
 * splice into their SQL.
 */
using System;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;

using FirebirdSql.Data;
using FirebirdSql.Data.FirebirdClient;

namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
    /// <summary>
    /// Summary description for FirebirdFactory.
    /// </summary>
    public class FirebirdFactory : Factory, IDisposable
        {
        /// <summary>
        /// Shared by every caller of CreateConnection and Connection, so opening, closing or
        /// transactions on it affect all of them; Dispose releases it.
        /// </summary>
        protected FbConnection connection = new FbConnection ();
        
        #region Costrutores

        /// <summary>
        /// Client library of the embedded engine off Windows, where no fbembed is unpacked.
        /// </summary>
        public const string UNIX_EMBEDDED_CLIENT_LIBRARY = "libfbclient.so.2";

        public FirebirdFactory (string connectionString)
            {
            // The string is set as given first; only the Unix embedded case below replaces it.
            this.connection.ConnectionString = connectionString;

            // Embedded mode (ServerType=1) loads "fbembed" unless the string names a client
            // library; off Windows that name does not exist, so the system's libfbclient is used.
            // Its pooled attachments hang on detach there, so each connection closes its own.
            FbConnectionStringBuilder builder = new FbConnectionStringBuilder (connectionString);
            if ((Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
                && builder.ServerType == FbServerType.Embedded
                && !Regex.IsMatch (connectionString, @"client\s*library\s*=", RegexOptions.IgnoreCase))
                {
                builder.ClientLibrary = UNIX_EMBEDDED_CLIENT_LIBRARY;
                builder.Pooling = false;
                // The builder writes its own form of the string, so Connection.ConnectionString
                // can differ from the key FactoryManager stored; CreateNewConnection copies this
                // rewritten form.
                this.connection.ConnectionString = builder.ToString ();
                }
            }

        #endregion

        #region Métodos de Interface de Factory

        public string GetConnectionString ()
            {
            // Always empty here, unlike OdbcFactory, which returns the original string.
            return string.Empty;
            }

        public virtual IDbConnection CreateConnection ()
            {
            // Returns the one shared connection, not a new object; CreateNewConnection gives a
            // caller a connection of its own to open and close.
            return connection;
            }

        public virtual IDbConnection CreateNewConnection ()
            {
            FbConnection conn = new FbConnection ();
            // Copies the string of the shared connection, including any client library and pooling
            // changes made by the constructor.
            conn.ConnectionString = this.connection.ConnectionString;
            return conn; ;
            }

        public IDbConnection Connection
            {
            get
                {
                return connection;
                }
            }

        public IDbDataAdapter CreateDataAdapter ()
            {
            return new FbDataAdapter ();
            }

        public DbDataAdapter CreateDbDataAdapter ()
            {
            return new FbDataAdapter ();
            }

        public IDbCommand CreateCommand ()
            {
            return new FbCommand ();
            }

        public IDbDataParameter CreateDataParameter (string columName, int columnSize,
            bool isNullable, string columnValue, ParameterDirection direction, DataRowVersion version)
            {
            // Each parameter is named column plus row version, e.g. column "TITLE" with
            // DataRowVersion.Current gives "TITLECurrent"; commands must refer to that name, and
            // the column and version are also set as source column and source version for data
            // adapter updates.
            FbParameter parameter = new FbParameter (columName + version.ToString (), FbDbType.VarChar, columnSize,
                ParameterDirection.Input, isNullable, 0, 0,
                columName, version, columnValue);
            return parameter;
            }
        public IDbDataParameter CreateDataParameter (string columName, bool isNullable, int columnValue, ParameterDirection direction, DataRowVersion version)
            {
            // Int maps to Integer with size 4 and precision 10; the overloads below follow the
            // same pattern, each with its own Firebird type, size and precision.
            FbParameter parameter = new FbParameter (columName + version.ToString (), FbDbType.Integer, 4,
                ParameterDirection.Input, isNullable, 10, 0,
                columName, version, columnValue);
            return parameter;
            }
        public IDbDataParameter CreateDataParameter (string columName, bool isNullable, long columnValue, ParameterDirection direction, DataRowVersion version)
            {
            FbParameter parameter = new FbParameter (columName + version.ToString (), FbDbType.BigInt, 8,
                ParameterDirection.Input, isNullable, 0, 0,
                columName, version, columnValue);
            return parameter;
            }
        public IDbDataParameter CreateDataParameter (string columName, bool isNullable, short columnValue, ParameterDirection direction, DataRowVersion version)
            {
            FbParameter parameter = new FbParameter (columName + version.ToString (), FbDbType.SmallInt, 2,
                ParameterDirection.Input, isNullable, 5, 0,
                columName, version, columnValue);
            return parameter;
            }

        public IDbDataParameter CreateDataParameter (string columName, bool isNullable, byte columnValue, ParameterDirection direction, DataRowVersion version)
            {
            // Byte and bool share the same mapping: Numeric with size 1 and precision 1.
            FbParameter parameter = new FbParameter (columName + version.ToString (), FbDbType.Numeric, 1,
                ParameterDirection.Input, isNullable, 1, 0,
                columName, version, columnValue);
            return parameter;
            }
        public IDbDataParameter CreateDataParameter (string columName, bool isNullable, bool columnValue, ParameterDirection direction, DataRowVersion version)
            {
            FbParameter parameter = new FbParameter (columName + version.ToString (), FbDbType.Numeric, 1,
                ParameterDirection.Input, isNullable, 1, 0,
                columName, version, columnValue);
            return parameter;
            }

        public IDbDataParameter CreateDataParameter (string columName, bool isNullable, float columnValue, ParameterDirection direction, DataRowVersion version)
            {
            FbParameter parameter = new FbParameter (columName + version.ToString (), FbDbType.Decimal, 8,
                ParameterDirection.Input, isNullable, 10, 0,
                columName, version, columnValue);
            return parameter;
            }
        
        /// <summary>
        /// DateTime maps to TimeStamp and TimeSpan to Time, both with size 0.
        /// </summary>
        public IDbDataParameter CreateDataParameter (string columName, bool isNullable, DateTime columnValue, ParameterDirection direction, DataRowVersion version)
            {
            FbParameter parameter = new FbParameter (columName + version.ToString (), FbDbType.TimeStamp, 0,
                ParameterDirection.Input, isNullable, 10, 0,
                columName, version, columnValue);
            return parameter;
            }
        public IDbDataParameter CreateDataParameter (string columName, bool isNullable, TimeSpan columnValue, ParameterDirection direction, DataRowVersion version)
            {
            FbParameter parameter = new FbParameter (columName + version.ToString (), FbDbType.Time, 0,
                ParameterDirection.Input, isNullable, 10, 0,
                columName, version, columnValue);
            return parameter;
            }
        public IDbDataParameter CreateDataParameter (string columName, bool isNullable, byte[] columnValue, ParameterDirection direction, DataRowVersion version)
            {
            FbParameter parameter = new FbParameter (columName + version.ToString (), FbDbType.Array, 0,
                ParameterDirection.Input, isNullable, 10, 0,
                columName, version, columnValue);
            return parameter;
            }

        public DbParameter CreateDbParameter (string name, object value)
            {
            // Unlike the typed overloads, the type is inferred from the value, and no source
            // column or version is set.
            return new FbParameter (name, value);
            }

        /// <summary>
        /// Replaces every character that is not a letter, a digit or a space with '_', e.g.
        /// "O'BRIEN-2" becomes "O_BRIEN_2". In a SIMILAR TO pattern '_' matches any single
        /// character, so punctuation, '%' and quotes in the search text act as one-character
        /// wildcards, and no apostrophe reaches the quoted literal that Like builds. Accented
        /// letters count as letters and are kept for the accent step.
        /// </summary>
        private string ExtractSymbols (string input)
            {
            StringBuilder sb = new StringBuilder ();
            foreach (char c in input)
                {
                if ((!char.IsNumber (c)) && (!char.IsLetter (c)) && (c != ' '))
                    {
                    sb.Append ("_");
                    }
                else
                    {
                    sb.Append (c);
                    }
                }
            return sb.ToString ();
            }
        public string Like (string field, string condition, bool startFree, bool endFree)
            {
            // The wildcards are added after FormatLikeValue, so they are the only '%' in the
            // pattern. Example: condition "ab-c" with startFree false and endFree true becomes
            // "AB_C" before SQLFormat.ToAccentInsensitive, and the pattern is that result followed
            // by '%', matching values that start with it.
            string strLIKE = string.Format ("{0}{1}{2}",
                startFree ? "%" : "",
                FormatLikeValue (condition),
                endFree ? "%" : "");
            
            // SIMILAR TO must match the whole value, so without startFree or endFree the column
            // must match the pattern exactly. Both sides are uppercased to make the match
            // case-insensitive. Joined to '' the column is text of the connection's character set,
            // like the pattern: a number alone becomes ASCII text, to which the pattern's accented
            // letters can't be transliterated.
            string strResult = string.Format ("UPPER({0} || '') SIMILAR TO '{1}'", field, strLIKE);
            return strResult;
            }

        private string FormatLikeValue (string likeValue)
            {
            // Uppercasing comes first so that the pattern can match the UPPER applied to the
            // column in Like; symbols are replaced next, then the accent step runs. A null
            // condition throws at ToUpper.
            string value = likeValue.ToUpper ();
            value = ExtractSymbols (value);
            value = SQLFormat.ToAccentInsensitive (value);
            return value;
            }

        public virtual void Dispose ()
            {
            // Locks on the shared connection object rather than on FactoryManager.ConnectionMutex
            // as OdbcFactory does; afterwards the connection handed out by CreateConnection and
            // Connection can no longer be used.
            lock (connection)
                {
                connection.Dispose ();
                }
            }

        /// <summary>
        /// OffSet(20) gives "SKIP 20"; in a Firebird SELECT this clause goes after FIRST, as in
        /// SELECT FIRST 10 SKIP 20.
        /// </summary>
        public string OffSet (long intFirstRegister)
            {
            return string.Format ("SKIP {0}", intFirstRegister);
            }

        public string Limit (long intLimit)
            {
            // Limit(10) gives "FIRST 10", which must follow SELECT directly and come before SKIP.
            return string.Format ("FIRST {0}", intLimit);
            }

        public string ReplaceParametersSQL (string strSql)
            {
            return strSql;
            }

        public string DatePart (SQLFormat.EnumDatePartType enumDatePartType, string strValue)
            {
            switch (enumDatePartType)
                {
                // Each part becomes an EXTRACT around the given expression, e.g. Month with
                // "DUE_DATE" gives "extract(month from DUE_DATE)".
                case SQLFormat.EnumDatePartType.Year: return string.Format ("extract(year  from {0})", strValue);
                case SQLFormat.EnumDatePartType.Month: return string.Format ("extract(month from {0})", strValue);
                case SQLFormat.EnumDatePartType.Day: return string.Format ("extract(day from {0})", strValue);
                case SQLFormat.EnumDatePartType.Hour: return string.Format ("extract(hour from {0})", strValue);
                case SQLFormat.EnumDatePartType.Minute: return string.Format ("extract(minute from {0})", strValue);
                case SQLFormat.EnumDatePartType.Second: return string.Format ("extract(second from {0})", strValue);
                // An unknown part does not throw; the text " ( extract error ) " is returned and
                // ends up in the SQL instead.
                default: return " ( extract error ) ";
                }
            } 
       
        public IDbDataParameter CreateDataParameter(string columName, bool isNullable, double columnValue, ParameterDirection direction, DataRowVersion version)
            {
            // Double and decimal use the same Decimal mapping as float: size 8, precision 10,
            // scale 0.
            FbParameter parameter = new FbParameter (columName + version.ToString (), FbDbType.Decimal, 8,
                ParameterDirection.Input, isNullable, 10, 0,
                columName, version, columnValue);
            return parameter;
            }

        public IDbDataParameter CreateDataParameter(string columName, bool isNullable, decimal columnValue, ParameterDirection direction, DataRowVersion version)
            {
            FbParameter parameter = new FbParameter(columName + version.ToString(), FbDbType.Decimal, 8,
                ParameterDirection.Input, isNullable, 10, 0,
                columName, version, columnValue);
            return parameter;
            }
    
        #endregion

        public IDbTransaction CreateTransaction ()
            {
            // Starts the transaction on the shared connection, which must already be open because
            // nothing here opens it; the transaction is tied to that connection, not to any made
            // by CreateNewConnection.
            return this.Connection.BeginTransaction ();
            }

        /// <summary>
        /// Limpar o POOL de conexões
        /// </summary>
        public void ClearAllPools ()
            {
            // FbConnection.ClearAllPools is static, so it empties the pools of every Firebird
            // connection in the process, not only this factory's.
            FbConnection.ClearAllPools ();
            }
        }
    }
