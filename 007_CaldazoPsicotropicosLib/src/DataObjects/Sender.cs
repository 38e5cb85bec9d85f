/*
 * Maps a sender that extends a company: the SENDER row is keyed by company_id, and reads join the
 * company table, so the company's columns, such as cnpj and name, arrive with the sender's. Writes
 * keep both tables in step. Inserting creates the company first and stores its id as the sender
 * key. Updating saves the company's CNPJ and name before the sender row. Deleting removes the
 * sender row and then the company, restoring the sender row if the company delete throws. The
 * static ObjectDataSource methods repeat these steps, and InsertSenderRow lets the static Insert
 * write only the sender row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObjectAttribute(true)]
    public class Sender : PsicoDataObject
    {
        /// <summary>
        /// Set to true when SenderBlocked is assigned a value different from its current one.
        /// </summary>
        private bool _mblnDataChanged;
        public Sender()
            : base("Sender")
        {
        }

        /// <summary>
        /// Loads the sender whose company_id equals lngID together with its company row.
        /// </summary>
        public Sender(long lngID)
            : this()
        {
            string strSql = string.Format("SELECT d.*,c.* FROM Sender d inner join company c on (c.id=d.company_id) WHERE d.company_id={0}", lngID);
            SelectInternal(strSql);
        }

        public bool IsFormFilled
        {
            get
            {
                // Stored as 1 or 0; any value above zero reads as true.
                return (Convert.ToInt16(this["IS_FORM_FILLED"]) > 0);
            }
            set
            {
                this["IS_FORM_FILLED"] = (value == true) ? 1 : 0;
            }
        }

        public bool IsLoginUsed
        {
            get
            {
                return (Convert.ToInt16(this["IS_LOGIN_USED"]) > 0);
            }
            set
            {
                this["IS_LOGIN_USED"] = (value == true) ? 1 : 0;
            }
        }


        /// <summary>
        /// The sender's Id is its company_id column, so it equals the id of the linked company row.
        /// </summary>
        public long Id
        {
            get
            {
                return Convert.ToInt64(this["COMPANY_ID"]);
            }
            set
            {
                this["COMPANY_ID"] = value;
            }
        }

        public string Name
        {
            get
            {
                if (this["NAME"] == DBNull.Value)
                {
                    return string.Empty;
                }
                return (string)this["NAME"];
            }
            set
            {
                this["NAME"] = value;
            }
        }

        public string Email
        {
            get
            {
                if (this["EMAIL"] == DBNull.Value)
                {
                    return string.Empty;
                }
                return (string)this["EMAIL"];
            }
            set
            {
                this["EMAIL"] = value;
            }
        }

        public string CPF
        {
            get
            {
                if (this["CPF"] == DBNull.Value)
                {
                    return string.Empty;
                }
                return (string)this["CPF"];
            }
            set
            {
                this["CPF"] = value;
            }
        }

        public string Password
        {
            get
            {
                if (this["PWD"] == DBNull.Value)
                {
                    return string.Empty;
                }
                return (string)this["PWD"];
            }
            set
            {
                this["PWD"] = value;
            }
        }

        public string CNPJ
        {
            get
            {
                if (this["CNPJ"] == DBNull.Value)
                {
                    return string.Empty;
                }
                return (string)this["CNPJ"];
            }
            set
            {
                this["CNPJ"] = value;
            }
        }

        public int Type
        {
            get
            {
                // Read through Convert.ToInt16, so a stored value outside the short range throws
                // OverflowException.
                return Convert.ToInt16(this["TYPE"]);
            }
            set
            {
                this["TYPE"] = value;
            }
        }

        public bool ProductionMode
        {
            get
            {
                // A null or DBNull column reads as false.
                if (this["PRODUCTION_MODE"] == null || this["PRODUCTION_MODE"] == DBNull.Value)
                {
                    return false;
                }
                return Convert.ToBoolean(this["PRODUCTION_MODE"]);
            }
            set
            {
                this["PRODUCTION_MODE"] = value;
            }
        }

        public DateTime SenderBlocked
        {
            get
            {
                // DateTime.MinValue stands for a missing block date.
                if (this["SEND_BLOCKED"] == DBNull.Value)
                {
                    return DateTime.MinValue;
                }
                return Convert.ToDateTime(this["SEND_BLOCKED"]);
            }
            set
            {
                if (SenderBlocked != value)
                {
                    _mblnDataChanged = true;
                }
                this["SEND_BLOCKED"] = value;
            }
        }

        protected override string[] ReadOnlyFields
        {
            get
            {
                // Marks id and the company columns that the join brings in as read-only for the
                // base class.
                return new string[] { "id", "cnpj", "name", "company_type", "region",
                    "licence", "address", "city", "fone", "fax", "secretary_of_health", "health_authority" };
            }
        }

        /// <summary>
        /// The sender row is identified by company_id alone.
        /// </summary>
        protected override string[] PrimaryKeyFields { get { return new string[] { "company_id" }; } }

        /// <summary>
        /// Deletes the sender row first, then the company. If the company delete throws,
        /// base.Insert puts the sender row back without running this class's Insert override, and
        /// the exception is rethrown.
        /// </summary>
        public override void Delete()
        {
            base.Delete();

            try
            {
                new Company(Id).Delete();
            }
            catch (Exception ex)
            {
                base.Insert();
                throw ex;
            }
        }

        /// <summary>
        /// The company must be inserted before the sender row, because the sender's key is the new
        /// company id copied into Id.
        /// </summary>
        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject Insert()
        {
            try
            {
                Company objCompany = new Company();
                objCompany.CNPJ = CNPJ;
                objCompany.Name = Name;
                objCompany.CompanyType = 1;
                objCompany.Insert();

                Id = objCompany.Id;

                return base.Insert();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Loads the company by Id, copies CNPJ and Name into it and saves it before saving the
        /// sender row.
        /// </summary>
        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject Update()
        {
            try
            {
                Company objCompany = new Company(Id);
                objCompany.CNPJ = CNPJ;
                objCompany.Name = Name;
                objCompany.CompanyType = 1;
                objCompany.Update();


                return base.Update();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new Sender();
        }

        #region Manter Padrão dos objetos

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Sender> SelectAll()
        {
            Sender objSender = new Sender();
            // The inner join returns only senders that have a matching company row.
            string strSql = @"select d.*,c.* from Sender d INNER JOIN company c on (c.id=d.company_id)";
            List<Sender> lstReturn = objSender.SelectInternal(new List<Sender>(), strSql) as List<Sender>;
            return lstReturn;
        }

        [DataObjectMethod(DataObjectMethodType.Select, false)]
        public static DataSet SelectToGridView(string strFind)
        {
            System.Text.StringBuilder sbSql = new System.Text.StringBuilder();
            string[] fields = new string[] { "c.Name" };
            sbSql.Append(" SELECT d.*,c.* FROM Sender d INNER JOIN company c on (c.id=d.company_id) ");
            // The WHERE clause is always appended, so SuperLike's output for an empty strFind
            // decides whether any rows are filtered.
            sbSql.Append(" WHERE ").Append(SQLFormat.SuperLike(fields, strFind, SQLFormat.EnumSQLLogic.AND));
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataSet objDS = DataObjectRow.DataSource(sbSql.ToString());

                return objDS;
            }
        }

        /// <summary>
        /// Calls base.Insert directly, so a caller that has already created the company can write
        /// the sender row without the Insert override creating a second company.
        /// </summary>
        private Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject InsertSenderRow()
        {
            return base.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Sender Insert(Sender d)
        {
            // Like the instance Insert, this creates the sender company first. The call below then
            // writes only the SENDER row with the new company key.
            Company objCompany = new Company();
            objCompany.CNPJ = d.CNPJ;
            objCompany.Name = d.Name;
            objCompany.CompanyType = 1;
            objCompany.Insert();

            d.Id = objCompany.Id;

            return d.InsertSenderRow() as Sender;
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Sender Update(Sender d)
        {
            // Saves the company's CNPJ and name here. d.Update then runs the Update override,
            // which loads and saves the company again before the sender row.
            Company objCompany = new Company(d.Id);
            objCompany.CNPJ = d.CNPJ;
            objCompany.Name = d.Name;

            objCompany.Update();

            return d.Update() as Sender;
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Sender d)
        {
            // The company is loaded before d.Delete removes the sender row; the Delete override
            // called on d also deletes the company by Id.
            Company objCompany = new Company(d.Id);
            d.Delete();
            objCompany.Delete();
        }

        #endregion

        /// <summary>
        /// Returns true when any TOP_MESSAGE row carries this sender id; the rows are read into
        /// generic DataObject instances only so they can be counted.
        /// </summary>
        public static bool HaveTopMessage(long id)
        {
            Sender objSender = new Sender();
            string strSql = "SELECT ID FROM TOP_MESSAGE WHERE Sender_ID = ?";

            List<Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject> lstReturn = objSender.SelectInternal(new List<Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject>(),
                                                                                                                strSql, id) as List<Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject>;
            if (lstReturn.Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Re-reads a sender by matching the id column of an old row against company.id; Rows[0]
        /// throws when no matching sender row remains.
        /// </summary>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            string strSql = "SELECT c.*,d.* FROM  Sender d INNER JOIN company c on c.id=d.company_id WHERE c.id=?";
            DataSet objDS;
            lock (DatabaseLock.SYNC_ROOT)
            {
                objDS = DataObjectRow.DataSource(strSql, objOldDataRow["id"]);
            }
            return objDS.Tables[0].Rows[0];
        }
    }
}
