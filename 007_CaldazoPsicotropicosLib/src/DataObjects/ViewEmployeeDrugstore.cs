/*
 * Reads employee-drugstore entries from a database view, one by id or all at once, exposing only
 * the id and a single text column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class ViewEmployeeDrugstore : PsicoDataObject
    {
        public ViewEmployeeDrugstore()
            : base("VIEW_EMPLOYEE_DRUGSTORE")
        {
        }
        public ViewEmployeeDrugstore(Int64 lngId)
            : this()
        {
            // Loads the single view row for this id into the object.
            SelectInternal("SELECT * FROM VIEW_EMPLOYEE_DRUGSTORE WHERE ID = ?", lngId);
        }

        #region Properties

        public Int64 Id
        {
            get { return Convert.ToInt64(this["ID"]); }
        }

        public String EmployeeDrugstore
        {
            get
            {
                // An empty column reads as String.Empty. Other values are converted to string
                // after the base indexer upper-cases them.
                if (this["EMPLOYEE_DRUGSTORE"] == DBNull.Value)
                {
                    return String.Empty;
                }
                return this["EMPLOYEE_DRUGSTORE"].To<String>();
            }
        }

        #endregion

        public override DataObject CreateNew()
        {
            return new ViewEmployeeDrugstore();
        }

        protected override string[] ReadOnlyFields
        {
            // No read-only or key fields are listed, and no property has a setter.
            get { return new string[0]; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new string[0]; }
        }

        /// <summary>
        /// Seleciona todos os registros
        /// </summary>
        public static List<ViewEmployeeDrugstore> SelectAll()
        {
            const string query = "SELECT * FROM VW_EMPLOYEE_DRUGSTORE";

            var viewEmployeeDrugStore = new ViewEmployeeDrugstore();
            // The as cast yields the filled list; an empty view gives an empty list.
            var list =
                viewEmployeeDrugStore.SelectInternal(new List<ViewEmployeeDrugstore>(), query) as
                List<ViewEmployeeDrugstore>;
            return list;
        }
    }
}
