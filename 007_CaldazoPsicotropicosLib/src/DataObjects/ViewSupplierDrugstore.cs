/*
 * Looks up a supplier or drugstore record by CNPJ in the VW_SUPPLIER_DRUGSTORE view and returns
 * the raw DataRow, or null when nothing matches. The query runs under DatabaseLock.SYNC_ROOT, and
 * the instance members give the base class a blank instance and empty field lists.
 */
namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    #region Namespaces
    using System.Data;
    using Bridevan.Biblioteca.DatabaseLib.DataObject;
    #endregion


    public class ViewSupplierDrugstore : PsicoDataObject
    {
        #region Constructors
        public ViewSupplierDrugstore()
            : base("VW_SUPPLIER_DRUGSTORE")
        {
        }
        #endregion

        #region Methods

        public override DataObject CreateNew()
        {
            return new ViewSupplierDrugstore();
        }

        protected override string[] ReadOnlyFields
        {
            get { return (new string[] { }); }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return (new string[] { }); }
        }


        /// <summary>
        /// Localiza um registro pelo CNPJ na view VW_SUPPLIER_DRUGSTORE
        /// </summary>
        /// <param name="cnpj">CNPJ da instituição</param>
        /// <param name="isDrugstore">Se deve localizar somente drogarias</param>
        /// <returns>O registro encontrado ou null caso nao encontrado</returns>
        public static DataRow SelectRow(string cnpj, bool isDrugstore)
        {
            DataSet ds = null;

            lock (DatabaseLock.SYNC_ROOT)
            {
                // With isDrugstore true the DATA_TYPE = 1 condition is added; in either branch
                // cnpj is bound to the single placeholder.
                ds = DataSource(
                    isDrugstore
                        ?
                        "SELECT * FROM VW_SUPPLIER_DRUGSTORE WHERE ((CNPJ = ?) AND (DATA_TYPE = 1))" // DataType: 1 = DRUGSTORE
                        :
                        "SELECT * FROM VW_SUPPLIER_DRUGSTORE WHERE (CNPJ = ?)",
                    cnpj);
            }

            // The result is inspected after the lock is released; with no ORDER BY, when several
            // rows share a CNPJ the first one returned is used.
            if (ds.Tables[0].Rows.Count == 0)
                return null;
            else
                return ds.Tables[0].Rows[0];
        }

        #endregion
    }
}
