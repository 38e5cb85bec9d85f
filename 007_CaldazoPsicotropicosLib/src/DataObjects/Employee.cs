/*
 * Maps rows of the EMPLOYEE table onto Employee objects through the PsicoDataObject indexer. Each
 * property reads or writes one column and turns DBNull into an empty string, DateTime.MinValue or
 * the enum default. The constructor and the SelectObj and SelectByEmail helpers load a single row
 * into a fresh instance. The list helpers pass a new List<Employee> to SelectInternal and cast the
 * result back. SelectToGridView and GetPagesCount filter Name through SQLFormat.SuperLike with the
 * same arguments, so the page count and the rows shown use one filter. The static Insert, Update
 * and Delete wrappers and the DataObject attributes let a designer data source call into the
 * class.
 */
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject()]
	public class Employee : PsicoDataObject
	{
        /// <summary>
        /// Passes the table name to the base class. All column access below goes through the base
        /// indexer, keyed by column name.
        /// </summary>
        public Employee() : base("EMPLOYEE") { }

        /// <summary>
        /// Construtor que cria um objeto baseado no id
        /// </summary>
        /// <param name="lngId">ID do Registro</param>
        public Employee(long lngId) : this()
        {
            // Loads the matching row into this instance, with lngId filling the single ?
            // placeholder.
            SelectInternal("SELECT * FROM EMPLOYEE WHERE ID = ?", lngId);
        }

        public long Id
		{
			// Convert.ToInt64 accepts whichever numeric type the provider returns for ID.
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

		public string Name
		{
            // A NULL NAME reads as an empty string, so callers never get null. A non-string column
            // value would make the cast throw.
            get { return this["NAME"] == DBNull.Value ? "" : ((string)this["NAME"]);}
			set { this["NAME"] = value; }
		}

        public string CPF
        {
            get { return this["CPF"] == DBNull.Value ? "" : ((string)this["CPF"]); }
            set { this["CPF"] = value; }
        }

        public string Register
        {
            get { return this["REGISTER"] == DBNull.Value ? "" : ((string)this["REGISTER"]); }
            set { this["REGISTER"] = value; }
        }

        public string CRF
        {
            get
            {
                // Unlike Name, this getter uses ToString, so a non-string column value is still
                // returned as text.
                return this["crf"] == DBNull.Value ? string.Empty : this["crf"].ToString();
            }

            set
            {
                this["crf"] = value;
            }
        }

        public string Region
        {
            get
            {
                return this["REGION"] == DBNull.Value ? string.Empty : this["REGION"].ToString();
            }

            set
            {
                this["REGION"] = value;
            }
        }

        public string Email
        {
            get
            {
                // The null test goes through the base IsNull helper instead of a direct DBNull
                // comparison.
                return this.IsNull(this["email"])? string.Empty : this["email"].ToString();
            }

            set
            {
                this["email"] = value;
            }
        }

        public string Pwd 
        {
            get
            {
                return this["pwd"] == DBNull.Value ? string.Empty : this["pwd"].ToString();
            }

            set
            {
                this["pwd"] = value;
            }
        }

        public DateTime PwdExpiration
        {
            get
            {
                // Both DBNull and null map to DateTime.MinValue, which callers can compare against
                // to detect that no expiration is stored.
                return this["pwd_expiration"] == DBNull.Value || this["pwd_expiration"] == null
                           ? DateTime.MinValue
                           : Convert.ToDateTime(this["pwd_expiration"]);
            }

            set
            {
                this["pwd_expiration"] = value;
            }
        }

        /// <summary>
        /// The members start at 1, so a stored integer of 0 matches no member.
        /// </summary>
        public enum EnumResponsabilityType
        {
            /// <summary>
            /// Responsável farmacêutico
            /// </summary>
            [Description("Farmacêutico")]
            Pharmaceutical = 1,
            /// <summary>
            /// Operador
            /// </summary>
            [Description("Operador")]
            Operator = 2
        }

        public EnumResponsabilityType Responsibility
        {
            // A NULL column yields default(EnumResponsabilityType), which is 0 and is neither
            // Pharmaceutical nor Operator. A stored 2 reads back as Operator.
            get { return this["responsibility"] == DBNull.Value ? default(EnumResponsabilityType) : (EnumResponsabilityType)this["responsibility"].To<int>(); }
            // The enum is written as its integer, so Pharmaceutical is stored as 1.
            set { this["responsibility"] = value.To<int>(); }
        }

        public bool HaveDrugstoreRelation()
        {
            // Fetches the link rows for this Id into a list and returns true when at least one
            // exists. Id must already hold the employee's key.
            return (this.SelectInternal(new List<Employee>(), "SELECT ID FROM REL_DRUGSTORE_EMPLOYEE WHERE EMPLOYEE_ID = ?", Id) as List<Employee>).Count > 0;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Employee> SelectAll()
        {
            // A throwaway instance exists only to call the instance method SelectInternal, which
            // fills the supplied list.
            return new Employee().SelectInternal(new List<Employee>(),"select * from EMPLOYEE") as List<Employee>;
        }

        public static List<Employee> SelectByCpf(string cpf)
        {
            return new Employee().SelectInternal(new List<Employee>(), "SELECT * FROM EMPLOYEE WHERE CPF = ?", cpf) as List<Employee>;
        }

        /// <summary>
        /// Nestas condições nós estamos usando ela apenas
        /// para fazer Instanciar o objeto
        /// </summary>
        /// <param name="strCpf">CPF</param>
        /// <returns>Retorna o objeto</returns>
        public static Employee SelectObjByCpf(string strCpf)
        {
            var objRet = new Employee();
            // When no row has that CPF, the returned object is still a new Employee and not null,
            // so callers must check its fields.
            objRet.SelectInternal("SELECT * FROM EMPLOYEE WHERE CPF = ?", strCpf);
            return objRet;
        }

        /// <summary>
        /// Nestas condições nós estamos usando ela apenas
        /// para fazer Instanciar o objeto
        /// </summary>
        /// <param name="strCpf">CRF</param>
        /// <param name="strRegion">REGION</param>
        /// <returns></returns>
        public static Employee SelectObjByCrfAndRegion(string strCpf, string strRegion)
        {
            var objRet = new Employee();
            // strCpf is bound to CRF and strRegion to REGION, in placeholder order.
            objRet.SelectInternal("SELECT * FROM EMPLOYEE WHERE CRF = ? AND REGION = ?", strCpf, strRegion);
            return objRet;
        }

        /// <summary>
        /// Nestas condições nós estamos usando ela apenas
        /// para fazer Instanciar o objeto
        /// </summary>
        /// <param name="strEmail">Email do funcionario</param>
        /// <returns></returns>
        public static Employee SelectByEmail(string strEmail)
        {
            var objRet = new Employee();
            SQLFormat.Like("email", strEmail, false, false);
            // The condition from SQLFormat.Like is appended to the statement text rather than
            // passed as a parameter. Only the loaded row, if there is one, ends up in objRet.
            objRet.SelectInternal("SELECT * FROM employee WHERE " + SQLFormat.Like("email", strEmail, false, false));
            return objRet;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
		public static DataSet SelectToGridView(int offset, int length, string strFind)
		{
			var strBuilder = new System.Text.StringBuilder();
		    var fields = new[] {"Name"};
			strBuilder.Append("SELECT ");
			// Limit and OffSet go between SELECT and the column list, so paging is expressed in
			// the select prefix. The order of these two appends is their order in the SQL.
			strBuilder.Append(SQLFormat.Limit(length));
			strBuilder.Append(SQLFormat.OffSet(offset));
			strBuilder.Append(" * FROM employee ");
			// SuperLike over the Name field builds the filter from strFind. GetPagesCount passes
			// the same arguments.
			strBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(fields, strFind, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR));
			strBuilder.Append(" ORDER BY name");
            // DataSource runs under the shared DatabaseLock, so callers that use that lock run
            // their queries one at a time.
            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataSource(strBuilder.ToString());
            }
		}

		public static int GetPagesCount(int rowsPerPage, string filter)
		{
			var objEmpl = new Employee();
            var strBuilder = new System.Text.StringBuilder();
            var fields = new[] { "Name" };
            strBuilder.Append("SELECT COUNT(id) FROM employee ");
            strBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(fields, filter, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR));
			
			string strSQL = strBuilder.ToString();
			// The filtered row count and rowsPerPage go to CalculatePagesCount, whose result is
			// narrowed to int.
			return (int) DataObjectUtils.CalculatePagesCount(Convert.ToInt32(objEmpl.InternalExecuteScalar(strSQL)), rowsPerPage);
		}

		public static bool HasEmployee()
		{
			Employee objEmpl = new Employee();
			// Returns true as soon as the table holds any row.
			return Convert.ToInt64(objEmpl.InternalExecuteScalar("select count(id) from EMPLOYEE emp ")) > 0;
		}

		[DataObjectMethod(DataObjectMethodType.Insert)]
		public static Employee Insert(Employee e)
		{
			// The base Insert returns a DataObject, which is cast back to Employee.
			return (Employee) e.Insert();
		}

		[DataObjectMethod(DataObjectMethodType.Update)]
		public static Employee Update(Employee e)
		{
			return (Employee) e.Update();
		}

		[DataObjectMethod(DataObjectMethodType.Delete)]
		public static void Delete(Employee e)
		{
            e.Delete();
		}

		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new Employee();
		}

		protected override string[] ReadOnlyFields
		{
			// Declares id as read-only to the base class.
			get { return new [] {"id"}; }
		}

		protected override string[] PrimaryKeyFields
		{
			// Declares id as the primary key column.
			get { return new[] { "id" }; }
		}

        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            DataSet objDs;
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Reloads the current database row using the id held in the old row.
                objDs = DataSource("SELECT * FROM EMPLOYEE WHERE ID = ?", objOldDataRow["id"]);
            }

            // If that row no longer exists, the table is empty and Rows[0] throws.
            return objDs.Tables[0].Rows[0];
        }

        public static bool IsExistEmployeeEx(string strEmail)
        {
            string strSQL = "select count(id) from employee where EMAIL = ?";

            Employee objEmployee = new Employee();
            // Matches EMAIL exactly; a count of zero means no employee has that address.
            if (Convert.ToInt32(objEmployee.InternalExecuteScalar(strSQL, strEmail)) == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Este método verifica se um determinado funcionario existe
        /// </summary>
        /// <param name="strCPF"></param>
        /// <returns></returns>
        public static bool IsExistEmployee (string strCPF)
        {
            // Follows the same pattern as the email check, keyed by CPF.
            string strSQL = "select count (id) from employee where CPF = ?";

            Employee objEmployee = new Employee();
            if (Convert.ToInt32(objEmployee.InternalExecuteScalar(strSQL, strCPF)) == 0)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Este método verifica se um determinado funcionario está relaciondo a farmácia
        /// </summary>
        /// <param name="lngId"></param>
        /// <returns></returns>
        public static bool IsRelated(Int64 lngId)
        {
            // Counts link rows for lngId; any nonzero count means the employee is linked to a
            // drugstore.
            string strSQL = "select Count(id) from REL_DRUGSTORE_EMPLOYEE where employee_id = ?";

            var objEmployee = new Employee();
            if (Convert.ToInt32(objEmployee.InternalExecuteScalar(strSQL, lngId)) == 0)
            {
                return false;
            }
            
            return true;
        }

        public static List<Employee> SelectAllEmployee()
        {
            // Runs the same query as SelectAll.
            return new Employee().SelectInternal(new List<Employee>(), "select * from Employee") as List<Employee>;
        }

	}
}
