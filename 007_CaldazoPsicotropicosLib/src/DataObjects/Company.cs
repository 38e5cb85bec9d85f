/*
 * Maps rows of the COMPANY table to a Company object. Its text properties turn DBNull into an
 * empty string and CompanyType turns it into -1, so callers get plain values instead of database
 * nulls. Lookups come by id, by CNPJ as a typed object or as a raw DataRow, by a name search
 * returned as a DataSet for grids, or as the whole table. The static Insert, Update and Delete
 * wrappers are marked for data-source binding. Every direct DataObjectRow call is made inside
 * DatabaseLock.SYNC_ROOT.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.Collections.Generic;
using System.Linq;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class Company : PsicoDataObject
    {
        /// <summary>
        /// Passes the table name COMPANY to the base class; the id constructor chains here.
        /// </summary>
        public Company() : base("COMPANY")
        {
        }
        
        public Company(long lngID) : this()
        {
            // The id is formatted into the query text and the matching row is loaded into this
            // instance.
            string strSQL = string.Format("SELECT * FROM company WHERE id={0}", lngID);
            SelectInternal(strSQL);
        }

        public Int64 Id
        {
            // base["ID"] and this["ID"] reach the same inherited indexer, since Company declares
            // no indexer of its own.
            get { return Convert.ToInt64(base["ID"]); }
            set { base["ID"] = value; }
        }

        public String Name
        {
            get 
            {
                // DBNull reads as an empty string; any other value must be a string, or the cast
                // throws.
                if (this["NAME"] == DBNull.Value)
                    return "";
                return (String)this["NAME"];
            }
            set 
            { 
                this["NAME"] = value; 
            }
        }

        public Int32 CompanyType 
        {
            get 
            {
                // A missing type reads as -1. Stored values go through Convert.ToInt16, so they
                // must fit the Int16 range even though the property is Int32, or OverflowException
                // is thrown.
                if (this["company_type"] == DBNull.Value)
                    return -1;
                return Convert.ToInt16(this["company_type"]);
            }
            set 
            {
                this["company_type"] = value;
            }
        }

        public String CNPJ
        {
            get 
            {
                if (this["CNPJ"] == DBNull.Value)
                    return "";
                return (String) this["CNPJ"];
            }
            set 
            {
                this["CNPJ"] = value; 
            }
        }
		
        public String Licence
        {
            get
            {
                if (this["licence"] == DBNull.Value)
                    return String.Empty;
                // Licence uses ToString where the other text properties cast, so a non-string
                // column value is converted instead of throwing.
                return this["licence"].ToString();
            }
            set
            {
                this["licence"] = value;
            }
        }

        public String Region
        {
            get 
            {
                if (this["Region"] == DBNull.Value)
                    return "";
                return (String) this["Region"]; } 
            set { this["Region"] = value; }
        }
		
        public String Address
        {
            get 
            {
                if (this["Address"] == DBNull.Value)
                    return "";
                return (String) this["Address"];
            }
            set { this["Address"] = value; }
        }

        public String City
        {
            get 
            {
                if (this["City"] == DBNull.Value)
                    return "";
                return (String) this["City"];
            }
            set { this["City"] = value; }
        }

        public String Fone
        {
            get 
            {
                if (this["Fone"] == DBNull.Value)
                    return "";
                return (String) this["Fone"];
            }
            set { this["Fone"] = value; }
        }

        public String Fax
        {
            get 
            {
                if (this["Fax"] == DBNull.Value)
                    return "";
                return (String) this["Fax"];
            }
            set { this["Fax"] = value; }
        }
       
        public String SecretaryOfHealth
        {
            get 
            {
                if (this["SECRETARY_OF_HEALTH"] == DBNull.Value)
                    return "";
                return (String) this["SECRETARY_OF_HEALTH"];
            }
            set { this["SECRETARY_OF_HEALTH"] = value; }
        }

        public String HealthAuthority
        {
            get 
            {
                if (this["HEALTH_AUTHORITY"] == DBNull.Value)
                    return "";
                return (String) this["HEALTH_AUTHORITY"];
            }
            set { this["HEALTH_AUTHORITY"] = value; }
        }

        public static Company Select(string cnpj, IDbTransaction transaction = null)
        {
            // The CNPJ is a bound parameter. The optional transaction is passed on to Query, and
            // the first match is returned, or null when there is none.
            return Query<Company>(transaction, "SELECT * FROM COMPANY WHERE CNPJ = ?", cnpj).FirstOrDefault();
        }

		public static DataRow SelectRow(string cnpj)
		{
			// Holds the shared database lock around the raw DataSource call, as the other direct
			// DataObjectRow calls in these classes do.
			lock (DatabaseLock.SYNC_ROOT)
			{
				DataSet dt = DataObjectRow.DataSource(
								"SELECT * FROM COMPANY WHERE CNPJ = ?", cnpj);

				// An empty result gives null. With several matching rows, only the first is
				// returned.
				if (dt.Tables[0].Rows.Count == 0)
				    return null;

				return dt.Tables[0].Rows[0];
			}
		}

        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static List<Company> SelectAll()
        {
            return new Company().SelectInternal(new List<Company>(),
                    "select * from Company") as List < Company>;
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static Company SelectById(long id)
        {
            // The id is bound as a parameter, and the count check turns a missing row into null
            // rather than an index error.
            List<Company> list = 
                    new Company().SelectInternal(new List<Company>(),
                    "select * from Company where id = ?", id) as List<Company>;

            if (list.Count > 0)
                return list[0];
            else
                return null;
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                StringBuilder sb = new StringBuilder();
                // Only Name is searched; SuperLike receives OR and then AND as its two logic
                // arguments.
                string[] superLikeFields = new string[] { "Name" };

                sb.Append(" SELECT * FROM Company ");
                sb.Append(" WHERE ").Append(
                    SQLFormat.SuperLike(superLikeFields,
                    strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));

                // Returns a raw DataSet rather than Company objects, which is what the grid
                // binding consumes.
                return DataObjectRow.DataSource(sb.ToString());
            }
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Insert)]
        public static Company Insert(Company d)
        {
            // Casts the inherited Insert result back to Company; any other runtime type would
            // throw InvalidCastException.
            return (Company)d.Insert();
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Update)]
        public static Company Update(Company d)
        {
            return (Company)d.Update();
        }

        [DataObjectMethodAttribute(DataObjectMethodType.Delete)]
        public static void Delete(Company d)
        {
            d.Delete();
        }

        public override DataObject CreateNew()
        {
            // Lets base-class code get a new Company without knowing the concrete type.
            return new Company();
        }

        protected override string[] ReadOnlyFields
        {
            // id is read-only here and the sole primary key column below.
            get { return new String[] { "id" };}
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new String[] { "id" }; }
        }
    }
}
