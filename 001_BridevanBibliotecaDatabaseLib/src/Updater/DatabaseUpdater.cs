/*
 * Applies numbered schema changes once each and records the highest applied number in
 * UPDATE_TABLE. The single instance is built in the static constructor, which makes sure the table
 * and its DATABASE_VERSION column exist and reads the stored number, so a failure there surfaces
 * as a type initialization error on first use. Callers then call AddSQL, AddSQLFromFile1,
 * AddMethod or AddSQLFromRes in ascending order; each runs its change only when its number is
 * above the stored one, then writes that number back. StartUpdate, EndUpdate and CanUpdate keep an
 * updating flag and a timestamp in the same table, so callers can see whether another update is
 * running, treating one older than ten minutes as over.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Bridevan.Biblioteca.DatabaseLib.Util;

namespace Bridevan.Biblioteca.DatabaseLib.Updater
{
    public class DatabaseUpdater
    {
        private const string MstrDatabaseUpdateTable = "UPDATE_TABLE";
        private const string MstrVersionField = "DATABASE_VERSION";
        /// <summary>
        /// The highest version applied. It is read from the table at start and raised after each
        /// applied step, and every Add method compares its number against it.
        /// </summary>
        private long _mlngVersionField;
        /// <summary>
        /// Counts each Add call whether or not its step runs; ResetCount overwrites it.
        /// </summary>
        private long _mlngVersionCount;

        /// <summary>
        /// A code step for AddMethod; it takes and returns nothing, so it must reach the database
        /// on its own.
        /// </summary>
        public delegate void SQLMethod();

        private DatabaseUpdater()
        {
            if (!Initialize())
            {
                throw new Exception("Não foi possível criar inicializar o sistema de atualizacao do banco de dados");
            }
        }

        private static DatabaseUpdater mobjSingleton;

        /// <summary>
        /// Runs once, before the type is first used; an exception from Initialize comes out wrapped
        /// in TypeInitializationException and leaves the type unusable for the rest of the process.
        /// </summary>
        static DatabaseUpdater()
        {
            mobjSingleton = new DatabaseUpdater();
        }

        public static DatabaseUpdater Instance
        {
            get { return mobjSingleton; }
        }

        /// <summary>
        /// Matches a whole statement of the form update rdb$relation_fields set rdb$null_flag =
        /// null where rdb$field_name = 'F' and rdb$relation_name = 'T', in any case, with optional
        /// parentheses and an optional trailing semicolon. Names must be word characters, and the
        /// field condition must come before the table condition.
        /// </summary>
        private static readonly System.Text.RegularExpressions.Regex NullFlagUpdate = new System.Text.RegularExpressions.Regex(
            @"^\s*update\s+rdb\$relation_fields\s+set\s+rdb\$null_flag\s*=\s*null\s+where\s*\(?\s*rdb\$field_name\s*=\s*'(?<field>\w+)'\s*\)?\s+and\s*\(?\s*rdb\$relation_name\s*=\s*'(?<table>\w+)'\s*\)?\s*;?\s*$",
            System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        /// <summary>
        /// Firebird 3 refuses writes to its system tables, so the old way of making a column
        /// nullable (clearing RDB$NULL_FLAG) becomes the DDL that does the same.
        /// </summary>
        private static string DropNotNullStatement(string strSQL)
        {
            // Null SQL is matched as empty and comes back as null. E.g. "update
            // rdb$relation_fields set rdb$null_flag = null where rdb$field_name = 'NOME' and
            // rdb$relation_name = 'LIVRO'" becomes "ALTER TABLE LIVRO ALTER NOME DROP NOT NULL".
            var match = NullFlagUpdate.Match(strSQL ?? string.Empty);
            return match.Success
                ? String.Format("ALTER TABLE {0} ALTER {1} DROP NOT NULL", match.Groups["table"].Value, match.Groups["field"].Value)
                : strSQL;
        }

        /// <summary>
        /// The step and the version update share one transaction, so they commit together. E.g.
        /// with 12 stored, AddSQL(12, ...) does nothing and AddSQL(13, ...) runs and stores 13.
        /// </summary>
        public void AddSQL(long lngSequenceVersion, string strSQL, params object[] objParams)
        {
            strSQL = DropNotNullStatement(strSQL);
            _mlngVersionCount++;
            if (lngSequenceVersion > _mlngVersionField)
            {
                IntelliConnection objConnection = null;

                System.Data.IDbTransaction objTrans = null;
                try
                {
                    objConnection = IntelliConnection.GetFreeConnection();
                    objTrans = objConnection.Connection.BeginTransaction();

                    DataObjectRow.ExecuteNonQuery(strSQL, objTrans, objParams);

                    _mlngVersionField = lngSequenceVersion;
                    // The number is written into the statement text; objParams go only to the
                    // step's own SQL.
                    String strUpdate = String.Format("UPDATE {0} SET {1} = {2}", MstrDatabaseUpdateTable, MstrVersionField, _mlngVersionField);
                    DataObjectRow.ExecuteNonQuery(strUpdate, objTrans);

                    objTrans.Commit();
                }
                catch (Exception exc)
                {
                    objTrans.Rollback();
                    throw (exc);
                }
                finally
                {
                    // The connection is handed back with Free whether or not the step succeeded.
                    objConnection.Free();
                }
            };
        }

        /// <summary>
        /// Changes only the counter, not the stored or in-memory version.
        /// </summary>
        public void ResetCount(long lngSequenceVersion)
        {
            _mlngVersionCount = lngSequenceVersion;
        }

        /// <summary>
        /// Same transaction and version rules as AddSQL, with the SQL read from DatabaseFiles under
        /// the application base directory. The file is read only when the step will run, its
        /// encoding is detected from a byte order mark, and its text does not go through
        /// DropNotNullStatement.
        /// </summary>
        public void AddSQLFromFile1(long lngSequenceVersion, string strFileName, params object[] objParams)
        {
            _mlngVersionCount++;

            if (lngSequenceVersion > _mlngVersionField)
            {
                try
                {
                    StreamReader objReader = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "\\DatabaseFiles\\" + strFileName, true);
                    string strSQL = objReader.ReadToEnd();
                    objReader.Close();

                    IntelliConnection objConnection = null;
                    System.Data.IDbTransaction objTrans = null;

                    try
                    {
                        objConnection = IntelliConnection.GetFreeConnection();
                        objTrans = objConnection.Connection.BeginTransaction();

                        DataObjectRow.ExecuteNonQuery(strSQL, objTrans, objParams);
                        _mlngVersionField = lngSequenceVersion;
                        String strUpdate = String.Format("UPDATE {0} SET {1} = {2}", MstrDatabaseUpdateTable, MstrVersionField, _mlngVersionField);
                        DataObjectRow.ExecuteNonQuery(strUpdate, objTrans);

                        objTrans.Commit();
                    }
                    catch (Exception x)
                    {
                        objTrans.Rollback();
                        throw x;
                    }
                    finally
                    {
                        objConnection.Free();
                    }
                }
                catch (Exception exception)
                {
                    throw exception;
                }
            }
        }

        private bool Initialize()
        {
            // A missing table is created together with its column, so the column check runs only
            // when the table already exists. If either creation fails, the constructor throws.
            if (!HaveDatabaseUpdaterTable())
            {
                if (!CreateDatabaseUpdaterTable()) return false;
            }
            else
            {
                if (!HaveDatabaseVersionField())
                {
                    if (!CreateDatabaseVersionField()) return false;
                }
            }
            // GetVersionField also seeds the row when the table has none.
            _mlngVersionField = GetVersionField();
            return true;
        }

        private bool HaveDatabaseUpdaterTable()
        {
            // Any error from the probe query counts as the table being absent, not only a missing
            // table.
            String strTest = String.Format("SELECT * FROM {0}", MstrDatabaseUpdateTable);
            try
            {
                DataObjectRow.DataSource(strTest);
            }
            catch
            {
                return false;
            }
            return true;
        }

        private bool HaveDatabaseVersionField()
        {
            // As with the table probe, any error means the column is treated as missing.
            String strTest = String.Format("SELECT {0} FROM {1};", MstrVersionField, MstrDatabaseUpdateTable);
            try
            {
                DataObjectRow.DataSource(strTest);
            }
            catch
            {
                return false;
            }
            return true;
        }

        private bool CreateDatabaseUpdaterTable()
        {
            String strCreate = String.Format("CREATE TABLE {0}({1} INT);", MstrDatabaseUpdateTable, MstrVersionField);
            try
            {
                DataObjectRow.ExecuteNonQuery(strCreate);
            }
            catch
            {
                return false;
            }
            return true;
        }

        private bool CreateDatabaseVersionField()
        {
            String strAlter = String.Format("ALTER TABLE {0} ADD {1} INT;", MstrDatabaseUpdateTable, MstrVersionField);
            try
            {
                DataObjectRow.ExecuteNonQuery(strAlter);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public long GetVersionField()
        {
            String strSelect = String.Format("SELECT {0} FROM {1};", MstrVersionField, MstrDatabaseUpdateTable);
            object objValue;
            try
            {
                objValue = DataObjectRow.ExecuteScalar(strSelect);
            }
            catch (Exception exc)
            {
                throw exc;
            }
            // With no row or a null value, the table is emptied and a single row holding 0 is
            // inserted, so the later UPDATE statements, which have no WHERE, have one row to
            // change.
            if (objValue == null || objValue is DBNull)
            {
                //Caso não exista nada na tabela, deletar tudo
                strSelect = String.Format("DELETE FROM {0};", MstrDatabaseUpdateTable);
                DataObjectRow.ExecuteNonQuery(strSelect);
                //Inserindo o primeiro valor da versão
                strSelect = String.Format("INSERT INTO {0} ({1}) VALUES(0);", MstrDatabaseUpdateTable, MstrVersionField);
                DataObjectRow.ExecuteNonQuery(strSelect);
                return 0;
            }
            else
            {
                return Convert.ToInt64(objValue);
            }
        }

        public void AddMethod(int lngSequenceVersion, SQLMethod SQlMethod)
        {
            _mlngVersionCount++;
            // The method runs outside any transaction, and the version is stored only after it
            // returns. A step that throws is passed over: its version is neither stored nor kept in
            // memory, and the later steps still run.
            if (lngSequenceVersion > _mlngVersionField)
            {
                try
                {
                    SQlMethod();
                    String strUpdate = String.Format("UPDATE {0} SET {1} = {2}", MstrDatabaseUpdateTable, MstrVersionField, lngSequenceVersion);
                    DataObjectRow.ExecuteNonQuery(strUpdate);
                    _mlngVersionField = lngSequenceVersion;
                }
                catch (Exception exc)
                {
                    exc.ToString();
                }
            };
        }

        /// <summary>
        /// The SQL comes from a manifest resource; a missing resource throws before the counter
        /// moves. The step and the version update run as separate statements outside any
        /// transaction, and an error from either one is rethrown.
        /// </summary>
        public void AddSQLFromRes(int lngSequenceVersion, Assembly objAssembly, string resName)
        {
            Stream stream = objAssembly.GetManifestResourceStream(resName);
            if (stream == null)
            {
                throw new InvalidOperationException(String.Format("O arquivo '{0}' não foi encontrado no Resource.", resName));
            }
            using (StreamReader objReader = new StreamReader(stream))
            {
                _mlngVersionCount++;

                if (lngSequenceVersion > _mlngVersionField)
                {
                    try
                    {
                        string strSQL = objReader.ReadToEnd();
                        DataObjectRow.ExecuteNonQuery(strSQL);
                        _mlngVersionField = lngSequenceVersion;
                        String strUpdate = String.Format("UPDATE {0} SET {1} = {2}", MstrDatabaseUpdateTable, MstrVersionField, _mlngVersionField);
                        DataObjectRow.ExecuteNonQuery(strUpdate);
                    }
                    catch (Exception exception)
                    {
                        throw exception;
                    }
                }
            }
        }

        /// <summary>
        /// Marks an update as running and stamps the current time, in one transaction. A row that
        /// has only its version column first gets the updating, product_version and
        /// last_update_date columns. Any error rolls the transaction back and is not rethrown.
        /// </summary>
        public void StartUpdate()
        {
            IntelliConnection objConnection = IntelliConnection.GetFreeConnection();
            IDbTransaction tran = objConnection.Connection.BeginTransaction();

            try
            {
                // Keys counts the row's columns, so a count of one means only DATABASE_VERSION
                // exists so far; an empty table makes the [0] index throw, which lands in the
                // catch.
                var row = DataObjectRow.Select("select * from update_table", tran)[0];
                if (row.Keys.Count() == 1)
                {
                    DataObjectRow.ExecuteNonQuery("alter table update_table add updating smallint", tran);
                    DataObjectRow.ExecuteNonQuery("alter table update_table add product_version  varchar(30)", tran);
                    DataObjectRow.ExecuteNonQuery("alter table update_table add last_update_date timestamp", tran);
                }

                DataObjectRow.ExecuteNonQuery("update update_table set updating = 1", tran);
                // The ? is a positional parameter bound to DateTime.Now.
                DataObjectRow.ExecuteNonQuery("update update_table set last_update_date = ?", tran, DateTime.Now);
                tran.Commit();
            }
            catch
            {
                tran.Rollback();
            }
        }

        /// <summary>
        /// Clearing the flag makes CanUpdate return true at once; errors roll back and are not
        /// rethrown.
        /// </summary>
        public void EndUpdate()
        {
            IntelliConnection objConnection = IntelliConnection.GetFreeConnection();
            IDbTransaction tran = objConnection.Connection.BeginTransaction();

            try
            {
                DataObjectRow.ExecuteNonQuery("update update_table set updating = 0", tran);
                tran.Commit();
            }
            catch
            {
                tran.Rollback();
            }
        }

        /// <summary>
        /// Writes productVersion into product_version; errors are not rethrown.
        /// </summary>
        public void SetAppVersion(string productVersion)
        {
            IntelliConnection objConnection = IntelliConnection.GetFreeConnection();
            IDbTransaction tran = objConnection.Connection.BeginTransaction();

            try
            {
                DataObjectRow.ExecuteNonQuery("update update_table set product_version = ?", productVersion);
                tran.Commit();
            }
            catch
            {
                tran.Rollback();
            }
        }

        /// <summary>
        /// Returns true when the table has no row, when updating is 0 or null, or when
        /// last_update_date is over ten minutes old. E.g. updating = 1 stamped 12 minutes ago gives
        /// true; stamped 5 minutes ago gives false. A null or unreadable stamp becomes
        /// DateTime.MinValue and so counts as old. Because this is a static member, the first call
        /// also runs the static constructor.
        /// </summary>
        public static bool CanUpdate()
        {
            List<DataObjectRow> rows = DataObjectRow.Select("select * from update_table");
            if (rows.Count == 0) return true;
            if (DataConvert.ToInt16(rows[0]["updating"], 0) == 0) return true;
            if ((DateTime.Now - DataConvert.ToDateTime(rows[0]["last_update_date"])).TotalMinutes > 10) return true;
            return false;
        }
    }
}
