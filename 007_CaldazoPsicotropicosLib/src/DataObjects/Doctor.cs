/*
 * Maps rows of the DOCTOR table to Doctor objects and gathers the queries the rest of the program
 * runs on them. Each property reads or writes one column through the base indexer, and text
 * columns read as an empty string when they hold DBNull. Static methods build SQL, mostly with ?
 * placeholders, and pass it to the base class's SelectInternal or Query, or to DataObjectRow;
 * every DataObjectRow call here runs inside a lock on DatabaseLock.SYNC_ROOT. Doctors are looked
 * up by id, by the council, state and register triple, or by words of the name.
 * FixDuplicatedDoctor merges rows that share the triple by moving their prescriptions to one kept
 * row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Exceptionless;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// The DataObject attribute exposes the class to ComponentModel data-source tooling, and the
    /// DataObjectMethod attributes below mark which static methods serve as its Select, Insert,
    /// Update and Delete.
    /// </summary>
    [DataObject]
    public class Doctor : PsicoDataObject
    {

        #region Construtores
        /// <summary>
        /// Binds the object to the DOCTOR table through the base constructor; CreateNew and the
        /// static lookups create empty instances this way before filling them.
        /// </summary>
        public Doctor()
            : base("DOCTOR")
        {
        }

        /// <summary>
        /// Loads the doctor with the given id. Transaction is assigned before SelectInternal, so it
        /// is already set when the row is read; when no transaction is passed it stays null.
        /// </summary>
        public Doctor(Int64 lngId, IDbTransaction transaction = null)
            : this()
        {
            Transaction = transaction;
            SelectInternal("SELECT * FROM DOCTOR WHERE ID = ?",
                lngId);
        }
        #endregion

        #region Propriedades
        public Int64 Id
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public string Name
        {
            get
            {
                // A DBNull column reads as an empty string; the other text properties follow the
                // same rule.
                if (this["NAME"] == DBNull.Value)
                    return "";
                else
                    return (string)this["NAME"];
            }
            set { this["NAME"] = value; }
        }

        public Int64 ProfessionalRegister
        {
            // Unlike the text properties this has no DBNull check, so a DBNull register makes
            // Convert.ToInt64 throw.
            get { return Convert.ToInt64(this["PROFESSIONAL_REGISTER"]); }
            set { this["PROFESSIONAL_REGISTER"] = value; }
        }

        public string ProfessionalConcil
        {
            get
            {
                if (this["PROFESSIONAL_CONCIL"] == DBNull.Value)
                    return "";
                else
                    return (string)this["PROFESSIONAL_CONCIL"];
            }
            set { this["PROFESSIONAL_CONCIL"] = value; }
        }

        public string ConcilState
        {
            get
            {
                if (this["CONCIL_STATE"] == DBNull.Value)
                    return "";
                else
                    return (string)this["CONCIL_STATE"];
            }
            set { this["CONCIL_STATE"] = value; }

        }

        public string Register
        {
            get
            {
                if (this["REGISTER"] == DBNull.Value)
                    return "";
                else
                    return (string)this["REGISTER"];
            }
            set { this["REGISTER"] = value; }

        }
        #endregion

        #region Métodos
        /// <summary>
        /// Writes the five data columns; ID is not in the column list. Values go through the
        /// getters, so a DBNull text column is stored as an empty string.
        /// </summary>
        public void InsertDoctor()
        {
            String query = "INSERT INTO DOCTOR (NAME, PROFESSIONAL_REGISTER, PROFESSIONAL_CONCIL, CONCIL_STATE, REGISTER) VALUES (?, ?, ?, ?, ?)";
            this.InternalExecuteNonQuery(query, this.Name, this.ProfessionalRegister, this.ProfessionalConcil, this.ConcilState, this.Register);
        }

        /// <summary>
        /// Returns every doctor with no filter and no ORDER BY; the throwaway Doctor only supplies
        /// SelectInternal, which fills the list it is given.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Doctor> SelectAll()
        {
            Doctor list = new Doctor();
            return list.SelectInternal(new List<Doctor>(), "select * from DOCTOR") as List<Doctor>;
        }

        /// <summary>
        /// Matches all three identifying columns at once and passes the optional transaction to
        /// Query with the SQL. Unlike GetFromDocuments it returns every match, so duplicated
        /// doctors come back as several items.
        /// </summary>
        public static List<Doctor> Select(Int64 professionalRegister, string professionalConcil, string concilState, IDbTransaction transaction = null)
        {
            return Query<Doctor>(transaction, "SELECT * FROM DOCTOR WHERE ((PROFESSIONAL_REGISTER = ?) AND (PROFESSIONAL_CONCIL = ?) AND (CONCIL_STATE = ?))", professionalRegister, professionalConcil, concilState );
        }

        /// <summary>
        /// Returns the doctor with that id wrapped in a list, which is empty when no row matches.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Doctor> SelectAll(int intID)
        {
            var objDoctors = new Doctor();

            return objDoctors.SelectInternal(new List<Doctor>(), "select * from DOCTOR where id =" + intID
            )
                       as List<Doctor>;
        }

        /// <summary>
        /// Builds one page for the grid. Limit and OffSet go right after SELECT, before the column
        /// list. When strFind is not empty, SuperLike adds a filter on Name and
        /// PROFESSIONAL_REGISTER joined with OR. Rows are ordered by name so consecutive pages
        /// follow on from each other.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind)
        {
            var objStringBuilder = new StringBuilder();

            string[] columns = { "Name", "PROFESSIONAL_REGISTER" };

            objStringBuilder.Append("SELECT ");
            objStringBuilder.Append(SQLFormat.Limit(length));
            objStringBuilder.Append(SQLFormat.OffSet(offset));
            objStringBuilder.Append(" * FROM doctor ");

            if (!strFind.IsEmpty())
            {
                objStringBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(columns, strFind, SQLFormat.EnumSQLLogic.OR));
            }

            objStringBuilder.Append(" order by name");

            // The query runs under the shared database lock. A failure is reported to
            // Exceptionless as critical with the SQL text attached, then rethrown with throw; so
            // the original exception reaches the caller.
            lock (DatabaseLock.SYNC_ROOT)
            {
                try
                {
                    return DataObjectRow.DataSource(objStringBuilder.ToString());
                }
                catch (Exception objException)
                {
                    ExceptionlessClient.Default.CreateException(objException).MarkAsCritical().AddObject(objStringBuilder.ToString(), "SQL").Submit();
                    throw;
                }

            }
        }

        /// <summary>
        /// Counts the rows kept by the same filter that SelectToGridView uses and turns that count
        /// into a number of pages for rowsPerPage through CalculatePagesCount, so the page count
        /// matches the pages the grid can show.
        /// </summary>
        public static int GetPagesCount(int rowsPerPage, string filter)
        {
            var doctor = new Doctor();
            var objStringBuilder = new StringBuilder();
            string[] columns = { "Name", "PROFESSIONAL_REGISTER" };

            objStringBuilder.Append("SELECT COUNT(id) FROM doctor ");
            if (!filter.IsEmpty())
            {
                objStringBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(columns, filter, SQLFormat.EnumSQLLogic.OR));
            }
            string strSql = objStringBuilder.ToString();
            return (int)DataObjectUtils.CalculatePagesCount(Convert.ToInt32(doctor.InternalExecuteScalar(strSql)), rowsPerPage);
        }

        /// <summary>
        /// Returns the whole table as a DataSet, without paging or filtering.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView()
        {
            lock (DatabaseLock.SYNC_ROOT)
                return DataObjectRow.DataSource("SELECT * FROM DOCTOR");
        }

        /// <summary>
        /// Uses the base class Insert, which Doctor does not override, and casts the result back to
        /// Doctor.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Doctor Insert(Doctor d)
        {
            return (Doctor)d.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Doctor Update(Doctor d)
        {
            return (Doctor)d.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Doctor d)
        {
            d.Delete();
        }

        /// <summary>
        /// Reloads the current row for the id held in the old row; if no doctor has that id,
        /// Rows[0] throws.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            DataSet ds;
            lock (DatabaseLock.SYNC_ROOT)
                ds = DataObjectRow.DataSource("SELECT * FROM DOCTOR WHERE ID = ?", objOldDataRow["id"]);
            return ds.Tables[0].Rows[0];
        }

        /// <summary>
        /// ID is both read-only and the primary key, which fits InsertDoctor leaving it out of its
        /// column list.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get { return new[] { "id" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new[] { "id" }; }
        }

        public override DataObject CreateNew()
        {
            return new Doctor();
        }

        /// <summary>
        /// Finds a doctor by state and register alone, without the council. When several rows
        /// match, the first one in the list is returned; null means none matched.
        /// </summary>
        public static Doctor SelectFromCRM(string uf, int register)
        {
            var dbClause = new StringBuilder();

            dbClause.Append("SELECT * FROM DOCTOR WHERE CONCIL_STATE = ? AND PROFESSIONAL_REGISTER = ?");

            var doctors = new Doctor().SelectInternal(new List<Doctor>(), dbClause.ToString(), uf, register) as List<Doctor>;

            return doctors.Count > 0 ? doctors[0] : null;
        }

        /// <summary>
        /// Pages the doctors that match state, register and council. The parameters are passed in
        /// placeholder order: uf, register, then professionalConcil.
        /// </summary>
        public static DataSet SelectDatasetFromCRM(string uf, string professionalConcil, int register, int offset, int length)
        {
            var objStringBuilder = new StringBuilder();

            objStringBuilder.Append("SELECT ");
            objStringBuilder.Append(SQLFormat.Limit(length));
            objStringBuilder.Append(SQLFormat.OffSet(offset));
            objStringBuilder.Append(" * FROM DOCTOR WHERE CONCIL_STATE = ? AND PROFESSIONAL_REGISTER = ? AND PROFESSIONAL_CONCIL=? ");

            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(objStringBuilder.ToString(), uf, register, professionalConcil);
            }
        }

        /// <summary>
        /// Same as the overload above, without the council condition.
        /// </summary>
        public static DataSet SelectDatasetFromCRM(string uf, int register, int offset, int length)
        {
            var objStringBuilder = new StringBuilder();

            objStringBuilder.Append("SELECT ");
            objStringBuilder.Append(SQLFormat.Limit(length));
            objStringBuilder.Append(SQLFormat.OffSet(offset));
            objStringBuilder.Append(" * FROM DOCTOR WHERE CONCIL_STATE = ? AND PROFESSIONAL_REGISTER = ? ");

            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(objStringBuilder.ToString(), uf, register);
            }
        }
        /// <summary>
        /// Searches the doctors of one state by the words of a name. Each word becomes an
        /// UPPER(DOCTOR.NAME) LIKE condition and the conditions are joined with AND, so every word
        /// must appear somewhere in the name. For the name 'ação útil' the parameters after uf are
        /// %ACAO% and %UTIL%.
        /// </summary>
        public static DataSet SelectDatasetFromName(string uf, string name, int offset, int length)
        {
            var objStringBuilder = new StringBuilder();
            var firstForEach = false;
            // uf comes first because CONCIL_STATE = ? is the first placeholder; the word
            // parameters follow in the order their conditions are appended.
            var parameters = new List<object> { uf };

            objStringBuilder.Append("SELECT FIRST 15 SKIP 0 DOCTOR.* ");
            objStringBuilder.Append("FROM DOCTOR ");
            objStringBuilder.Append("WHERE ");
            objStringBuilder.Append("DOCTOR.CONCIL_STATE = ? AND ");
            objStringBuilder.AppendFormat("(");

            // The regex takes runs of characters that are neither whitespace nor '$'. An empty or
            // blank name yields no words, so the parentheses then hold a condition that is always true.
            foreach (var var in objSplitRegex.Matches(name))
            {
                var propertyValue = ((Match)var).Groups["word"].Value;
                propertyValue = RemoveAccents(propertyValue);

                // firstForEach becomes true after the first word is written, so AND is placed only
                // between conditions and never before the first one.
                if (firstForEach)
                {
                    objStringBuilder.AppendFormat(" AND ");
                }
                objStringBuilder.Append("(UPPER(DOCTOR.NAME) LIKE ?)");
                parameters.Add("%" + propertyValue.ToUpperInvariant() + "%");
                firstForEach = true;

            }
            if (!firstForEach)
            {
                objStringBuilder.Append("1=1");
            }
            objStringBuilder.Append(") ");
            objStringBuilder.Append("ORDER BY DOCTOR.NAME");

            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(objStringBuilder.ToString(), parameters.ToArray());
            }
        }

        /// <summary>
        /// Loads a fresh Doctor by state and register and treats an Id above zero as found,
        /// otherwise null. The return type is object, so callers must cast the result.
        /// </summary>
        public static object GetFromCRM(string strCouncilState, long lngProfessionalRegister)
        {
            var objDoctor = new Doctor();
            objDoctor.SelectInternal("SELECT * FROM DOCTOR WHERE CONCIL_STATE=? and  PROFESSIONAL_REGISTER=?",
                                       strCouncilState, lngProfessionalRegister);
            return objDoctor.Id > 0 ? objDoctor : null;
        }

        /// <summary>
        /// The same lookup with the council added, typed as Doctor.
        /// </summary>
        public static Doctor GetFromDocuments(string strProfessionalConcil, string strCouncilState, long lngProfessionalRegister)
        {
            var objDoctor = new Doctor();
            objDoctor.SelectInternal("SELECT * FROM DOCTOR WHERE CONCIL_STATE=? and PROFESSIONAL_REGISTER=? AND PROFESSIONAL_CONCIL=?",
                                     strCouncilState, lngProfessionalRegister, strProfessionalConcil);
            return objDoctor.Id > 0 ? objDoctor : null;
        }

        /// <summary>
        /// Returns every doctor whose council, state and register triple occurs more than once,
        /// ordered by register so the copies sit next to each other.
        /// </summary>
        public static List<Doctor> GetDuplications()
        {

            return new Doctor().SelectInternal(new List<Doctor>(), @"SELECT DOCTOR.* FROM DOCTOR
                                                                                    INNER JOIN
                                                                                    (SELECT COUNT(ID) AS COUNTER, PROFESSIONAL_CONCIL, CONCIL_STATE, PROFESSIONAL_REGISTER

                                                                                    FROM DOCTOR GROUP BY PROFESSIONAL_CONCIL, CONCIL_STATE, PROFESSIONAL_REGISTER) D

                                                                                    ON DOCTOR.CONCIL_STATE = D.CONCIL_STATE
                                                                                    AND DOCTOR.PROFESSIONAL_CONCIL = D.PROFESSIONAL_CONCIL
                                                                                    AND DOCTOR.PROFESSIONAL_REGISTER = D.PROFESSIONAL_REGISTER

                                                                                    WHERE D.COUNTER > 1 ORDER BY DOCTOR.PROFESSIONAL_REGISTER") as List<Doctor>;
        }

        /// <summary>
        /// doctor holds the row being kept. It starts as a placeholder with register 0, and
        /// whenever b's key differs from it, b becomes the kept row. Every later b with an equal
        /// key has its prescriptions moved to the kept id and is then deleted. For a group holding
        /// ids 7, 9 and 12 in query order, 7 is kept, and the prescriptions of 9 and 12 move to 7
        /// before rows 9 and 12 are deleted.
        /// </summary>
        public static void FixDuplicatedDoctor()
        {
            var collection = GetDuplications();

            // Groups are keyed by council, state and register, so only true copies of the same
            // doctor fall into one group and are merged.
            Func<Doctor, object> register = customer => new { customer.ProfessionalRegister, customer.ProfessionalConcil, customer.ConcilState };
            var groupDoctors = collection.ToLookup(register).ToList();

            var doctor = new Doctor { ProfessionalRegister = 0 };

            foreach (var v in groupDoctors)
            {
                foreach (var b in v)
                {
                    if (register(b).Equals(register(doctor)))
                    {
                        lock (DatabaseLock.SYNC_ROOT)
                        {
                            // Prescriptions are repointed before Delete, so none of them is left
                            // referring to the removed row.
                            DataObjectRow.ExecuteNonQuery("UPDATE PRESCRIPTION SET DOCTOR_ID = ? WHERE DOCTOR_ID = ? ", doctor.Id, b.Id);
                        }
                        b.Delete();
                    }
                    else
                    {
                        doctor = b;
                    }
                }
            }
        }

        /// <summary>
        /// Each entry starts with the plain letter, followed by its accented uppercase forms;
        /// RemoveAccents replaces a found letter with the first character of its entry.
        /// </summary>
        readonly static string[] ACCENTS = { "AÀÁÃÄÂ", "EÉÊË", "IÍÎÏ", "OÓÔÖÕ", "UÚÛÜ", "CÇ" };
        readonly static Regex objSplitRegex = new Regex(@"(?<word>[^\s$]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Uppercases each character and looks for it in the entries. When it is found, the entry's
        /// first letter is written in the character's own case; otherwise the character is kept.
        /// For example 'é' becomes 'É', is found in the E entry and, being lower case, is written
        /// as 'e'. Plain letters such as 'A' are found as well and map to themselves.
        /// </summary>
        static string RemoveAccents(string input)
        {
            var sb = new StringBuilder();
            var inputWithAccent = input;
            for (var i = 0; i < inputWithAccent.Length; ++i)
            {
                var c = inputWithAccent[i];
                var exist = false;

                var j = 0;
                for (; j < ACCENTS.Length; j++)
                {
                    if (ACCENTS[j].IndexOf(char.ToUpper(c)) != -1)
                    {
                        exist = true;
                        break;
                    }
                }

                if (exist)
                {
                    if (char.IsLower(c)) sb.Append(char.ToLower(ACCENTS[j][0]));
                    else sb.Append(char.ToUpper(ACCENTS[j][0]));
                }
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
        #endregion
    }
}
