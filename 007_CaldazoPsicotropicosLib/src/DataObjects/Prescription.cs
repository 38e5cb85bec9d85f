/*
 * Maps rows of the PRESCRIPTION table onto a data object and offers static queries around it. The
 * queries cover listing, paging, counting, lookup, numbering and link checks. Instance properties
 * read and write columns through the inherited indexer and GetValue/SetValue helpers, with null or
 * fixed defaults when a column has no value. Static methods build SQL text and hand it either to
 * the inherited SelectInternal/InternalExecuteScalar or to DataObjectRow. Every direct
 * DataObjectRow call here is wrapped in a lock on DatabaseLock.SYNC_ROOT, so those calls from this
 * class run one at a time. Grid queries LEFT JOIN doctor so that each row carries the prescriber
 * name as doctor_name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Text;
using Exceptionless;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// The DataObject attribute together with the DataObjectMethod attributes below lets
    /// design-time data sources list this class and pick its Select, Insert, Update and Delete
    /// methods.
    /// </summary>
    [DataObject()]
    public class Prescription : PsicoDataObject
    {
        /// <summary>
        /// Columns reported to the base data object as read-only; only id is listed.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get { return new string[] { "id" }; }
        }

        /// <summary>
        /// id is the single key column, the same one every by-id query in this class filters on.
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { "id" }; }
        }

        /// <summary>
        /// Binds the object to the PRESCRIPTION table; the parameterless form starts with no row
        /// loaded.
        /// </summary>
        public Prescription() : base("PRESCRIPTION")
        {
        }

        /// <summary>
        /// Gives the base class a new empty Prescription when it needs another instance of this
        /// type.
        /// </summary>
        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new Prescription();
        }

        /// <summary>
        /// Loads the row whose ID equals lngID by formatting the number straight into the SQL text.
        /// </summary>
        public Prescription(long lngID) : this()
        {
            SelectInternal(string.Format("SELECT * FROM PRESCRIPTION WHERE ID={0}", lngID));
        }

        public long Id
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public long DoctorId
        {
            // Falls back to -1 when DOCTOR_ID has no value, so -1 marks a prescription without a
            // prescriber.
            get { return Convert.ToInt64(GetValue("DOCTOR_ID", -1L)); }
            set { this["DOCTOR_ID"] = value; }
        }

        public long? CustomerId
        {
            // Nullable, as a prescription may be linked to a customer, a patient or both; see
            // FixUpdatePatientIdInPrescriptionError for rows moved from customer to patient.
            get { return GetValue<long?>("CUSTOMER_ID", null); }
            set { SetValue("CUSTOMER_ID", value); }
        }

        public long? PatientId
        {
            get { return GetValue<long?>("PATIENT_ID", null); }
            set { SetValue("PATIENT_ID", value); }
        }

        /// <summary>
        /// Stored as an integer code; GetLastPrescriptionInfo casts it to RecipeType, and the
        /// numbering methods single out codes 1 and 5. Defaults to 0 when unset.
        /// </summary>
        public int PrescriptionType
        {
            get { return GetValue("PRESCRIPTION_TYPE", 0); }
            set { SetValue("PRESCRIPTION_TYPE", value); }
        }

        public DateTime PrescriptionDate
        {
            // Defaults to DateTime.MinValue when the column has no value, so callers can tell an
            // unset date from a real one.
            get { return Convert.ToDateTime(GetValue("PRESCRIPTION_DATE", DateTime.MinValue)); }
            set { this["PRESCRIPTION_DATE"] = value; }
        }

        public string Number
        {
            get { return Convert.ToString(this["NUMBER"]); }
            set { this["NUMBER"] = value; }
        }

        public string State
        {
            get { return GetValue<string>("STATE", null); }
            set { SetValue("STATE", value); }
        }

        public int UseType
        {
            get { return GetValue("USE_TYPE", 0); }
            set { SetValue("USE_TYPE", value); }
        }

        /// <summary>
        /// Código CID da receita.
        /// </summary>
        public string Cid
        {
            // Returns null rather than an empty string when the column is unset.
            get { return GetValue<string>("CID", null); }
            set { SetValue("CID", value); }
        }

        public int? CustomerAge
        {
            get { return GetValue<int?>("CUSTOMER_AGE", null); }
            set { SetValue("CUSTOMER_AGE", value); }
        }

        public AgeUnit? CustomerAgeUnit
        {
            get
            {
                // The unit is stored as a short and cast to the AgeUnit enum; a null column stays
                // null instead of becoming the enum's zero value.
                var age = GetValue<short?>("CUSTOMER_AGE_UNIT", null);
                return !age.HasValue ? null : (AgeUnit?)age;
            }
            set { SetValue("CUSTOMER_AGE_UNIT", value); }
        }

        public int? PatientAge
        {
            get { return GetValue<int?>("PATIENT_AGE", null); }
            set { SetValue("PATIENT_AGE", value); }
        }

        public AgeUnit? PatientAgeUnit
        {
            get
            {
                // Same conversion as CustomerAgeUnit, applied to the patient's age unit column.
                var age = GetValue<short?>("PATIENT_AGE_UNIT", null);
                return !age.HasValue ? null : (AgeUnit?)age;
            }
            set { SetValue("PATIENT_AGE_UNIT", value); }
        }

        /// <summary>
        /// Calcula o numero de paginas apartir da paginação definida pelo tamanho de linhas por pagina e texto do filtro
        /// </summary>
        /// <param name="rowsPerPage"></param>
        /// <param name="filter"></param>
        /// <returns>Numero de paginas</returns>
        public static int GetPagesCount(int rowsPerPage, string filter)
        {
            // Created only to reach the inherited InternalExecuteScalar; it never holds a row.
            var dataObj = new Prescription();

            var strSql = new StringBuilder();

            var columns = new string[] { "d.name" };
            strSql.Append(" SELECT COUNT(p.id) FROM ");
            strSql.Append(" prescription p");
            strSql.Append("         LEFT JOIN doctor d ON (p.doctor_id = d.id)");
            // The filter is matched only against the doctor name, so SelectToGridView must use the
            // same column list for its page count to agree.
            strSql.Append(" WHERE ").Append(SQLFormat.SuperLike(columns, filter, SQLFormat.EnumSQLLogic.OR));

            var strSQL = strSql.ToString();

            var rowCount = Convert.ToInt32(                dataObj.InternalExecuteScalar(strSQL));
            // The raw matching-row count is turned into a page count by DataObjectUtils with the
            // caller's page size.
            return (int)DataObjectUtils.CalculatePagesCount(rowCount, rowsPerPage);
        }


        /// <summary>
        /// Retorna os dados paginados e com filtragem na string descrita no parâmetro strFind buscando por qualquer
        /// posição do campo e ignorando os acentos no PostgreSQL e Firebird.
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="length"></param>
        /// <param name="strFind"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind)
        {
            var strSql = new StringBuilder();

            var columns = new string[] { "d.name" };
            strSql.Append(" SELECT ");
            // The paging clauses are placed directly after SELECT and before the column list, the
            // same position SelectLimited and SelectWhere use.
            strSql.Append(SQLFormat.Limit(length));
            strSql.Append(SQLFormat.OffSet(offset));
            strSql.Append(" p.*,");
            strSql.Append(" d.name as doctor_name,");
            // The doctor id is exposed under the alias docto_id; grid bindings must use that exact
            // name.
            strSql.Append(" d.id as docto_id");
            strSql.Append(" FROM ");
            strSql.Append(" prescription p");
            strSql.Append("         LEFT JOIN doctor d ON (p.doctor_id = d.id)");
            strSql.Append(" WHERE ").Append(SQLFormat.SuperLike(columns, strFind, SQLFormat.EnumSQLLogic.OR));

            var strSQL = strSql.ToString();
            // The data set is returned from inside the lock, so the query has completed before the
            // lock is released.
            lock (DatabaseLock.SYNC_ROOT)
                return DataObjectRow.DataSource(strSQL);
        }


        /// <summary>
        /// Retorna os dados com filtragem na string descrita no parâmetro strFind buscando por qualquer
        /// posição do campo e ignorando os acentos no PostgreSQL e Firebird.
        /// </summary>
        /// <param name="strFind"></param>
        /// <param name="lngCustomerId"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind, long lngCustomerId)
        {
            // Unlike the paged overload, this one returns every match, restricted to a single
            // person's prescriptions.
            var strSql = new StringBuilder();

            var columns = new string[] { "d.name" };
            strSql.Append(" SELECT ");
            strSql.Append(" p.*,");
            strSql.Append(" d.name as doctor_name,");
            strSql.Append(" d.id as docto_id");
            strSql.Append(" FROM ");
            strSql.Append(" prescription p");
            strSql.Append("         LEFT JOIN doctor d ON (p.doctor_id = d.id)");
            strSql.Append(" WHERE ");
            strSql.Append("(");
            strSql.Append("(");
            strSql.Append(SQLFormat.SuperLike(columns, strFind, SQLFormat.EnumSQLLogic.OR));
            // The customer and patient tests are grouped, so this reads filter AND (customer OR
            // patient). A row is returned only when the filter matches.
            strSql.Append(") AND ((p.customer_id = ?) OR (p.patient_id = ?))"); //não esquecer a ordem do campos passado no 3rcmd
            strSql.Append(")");

            var strSql1 = strSql.ToString();
            DataSet resp;
            // Both positional placeholders receive the same id, so one value is checked against
            // customer_id and then against patient_id; the argument order must follow the
            // placeholder order in the SQL.
            lock (DatabaseLock.SYNC_ROOT)
                resp =
                    DataObjectRow.DataSource(strSql1, lngCustomerId, lngCustomerId);
            return resp;
        }

        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            // Re-reads the current database state of a row the caller already holds, keyed by that
            // row's id column.
            var strSQL = "SELECT * FROM prescription WHERE id=?";
            DataSet dstPrescription;
            lock (DatabaseLock.SYNC_ROOT)
                dstPrescription = DataObjectRow.DataSource(strSQL, objOldDataRow["id"]);
            // If the id no longer exists, Rows is empty and indexing Rows[0] throws instead of
            // returning null.
            var dtrPrescription = dstPrescription.Tables[0].Rows[0];

            return dtrPrescription;
        }

        /// <summary>
        /// Seleciona uma receita apartir de um ID
        /// </summary>
        /// <param name="lngPrescriptionId"></param>
        /// <returns></returns>
        public static DataRow SelectRow(long lngPrescriptionId)
        {
            // The id is formatted into the SQL text; as with the overload above, a missing id
            // makes Rows[0] throw.
            var strSQL = string.Format("SELECT * FROM prescription WHERE id={0}", lngPrescriptionId);
            DataSet dstPrescription;
            lock (DatabaseLock.SYNC_ROOT)
                dstPrescription = DataObjectRow.DataSource(strSQL);
            var dtrPrescription = dstPrescription.Tables[0].Rows[0];

            return dtrPrescription;
        }

        /// <summary>
        ///Retorna a quantidade total de registro da tabela selecionada.
        /// </summary>
        public static int GetCount()
        {
            var objMove = new Prescription();
            return Convert.ToInt32(objMove.InternalExecuteScalar("SELECT COUNT(ID) FROM prescription"));
        }


        /// <summary>
        /// Retorna a quantidade total de registro com a pesquisa passada por parâmetro
        /// </summary>
        public static int GetCount(string strField, string strFindExpression)
        {
            var strSQL = new StringBuilder();
            strSQL.Append("SELECT COUNT(ID) FROM prescription WHERE ");
            // Uses the single-field SuperLike overload, so only strField is searched.
            strSQL.Append(SQLFormat.SuperLike(strField, strFindExpression));

            var objMove = new Prescription();
            return Convert.ToInt32(objMove.InternalExecuteScalar(strSQL.ToString()));
        }

        /// <summary>
        /// Select com paginação
        /// </summary>
        public static List<Prescription> SelectLimited(int offset, int limit)
        {
            var sql = new StringBuilder();
            sql.Append("SELECT ");
            sql.Append(" ").Append(SQLFormat.Limit(limit));
            sql.Append(SQLFormat.OffSet(offset));
            sql.Append(" * FROM prescription");
            // The base SelectInternal fills the given list; the `as` cast returns it typed, or
            // null if another type comes back.
            return new Prescription().SelectInternal(new List<Prescription>(), sql.ToString()) as List<Prescription>;
        }


        /// <summary>
        /// Select com paginação e filtro no campo passado pelos operadores do tipo <paramref name="strField"/>=<paramref name="strFindExpression"/>
        /// </summary>
        public static List<Prescription> SelectWhere(string strField, string strFindExpression, int offset, int limit)
        {
            var sql = new StringBuilder();
            sql.Append("SELECT ");
            sql.Append(" ").Append(SQLFormat.Limit(limit));
            sql.Append(SQLFormat.OffSet(offset));
            // The WHERE clause comes after the paging clauses, matching the layout of
            // SelectLimited.
            sql.Append("* FROM prescription WHERE ");
            sql.Append(SQLFormat.SuperLike(strField, strFindExpression));
            return new Prescription().SelectInternal(new List<Prescription>(), sql.ToString()) as List<Prescription>;
        }
        /// <summary>
        /// Método select criado para ser integrado ao ObjectDataSource do Visual Studio
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Prescription> SelectAll()
        {
            return new Prescription().SelectInternal(new List<Prescription>(), "select * from PRESCRIPTION") as List<Prescription>;
        }
        /// <summary>
        /// Método select para selecionar receita por ID
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Prescription> SelectAll(int intID)
        {
            // The id is appended as text; all rows with that id are returned as a list.
            return new Prescription().SelectInternal(new List<Prescription>(), "select * from PRESCRIPTION where id =" + intID) as List<Prescription>;
        }

        /// <summary>
        /// Método insert para ser implementado no DropDown list do VS
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Prescription Insert(Prescription p)
        {
            // Delegates to the instance Insert and casts its result back to Prescription; a result
            // of another type yields null.
            return p.Insert() as Prescription;
        }

        /// <summary>
        /// Método Update para ser implementado no DropDown list do VS
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Prescription Update(Prescription p)
        {
            return p.Update() as Prescription;
        }

        /// <summary>
        /// Método Delete para ser implementado no DropDown list do VS
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Prescription p)
        {
            p.Delete();
        }

        public static DataObjectRow Select(long prescriptionId)
        {
            var strSql = new StringBuilder();

            strSql.Append(" SELECT ");
            strSql.Append(" p.*,");
            strSql.Append(" d.name as doctor_name,");
            strSql.Append(" d.id as docto_id");
            strSql.Append(" FROM ");
            strSql.Append(" prescription p");
            // The LEFT JOIN keeps a prescription without a matching doctor; its doctor_name and
            // docto_id then come back null.
            strSql.Append("         LEFT JOIN doctor d ON (p.doctor_id = d.id) where p.id = ").Append(prescriptionId);

            try
            {
                lock (DatabaseLock.SYNC_ROOT)
                    return DataObjectRow.SelectSingle(strSql.ToString());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static string GetNextWritePrescriptionNumber()
        {
            object writePrescription;
            // Finds the newest prescription of type 1 by highest id, not by highest number.
            lock (DatabaseLock.SYNC_ROOT)
                writePrescription =
                    DataObjectRow.ExecuteScalar(
                        "SELECT id " +
                        " FROM prescription" +
                        " WHERE prescription_type=1 " +
                        "order by id desc"
                        );

            // With no type-1 prescription yet, numbering starts at "1".
            if (writePrescription != null && writePrescription != DBNull.Value)
            {
                // Loads the full row again only to read its Number text.
                var writePrescriptionObj = new Prescription(writePrescription.To<long>());
                long number = 0;
                try
                {
                    // A number that cannot be converted leaves 0, so the result becomes "1".
                    // Example: a last Number of "41" gives "42".
                    number = writePrescriptionObj.Number.To<long>();
                }
                catch
                {
                }
                number++;

                return number.ToString();
            }

            return "1";
        }

        /// <summary>
        /// Responsável por pegar o proximo número de receita com base na receita de maior ID do movimento.
        /// Isso garante que mesmo que a receita seja alterada após um tempo, o movimento continuará sendo calculado
        /// sempre na ordem de inserção (que seque a id da receita que não é displicencia).
        /// </summary>
        /// <returns></returns>
        public static string NextPrescriptionNumber()
        {
            var prescriptionTypes = new[] { 1, 5 };
            // Takes the single newest row of type 1 or 5 by id, so both types share one running
            // number sequence.
            var sql = " SELECT first 1 id, number " +
                         " FROM prescription " +
                         " WHERE prescription_type IN (" + string.Join(", ", prescriptionTypes) + ") " +  //é regra especial.
                        " ORDER BY id DESC ";
            DataObjectRow row;
            lock (DatabaseLock.SYNC_ROOT)
                row = DataObjectRow.SelectSingle(sql);

            long number = 0;

            if (row != null)
            {
                try
                {
                    long l;
                    // A null or non-numeric number leaves 0. Example: "0099" parses to 99, so
                    // "100" is returned; with no matching row the result is "1".
                    if (Int64.TryParse((row["number"])?.ToString() ?? "", out l))
                    {
                        number = l;
                    }
                }
                catch
                {
                }
            }
            number++;
            // Invariant culture keeps the digits free of locale formatting.
            return number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Selecionar o último nome do cliente (ou paciente)e o número da receita anteiror, tem uma action no 
        /// sngpc.js que se encarrega de exibir esta informação em tela.
        /// </summary>
        /// <param name="prescriptionType"></param>
        /// <returns></returns>
        public static string GetLastPrescriptionInfo(int prescriptionType)
        {
            var type = (RecipeType)prescriptionType;
            // Both queries return one string built as name followed by the number, for example
            // "Ana ( receita: 12 )". The antibiotic branch joins patient through patient_id, and
            // the other branch joins customer through customer_id.
            var sql = type == RecipeType.Antibiotics
                        ? //caso seja antibiotico retorne o nome do paciente, por isso a diferença das Strings.
                          " SELECT first 1 pat.name || ' ( receita: ' || presc.number || ' )' " + //not trash.
                          " FROM patient pat " +
                          "INNER JOIN (SELECT first 1 *" +
                          "                             FROM PRESCRIPTION" +
                          "                             WHERE PRESCRIPTION_TYPE = ?" +
                          "                             ORDER BY ID DESC) presc ON pat.ID = presc.patient_id; "
                        : // caso seja não antibiotico retorne o nome do cliente, por isso a diferença das Strings
                          " SELECT first 1 cust.name || ' ( receita: ' || presc.number || ' )' " + //not trash
                          " FROM customer cust " +
                          "INNER JOIN (SELECT first 1 *" +
                          "                              FROM PRESCRIPTION" +
                          "                              WHERE PRESCRIPTION_TYPE = ?" +
                          "                              ORDER BY ID DESC) presc ON presc.customer_id = cust.id ";
            object exists;
            lock (DatabaseLock.SYNC_ROOT)
                exists = DataObjectRow.ExecuteScalar(sql, type.To<short>());
            // Returns an empty string when no prescription of that type exists or the joined
            // person row is missing.
            if (exists != null && exists != DBNull.Value)
                return exists.ToString();
            return string.Empty;
        }

        /// <summary>
        /// Finds prescriptions by type, date, trimmed number and use type; number must not be null
        /// because Trim is called on it.
        /// </summary>
        public static List<Prescription> Select(long type, DateTime date, string number, int useType)
        {
            return new Prescription().SelectInternal(new List<Prescription>(),
                "SELECT * FROM PRESCRIPTION WHERE ((PRESCRIPTION_TYPE = ?) AND (PRESCRIPTION_DATE = ?) AND (NUMBER = ?) AND (USE_TYPE = ?))"
                , type, date, number.Trim(), useType) as List<Prescription>;
        }

        /// <summary>
        /// Same filter as the list overload above, but returns only the first matching row, or null
        /// when none match.
        /// </summary>
        public static DataRow SelectRow(long type, DateTime date, string number, int useType)
        {
            DataSet prescriptions;
            lock (DatabaseLock.SYNC_ROOT)
                prescriptions = DataObjectRow.DataSource(
                    "SELECT * FROM PRESCRIPTION WHERE ((PRESCRIPTION_TYPE = ?) AND (PRESCRIPTION_DATE = ?) AND (NUMBER = ?) AND (USE_TYPE = ?))"
                    , type, date, number.Trim(), useType);
            if (prescriptions.Tables[0].Rows.Count == 0)
                return null;
            return prescriptions.Tables[0].Rows[0];
        }

        public static void FixUpdatePatientIdInPrescriptionError()
        {
            List<DataObjectRow> rows;
            lock (DatabaseLock.SYNC_ROOT)
                rows = DataObjectRow.Select("SELECT PATIENT_ID, PRESCRIPTION_ID FROM REL_PATIENT_PRESCRIPTION ");
            foreach (var row in rows)
            {
                var patientId = row["PATIENT_ID"].To<long>();
                var prescriptionId = row["PRESCRIPTION_ID"].To<long>();
                // Each update takes the lock on its own, so other locked calls may run between
                // rows. If a prescription appears in several link rows, the last one read decides
                // its patient_id.
                lock (DatabaseLock.SYNC_ROOT)
                    DataObjectRow.ExecuteNonQuery(
                        "UPDATE PRESCRIPTION SET CUSTOMER_ID = NULL, PATIENT_ID = ? WHERE ID = ?",
                        patientId, prescriptionId);
            }
        }

        public static long GetTopMessageRelative(long lngPrescription)
        {
            DateTime saleDate;
            // Reads the sell date of a sale linked to this prescription through
            // rel_sell_manufacture_group.
            lock (DatabaseLock.SYNC_ROOT)
                saleDate =
                    Convert.ToDateTime(
                        DataObjectRow.ExecuteScalar("select first 1 s.sell_date " +
                                          "from sell s " +
                                          "inner join rel_sell_manufacture_group r on s.id = r.sell_id " +
                                          "where r.prescription_id = ?;", lngPrescription));
            // The sale date, not the prescription date, selects the top message id.
            return TopMessage.GetTopMessageIdIntersection(saleDate);
        }

        public static bool ExistPrescriberRelation(long prescriberId)
        {
            // Loads every prescription written by this prescriber just to test whether the list is
            // empty.
            var prescriptionList = new Prescription().SelectInternal(new List<Prescription>(),
                "SELECT * FROM PRESCRIPTION WHERE DOCTOR_ID = ?", prescriberId) as List<Prescription>;
            return !prescriptionList.IsEmpty();
        }

        public static bool ExistCustomerRelation(long customerId)
        {
            // The same id is bound to both placeholders, so a match as customer or as patient both
            // count as a relation.
            var prescriptionList = new Prescription().SelectInternal(new List<Prescription>(),
                "SELECT * FROM PRESCRIPTION WHERE CUSTOMER_ID = ? OR PATIENT_ID = ?", customerId, customerId) as List<Prescription>;
            return !prescriptionList.IsEmpty();
        }

        public static bool NumberAlreadyExists(RecipeType recipeType, string recipeNumber)
        {
            // The NUMBER column is quoted as an identifier, and the number is trimmed as in
            // Select, so surrounding spaces do not create a distinct number. The type is compared
            // as an int code.
            lock (DatabaseLock.SYNC_ROOT)
                return DataObjectRow.HasRows("SELECT first 1 * FROM PRESCRIPTION WHERE PRESCRIPTION_TYPE = ?       AND \"NUMBER\" = ?;", (int)recipeType, recipeNumber.Trim());
        }
    }
}
