/*
 * Maps a drugstore, stored as a DRUGSTORE row keyed by COMPANY_ID together with the COMPANY row it
 * points to, into one object whose properties span both tables. Loads join the two tables. Insert
 * and Update are overridden so the company row is written before the drugstore row, and Delete
 * removes the drugstore row before the company. Static methods serve grid paging, lookups by id or
 * CNPJ, duplicate checks and the data used for PDF output, and their DataObjectRow calls run under
 * the DatabaseLock.SYNC_ROOT lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using Exceptionless;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class Drugstore : PsicoDataObject
    {

        #region Construtores
        public Drugstore() : base("DRUGSTORE") { }
        /// <summary>
        /// Loads by company id with the drugstore and company columns joined into one row, so the
        /// properties of both tables are filled.
        /// </summary>
        public Drugstore(long lngID)
            : this()
        {
            var strSqlQuery = String.Format("SELECT d.*,c.* FROM drugstore d inner join company c on (c.id=d.company_id) WHERE d.company_id={0}", lngID);
            SelectInternal(strSqlQuery);
        }
        #endregion

        #region Propriedades
        public Int64 Id
        {
            // Id is the COMPANY_ID column, so the drugstore is identified by the id of its company
            // row.
            get { return Convert.ToInt64(this["COMPANY_ID"]); }
            set { this["COMPANY_ID"] = value; }
        }

        public Int64 RtEmployeeID
        {
            get
            {
                // This is the only property that also checks for null; a missing employee reads as
                // 0.
                if (base["RT_EMPLOYEE_ID"] == null || base["RT_EMPLOYEE_ID"] == DBNull.Value)
                    return 0;
                return Convert.ToInt64(base["RT_EMPLOYEE_ID"]);
            }
            set { this["RT_EMPLOYEE_ID"] = value; }
        }

        public string Name
        {
            get
            {
                if (this["NAME"] == DBNull.Value)
                    return "";
                return (string)this["NAME"];
            }
            set { this["NAME"] = value; }
        }

        public string CNPJ
        {
            get
            {
                if (this["CNPJ"] == DBNull.Value)
                    return "";
                return (string)this["CNPJ"];
            }
            set
            {
                this["CNPJ"] = value;
            }
        }

        public bool HasCustomCoverText
        {
            // Stored as a small integer: 1 reads as true and any other value reads as false.
            // Setting it writes 1 or 0.
            get { return GetValue<Int16>("HAS_CUSTOM_COVER_TEXT", 0) == 1 ? true : false; }
            set { SetValue("HAS_CUSTOM_COVER_TEXT", value == true ? 1 : 0); }
        }

        public string CoverText
        {
            // Unlike the other text properties, there is no mapping to an empty string here; the
            // default passed to GetValue is null.
            get { return GetValue<string>("CUSTOM_COVER_TEXT", null); }
            set { SetValue("CUSTOM_COVER_TEXT", value); }
        }

        public string Licence
        {
            get
            {
                // Uses ToString instead of a cast, so a non-string value in the column still reads
                // as text.
                if (this["licence"] == DBNull.Value)
                    return string.Empty;
                else
                    return this["licence"].ToString();
            }
            set { this["licence"] = value; }
        }

        public string Region
        {
            get
            {
                if (this["Region"] == DBNull.Value)
                    return "";
                return (string)this["Region"];
            }
            set { this["Region"] = value; }
        }
        public string Address
        {
            get
            {
                if (this["Address"] == DBNull.Value)
                    return "";
                return (string)this["Address"];
            }
            set { this["Address"] = value; }
        }

        public string City
        {
            get
            {
                if (this["City"] == DBNull.Value)
                    return "";
                return (string)this["City"];
            }
            set { this["City"] = value; }
        }
        public string Fone
        {
            get
            {
                if (this["Fone"] == DBNull.Value)
                    return "";
                return (string)this["Fone"];
            }
            set { this["Fone"] = value; }

        }
        public string Fax
        {
            get
            {
                if (this["Fax"] == DBNull.Value)
                    return "";
                return (string)this["Fax"];
            }
            set { this["Fax"] = value; }

        }

        public string SecretaryOfHealth
        {
            get
            {
                if (this["SECRETARY_OF_HEALTH"] == DBNull.Value)
                    return "";
                return (string)this["SECRETARY_OF_HEALTH"];
            }
            set { this["SECRETARY_OF_HEALTH"] = value; }
        }

        public string HealthAuthority
        {
            get
            {
                if (this["HEALTH_AUTHORITY"] == DBNull.Value)
                    return "";
                return (string)this["HEALTH_AUTHORITY"];
            }
            set { this["HEALTH_AUTHORITY"] = value; }
        }
        #endregion

        #region Métodos
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Drugstore> SelectAll()
        {
            var list = new Drugstore();
            return
                list.SelectInternal(new List<Drugstore>(), "select d.*,c.* from DRUGSTORE d INNER JOIN company c on (c.id=d.company_id)"
                                  ) as List<Drugstore>;
        }

        /// <summary>
        /// Pages drugstores filtered on the company name through SuperLike and orders them by that
        /// name. Unlike the Doctor grid, the WHERE clause is appended even when strFind is empty.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int length, string strFind)
        {
            var objStringBuilder = new StringBuilder();

            string[] columns = { "c.Name" };

            objStringBuilder.Append("SELECT ");
            objStringBuilder.Append(SQLFormat.Limit(length));
            objStringBuilder.Append(SQLFormat.OffSet(offset));
            objStringBuilder.Append(" d.*, c.* FROM drugstore d INNER JOIN company c on (c.id = d.company_id) ");
            objStringBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(columns, strFind, SQLFormat.EnumSQLLogic.OR));
            objStringBuilder.Append(" ORDER BY c.name");
            var stringBuilder = objStringBuilder.ToString();

            lock (DatabaseLock.SYNC_ROOT)
                return DataObjectRow.DataSource(stringBuilder);
        }

        /// <summary>
        /// Counts with the same join and filter as SelectToGridView and turns the total into a
        /// number of pages for rowsPerPage.
        /// </summary>
        public static int GetPagesCount(int rowsPerPage, string filter)
        {
            var drugstore = new Drugstore();
            var objStringBuilder = new StringBuilder();

            string[] columns = { "c.Name" };

            objStringBuilder.Append("SELECT COUNT(id) FROM drugstore d INNER JOIN company c on (c.id = d.company_id) ");
            objStringBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(columns, filter, SQLFormat.EnumSQLLogic.OR));
            string strCondition = objStringBuilder.ToString();
            return (int)DataObjectUtils.CalculatePagesCount(Convert.ToInt32(drugstore.InternalExecuteScalar(strCondition)), rowsPerPage);

        }

        /// <summary>
        /// Inserts the drugstore through d.Insert, the override below, which creates the company
        /// and uses its generated id as the drugstore's COMPANY_ID.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Drugstore Insert(Drugstore d)
        {
            return (Drugstore)d.Insert();
        }

        /// <summary>
        /// Copies the company fields onto a Company loaded by d.Id and writes it, then calls
        /// d.Update. That is the override below, which writes the company again with CompanyType 1
        /// and then writes the drugstore row.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Drugstore Update(Drugstore d)
        {
            var companyToUpdate = new Company(d.Id)
            {
                CNPJ = d.CNPJ,
                Name = d.Name,
                Licence = d.Licence,
                Region = d.Region,
                Address = d.Address,
                City = d.City,
                Fone = d.Fone,
                Fax = d.Fax,
                SecretaryOfHealth = d.SecretaryOfHealth,
                HealthAuthority = d.HealthAuthority
            };
            companyToUpdate.Update();

            return (Drugstore)d.Update();
        }

        /// <summary>
        /// The Company is loaded while the drugstore row still exists; d.Delete is the override
        /// below.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Drugstore d)
        {
            var objCompany = new Company(d.Id);

            d.Delete();
            objCompany.Delete();
        }

        /// <summary>
        /// Tells whether any TOP_MESSAGE row was sent by this company id. The Drugstore instance
        /// only supplies SelectInternal, and the rows are gathered as plain DataObject items.
        /// </summary>
        public static bool HaveTopMessage(long id)
        {
            var objTopMessage = new Drugstore();
            var resultSet = objTopMessage.SelectInternal(new List<DataObject>(), "SELECT ID FROM TOP_MESSAGE WHERE SENDER_COMPANY_ID = ?", id) as List<DataObject>;
            return resultSet.Count > 0 ? true : false;
        }

        /// <summary>
        /// Reloads the joined row for the old row's id; if no row matches, Rows[0] throws.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string strSqlQuery = "SELECT c.*,d.* FROM  drugstore d INNER JOIN company c on c.id=d.company_id WHERE c.id=?";

            DataSet ds;
            lock (DatabaseLock.SYNC_ROOT)
                ds = DataObjectRow.DataSource(strSqlQuery, objOldDataRow["id"]);
            return ds.Tables[0].Rows[0];
        }

        /// <summary>
        /// Removes the drugstore row before its company. If deleting the company throws,
        /// base.Insert puts the drugstore row back without going through the override, so no new
        /// company is created, and the exception is thrown again.
        /// </summary>
        public override void Delete()
        {
            base.Delete();
            try
            {
                new Company(Id).Delete();
            }
            catch (Exception objException)
            {
                base.Insert();
                throw objException;
            }
        }

        /// <summary>
        /// CompanyType 1 marks the company as a drugstore, which is the value IsExistCNPJ filters
        /// on. If the company insert throws, the drugstore row is never written.
        /// </summary>
        public override DataObject Insert()
        {
            // Chamada do registro pai no banco
            try
            {
                var objCompany = new Company();
                objCompany.CNPJ = CNPJ;
                objCompany.Name = Name;
                objCompany.CompanyType = 1;

                objCompany.Licence = Licence;
                objCompany.Region = Region;
                objCompany.Address = Address;
                objCompany.City = City;
                objCompany.Fone = Fone;
                objCompany.Fax = Fax;
                objCompany.SecretaryOfHealth = SecretaryOfHealth;
                objCompany.HealthAuthority = HealthAuthority;
                objCompany.Insert();
                Id = objCompany.Id;


                return base.Insert();
            }
            catch (Exception objException)
            {
                throw objException;
            }
        }

        /// <summary>
        /// Writes the company loaded by Id with this object's fields and type 1 before the
        /// drugstore row, so a failure in the company update stops the drugstore update.
        /// </summary>
        public override DataObject Update()
        {
            // Chamada do registro pai no banco
            try
            {
                var companyToUpdate = new Company(this.Id)
                {
                    CNPJ = this.CNPJ,
                    Name = this.Name,
                    CompanyType = 1,
                    Licence = this.Licence,
                    Region = this.Region,
                    Address = this.Address,
                    City = this.City,
                    Fone = this.Fone,
                    Fax = this.Fax,
                    SecretaryOfHealth = this.SecretaryOfHealth,
                    HealthAuthority = this.HealthAuthority
                };
                companyToUpdate.Update();
                return base.Update();
            }
            catch (Exception objException)
            {
                throw objException;
            }
        }
        /// <summary>
        /// Returns the drugstore with that company id in a list, which is empty when no row
        /// matches.
        /// </summary>
        public static List<Drugstore> SelectById(long id)
        {
            const string strSql = "SELECT C.*, D.* FROM DRUGSTORE D INNER JOIN COMPANY C ON C.ID=D.COMPANY_ID WHERE C.ID = ?";
            var list = new Drugstore();
            return list.SelectInternal(new List<Drugstore>(), strSql, id) as List<Drugstore>;
        }

        #region PDF Generator

        /// <summary>
        /// Gathers, for PDF output, the employee, company and drugstore cover-text columns, reached
        /// from an employee through rel_drugstore_employee; the value of
        /// lngPurchaseMAnufactureGroupID is compared with e.id. When the row read has no id, null
        /// is returned.
        /// </summary>
        public static DataObjectRow Select(long lngPurchaseMAnufactureGroupID)
        {
            var sbQuery = new StringBuilder();
            sbQuery.Append(
                "SELECT e.id, e.name as employee_name, e.crf, e.region, c.name,c.cnpj, c.licence, c.region as uf, c.address, c.fone, c.fax, c.city, c.secretary_of_health, c.health_authority, d.custom_cover_text, d.has_custom_cover_text FROM employee e INNER JOIN rel_drugstore_employee rde ON(rde.employee_id = e.id) INNER JOIN company c ON(rde.drugstore_company_id = c.id) INNER JOIN drugstore d on d.COMPANY_ID = c.id");
            sbQuery.Append(" WHERE e.id = " + lngPurchaseMAnufactureGroupID);

            DataObjectRow data = null;
            try
            {
                lock (DatabaseLock.SYNC_ROOT)
                    data = DataObjectRow.SelectSingle(sbQuery.ToString());
            }
            catch (Exception objException)
            {
                throw objException;
            }
            if (data["id"] == null)
                return null;
            return data;
        }

        /// <summary>
        /// Follows the same pattern for the joined drugstore and company columns of one company id,
        /// returning null when the row read has no id.
        /// </summary>
        public static DataObjectRow SelectDrugstoreById(long lngDrugstoreId)
        {
            var sbQuery = new StringBuilder();
            sbQuery.Append("SELECT C.*, D.* FROM DRUGSTORE D INNER JOIN COMPANY C ON C.ID=D.COMPANY_ID WHERE C.ID = " + lngDrugstoreId);

            DataObjectRow data;
            try
            {
                lock (DatabaseLock.SYNC_ROOT)
                    data = DataObjectRow.SelectSingle(sbQuery.ToString());
            }
            catch (Exception objException)
            {
                throw objException;
            }
            if (data["id"] == null)
                return null;
            return data;
        }
        #endregion

        #region Core Method Validation
        public override DataObject CreateNew()
        {
            return new Drugstore();
        }
        /// <summary>
        /// Lists id together with the company columns that the join brings in; those columns are
        /// written through Company in Insert and Update. The key is company_id, not id.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get { return new[] { "id", "cnpj", "name", "company_type", "licence", "region", "address", "city", "fone", "fax", "secretary_of_health", "health_authority" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new[] { "company_id" }; }
        }

        #endregion
        /// <summary>
        /// True when at least one company of type 1 with that CNPJ has a drugstore row; the count
        /// goes through Convert.ToInt32 before it is compared with zero.
        /// </summary>
        public static bool IsExistCNPJ(string strCNPJ)
        {
            var strQuery = "select count(id) from company p inner join drugstore m on(p.id = m.company_id) where p.company_type = 1 and p.CNPJ = ?";

            return (Convert.ToInt32(new Drugstore().InternalExecuteScalar(strQuery, strCNPJ)) == 0) ? false : true;
        }

        /// <summary>
        /// Returns the COMPANY rows whose id appears in more than one DRUGSTORE row; the columns
        /// come from COMPANY alone.
        /// </summary>
        public static List<Drugstore> GetDuplications()
        {

            return new Drugstore().SelectInternal(new List<Drugstore>(), @"SELECT COMPANY.* FROM COMPANY
                                                                                INNER JOIN
                                                                                (SELECT COUNT(COMPANY_ID) AS COUNTER, COMPANY_ID

                                                                                FROM DRUGSTORE GROUP BY COMPANY_ID HAVING COUNT(COMPANY_ID) > 1) C

                                                                                ON COMPANY.ID = C.COMPANY_ID") as List<Drugstore>;
        }
        #endregion
    }
}
