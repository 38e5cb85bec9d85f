/*
 * Copies a DataObjectRow into a detached DataRow. It builds a new DataTable with one column per
 * key, so each call gets its own schema, then fills a row created from that table. The row is not
 * added to the table.
 */
using System;
using Bridevan.Biblioteca.DatabaseLib;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.Utils
{
    public class ConvertDataObjectRow
    {
        public static DataRow ToDataRow(DataObjectRow objDataObjectRow)
        {
            DataTable objDataTable = new DataTable();
            foreach (string key in objDataObjectRow.Keys)
            {
                objDataTable.Columns.Add(key);
            }

            DataRow objDataRow = objDataTable.NewRow();
            foreach (string key in objDataObjectRow.Keys)
            {
                // Null values are written as DBNull.Value, which is how a DataRow stores a missing
                // value.
                objDataRow[key] = objDataObjectRow[key] == null ? DBNull.Value : objDataObjectRow[key];
            }
            return objDataRow;
        }
    }
}
