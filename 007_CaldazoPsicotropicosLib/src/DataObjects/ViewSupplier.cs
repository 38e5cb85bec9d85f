/*
 * Reads supplier rows from the VW_SUPPLIER view, exposing the name, the CNPJ and a combined
 * name-and-CNPJ column. It declares no read-only or key fields. A supplier is loaded either
 * through the constructor with a bound id, or through SelectRow, which takes the shared database
 * lock and returns the first matching DataRow or null.
 */
using System.ComponentModel;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    public class ViewSupplier : PsicoDataObject
    {
        public ViewSupplier()
            : base("VW_SUPPLIER")
        { }

        public ViewSupplier(long supplierId) : this()
        {
            // string.Format gets no arguments here, so the text stays as written and supplierId is
            // bound to the ? placeholder.
            string strSelect = string.Format("SELECT * FROM VW_SUPPLIER WHERE ID = ?");
            SelectInternal(strSelect, supplierId);
        }

        public long? Id
        {
            get { return GetValue<long?>("ID", null); }
            set { SetValue("ID", value); }
        }

        public string Name
        {
            // Missing text reads as null here, while SystemKeySettings returns an empty string.
            get { return GetValue<string>("NAME", null); }
            set { SetValue("NAME", value); }
        }

        public string Cnpj
        {
            get { return GetValue<string>("CNPJ", null); }
            set { SetValue("CNPJ", value); }
        }

        public string NameAndCnpj
        {
            get { return GetValue<string>("NAME_CNPJ", null); }
            set { SetValue("NAME_CNPJ", value); }
        }


        public override DataObject CreateNew()
        {
            return new ViewSupplier();
        }

        protected override string[] ReadOnlyFields
        {
            get { return new string[] { }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new string[] { }; }
        }

        public static DataRow SelectRow(long id)
        {
            DataSet objDataSet;
            lock (DatabaseLock.SYNC_ROOT)
            {
                objDataSet = DataObjectRow.DataSource("SELECT * FROM VW_SUPPLIER WHERE id = ?", id);
            }
            // An id with no matching row gives null rather than an exception.
            if (objDataSet.Tables[0].Rows.Count == 0)
                return null;

            DataRow objUpdatedDataRow = objDataSet.Tables[0].Rows[0];
            return objUpdatedDataRow;
        }

    }

}
