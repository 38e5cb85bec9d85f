/*
 * Reads doctors from the VW_DOCTOR view. A doctor comes back either as a loaded object, whose name
 * fields are upper-cased and never DBNull, or as a raw DataRow from SelectRow.
 */
using System;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.ComponentModel;
using System.Data;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class ViewDoctor : PsicoDataObject
    {
        public ViewDoctor()
            : base("VW_DOCTOR")
        {
        }

        /// <summary>
        /// Loads the view row with this id; the properties then read from it.
        /// </summary>
        public ViewDoctor(long lngId)
            : this()
        {
            SelectInternal(@"SELECT * FROM VW_DOCTOR WHERE ID = ?", lngId);
        }

        #region Properties
        public Int64 Id
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public String Name
        {
            get
            {
                // An empty column reads as an empty string. Any other value comes through the base
                // indexer already upper-cased.
                if (this["NAME"] == DBNull.Value)
                {
                    return "";
                }
                return (String) this["NAME"];
            }
            set { this["NAME"] = value; }
        }

        public String FullName
        {
            get
            {
                if (this["FULL_NAME"] == DBNull.Value)
                {
                    return "";
                }
                return (String)this["FULL_NAME"];
            }
            set { this["FULL_NAME"] = value; }
        }
        #endregion

        public override DataObject CreateNew()
        {
            return new ViewDoctor();
        }

        protected override string[] ReadOnlyFields
        {
            get
            {
                return new string[] { "id" };
            }
        }

        protected override string[] PrimaryKeyFields
        {
            get
            {
                return new string[] { "id" };
            }
        }

        /// <summary>
        /// Holds DatabaseLock.SYNC_ROOT only while the DataSet is filled. Returns null when no row
        /// has the id, else the first row. The DataRow is read directly, so its strings are not
        /// upper-cased the way the properties are.
        /// </summary>
        public static DataRow SelectRow(long id)
        {
            DataSet row;
            lock (DatabaseLock.SYNC_ROOT)
            {
                const string query = "SELECT * FROM VW_DOCTOR WHERE ID = ?";
                row = DataObjectRow.DataSource(query, id);    
            }
            
            if (row.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            return row.Tables[0].Rows[0];
        }
    }
}
