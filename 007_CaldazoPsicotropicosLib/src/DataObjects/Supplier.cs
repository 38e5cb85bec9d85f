/*
 * Represents a supplier as a SUPPLIER row joined to its COMPANY row, linked by company_id, so
 * every read joins the two tables and every write touches both. Name and CNPJ belong to the
 * company side. The instance Insert and Update first write a Company with those values and type 2,
 * and then let the base class write the SUPPLIER row. The static wrappers used by data-bound
 * controls combine the two in their own ways. Insert bypasses the override through
 * InsertSupplierRow, so the company is created only once, while Update and Delete call the
 * overrides. The remaining statics build keyed, filtered or paged queries over the same join.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Data;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class Supplier : PsicoDataObject
    {
        #region Constructors

        public Supplier()
            : base("Supplier")
        {

        }

        /// <summary>
        /// lngID is matched against d.company_id, so callers pass the company id, which is also the
        /// value the Id property returns.
        /// </summary>
        public Supplier(long lngID)
            : this()
        {
            string strSQL;
            strSQL = string.Format("SELECT d.*,c.* FROM Supplier d inner join company c on (c.id=d.company_id) WHERE d.company_id={0}", lngID);
            SelectInternal(strSQL);
        }

        #endregion

        #region Properties

        ///<summary>
        /// Propriedade codigo 
        ///</summary>
        public long Id
        {
            get
            {
                // The supplier's identity is the COMPANY_ID column; no separate supplier id is
                // read.
                return Convert.ToInt64(this["COMPANY_ID"]);
            }
            set
            {
                this["COMPANY_ID"] = value;
            }
        }

        ///<summary>
        /// Nome do fornecedor. 
        ///</summary>
        public string Name
        {
            get
            {
                // DBNull reads as an empty string. City, Fone and Fax below follow the same rule.
                return this["NAME"] == DBNull.Value ? string.Empty : (string)(this["NAME"]);
            }
            set
            {
                this["NAME"] = value;
            }
        }

        /// <summary>
        /// CNPJ 
        /// </summary>
        public string CNPJ
        {
            get
            {
                return this["CNPJ"] == DBNull.Value ? string.Empty : (string)(this["CNPJ"]);
            }
            set
            {
                this["CNPJ"] = value;
            }
        }

        /// <summary>
        /// Cidade do Forncedores / Distribuidora
        /// </summary>
        public string City
        {
            get
            {
                return this["City"] == DBNull.Value ? string.Empty : (string)(this["City"]);
            }
            set
            {
                this["City"] = value;
            }
        }

        /// <summary>
        /// Telefone do Forncedores / Distribuidora
        /// </summary>
        public string Fone
        {
            get
            {
                return this["Fone"] == DBNull.Value ? string.Empty : (string)(this["Fone"]);
            }
            set
            {
                this["Fone"] = value;
            }
        }

        /// <summary>
        /// Fax do Forncedores / Distribuidora
        /// </summary>
        public string Fax
        {
            get
            {
                return this["Fax"] == DBNull.Value ? string.Empty : (string)(this["Fax"]);
            }
            set
            {
                this["Fax"] = value;
            }
        }

        /// <summary>
        /// Observações dos Forncedores / Distribuidora
        /// </summary>
        public string Observation
        {
            get
            {
                // Both DBNull and a null reference read as an empty string.
                if ((base["OBSERVATION"] == DBNull.Value) || (base["OBSERVATION"] == null))
                {
                    return string.Empty;
                }
                else
                {
                    // Encodes the text with the process default encoding and decodes those bytes
                    // as UTF-8. Plain ASCII text comes back unchanged; other characters depend on
                    // what the default encoding is on the running platform.
                    var utf8Bytes = Encoding.Default.GetBytes(this["OBSERVATION"].ToString());
                    var outputStr = Encoding.UTF8.GetString(utf8Bytes);
                    return outputStr;
                }
            }
            set
            {
                this["OBSERVATION"] = value;
            }
        }

        /// <summary>
        /// Campos que são somente leitura (para fazer updates, etc)
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            // Lists id together with the columns that arrive from the COMPANY side of the join.
            // Name and CNPJ reach the database through the Company object in Insert and Update.
            get
            {
                return new String[]
                           {
                               "id",
                               "cnpj",
                               "name",
                               "company_type",
                               "licence",
                               "region",
                               "address",
                               "city",
                               "fone",
                               "fax",
                               "secretary_of_health",
                               "health_authority"
                           };
            }
        }

        /// <summary>
        /// Campos que são primary key da tabela.
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            get
            {
                // The key is company_id, the same column the Id property maps to, so a supplier is
                // identified by its company.
                return new String[]
                           {
                               "company_id"
                           };
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The company must exist first, because its Id becomes this supplier's COMPANY_ID before
        /// base.Insert writes the SUPPLIER row. If cony.Insert throws, no supplier row is
        /// attempted.
        /// </summary>
        public override DataObject Insert()
        {
            try
            {
                var cony = new Company();
                cony.CNPJ = this.CNPJ;
                cony.Name = this.Name;
                cony.CompanyType = 2; //fornecedor/distribuidora
                cony.Insert();
                // Links the new SUPPLIER row to the company just inserted.
                this.Id = cony.Id;

                return base.Insert();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// The supplier row is deleted first, then its company. If the company delete throws,
        /// base.Insert puts the supplier row back and the exception is rethrown, so the supplier is
        /// not left deleted while its company remains.
        /// </summary>
        public override void Delete()
        {
            base.Delete();
            try
            {
                var cony = new Company(this.Id);
                cony.Delete();
            }
            catch (Exception e)
            {
                base.Insert();
                throw e;
            }
        }

        /// <summary>
        /// The company is loaded by Id and given the current Name, CNPJ and type before the
        /// SUPPLIER row is updated. If Company.Update throws, the supplier row is not touched.
        /// </summary>
        public override DataObject Update()
        {
            try
            {
                var cony = new Company(this.Id);
                cony.CNPJ = CNPJ;
                cony.Name = Name;
                cony.CompanyType = 2; //fornecedor/distribuidora
                cony.Update();

                return base.Update();
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        #endregion

        public override DataObject CreateNew()
        {
            return new Supplier();
        }

        /// <summary>
        /// Calls base.Insert directly, skipping the override, so the static Insert can write the
        /// SUPPLIER row for a company it has already created.
        /// </summary>
        private DataObject InsertSupplierRow()
        {
            return base.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Supplier> SelectAll()
        {
            return new Supplier().SelectInternal(new List<Supplier>(), 
                "select d.*,c.* from Supplier d INNER JOIN company c on (c.id=d.company_id)") as List<Supplier>;
        }

        /// <summary>
        /// CNPJ is compared exactly on the COMPANY side. The optional transaction lets a caller run
        /// the lookup inside its own unit of work.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Supplier> SelectByCnpj(string cnpj, IDbTransaction transaction = null)
        {
            return Query<Supplier>(transaction, "SELECT SUPPLIER.*, COMPANY.* FROM SUPPLIER INNER JOIN COMPANY ON (COMPANY.ID = SUPPLIER.COMPANY_ID) WHERE COMPANY.CNPJ = ? ORDER BY ID", new object[] { cnpj });
        }

        /// <summary>
        /// Runs without a transaction and is true when at least one joined supplier row has this
        /// CNPJ.
        /// </summary>
        public static bool HasCnpj(string cnpj)
        {
            return SelectByCnpj(cnpj).Count > 0;
        }

        /// <summary>
        /// id is a company id. The method returns null when nothing matches and the first row
        /// otherwise.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static Supplier SelectById(long id)
        {
            const string query = "SELECT SUPPLIER.*,COMPANY.* FROM SUPPLIER INNER JOIN COMPANY ON (COMPANY.ID = SUPPLIER.COMPANY_ID) WHERE COMPANY.ID = ?";
            var list = new Supplier().SelectInternal(new List<Supplier>(), query, new object[] { id }) as List<Supplier>;
            if (list.Count == 0) return null;
            return list[0];
        }

        /// <summary>
        /// Uses the same c.Name filter and join as SelectToGridView, so the page count agrees with
        /// the rows the grid pages through.
        /// </summary>
        public static int GetPagesCount(int rowsPerPage, string filter)
        {
            var ds = new Supplier();
            var sbld = new StringBuilder();
            var fields = new [] { "c.Name" };
            sbld.Append(" SELECT COUNT(id) FROM Supplier d INNER JOIN company c on (c.id = d.company_id) ");
            sbld.Append(" WHERE " + SQLFormat.SuperLike(fields, filter, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));
            string strSql = sbld.ToString();
            object resultToExecute = ds.InternalExecuteScalar(strSql);
            int intResult = Convert.ToInt32(resultToExecute);
            
            return (int)DataObjectUtils.CalculatePagesCount(intResult, rowsPerPage);
        }

        /// <summary>
        /// The Limit and OffSet fragments sit right after SELECT and before the column list, and
        /// ORDER BY c.name keeps the page boundaries in a fixed order between calls.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind)
        {
            var sbld = new StringBuilder();
            var fields = new [] { "c.Name" };
            sbld.Append(" SELECT ");
            sbld.Append(SQLFormat.Limit(length));
            sbld.Append(SQLFormat.OffSet(offset));
            sbld.Append(" d.*,c.* FROM Supplier d INNER JOIN company c on (c.id = d.company_id) ");
            sbld.Append(" WHERE " + SQLFormat.SuperLike(fields, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));
            sbld.Append(" ORDER BY c.name");
            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(sbld.ToString());
            }
        }

        /// <summary>
        /// Creates the COMPANY row with type 2 and sets d.Id, then inserts only the SUPPLIER row,
        /// which refers to that company.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Supplier Insert(Supplier d)
        {
            var cony = new Company();
            cony.CNPJ = d.CNPJ;
            cony.Name = d.Name;
            cony.CompanyType = 2; //fornecedor/distribuidora
            cony.Insert();
            d.Id = cony.Id;

            Supplier myInsertedDistributor = (Supplier)d.InsertSupplierRow();

            return myInsertedDistributor;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Supplier Update(Supplier d)
        {
            // Updates the company's CNPJ and Name here. d.Update() then runs the instance
            // override, which loads and updates the same company again before it writes the
            // SUPPLIER row.
            var cony = new Company(d.Id);
            cony.CNPJ = d.CNPJ;
            cony.Name = d.Name;
            cony.Update();

            return (Supplier)d.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Supplier d)
        {
            // The Company is loaded before d.Delete() runs, while its row still exists. d.Delete()
            // is the override, which itself removes the supplier row and then the company.
            var cony = new Company(d.Id);
            d.Delete();
            cony.Delete();
        }

        /// <summary>
        /// True when any TOP_MESSAGE row refers to this id through Supplier_ID.
        /// </summary>
        public static bool HaveTopMessage(long id)
        {
            return (new Supplier().SelectInternal(new List<DataObject>(), "SELECT ID FROM TOP_MESSAGE WHERE Supplier_ID = ?", id) as List<DataObject>).Count > 0;
        }

        /// <summary>
        /// Re-reads the joined row using the id of an existing DataRow. With no match, Rows[0]
        /// throws IndexOutOfRangeException instead of returning null.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string strSQL = "SELECT * FROM Supplier d INNER JOIN company c on (c.id=d.company_id) WHERE id=?";
            DataSet ds;
            lock (DatabaseLock.SYNC_ROOT)
            {
                ds = DataObjectRow.DataSource(strSQL, objOldDataRow["id"]);
            }
            DataRow dr = ds.Tables[0].Rows[0];
            return dr;
        }
    }
}
