/*
 * Reads product, chemistry and manufacture data from the VW_PROD_CHEMISTRY_MANUFACTURE view,
 * exposing the product id, full name and measure type. Lookups go by product id, returning either
 * a raw DataObjectRow or a loaded object. They can also go by manufacture group id or number,
 * joining through manufacture_group and manufacture_group_chemistry to take measure_type from the
 * group's chemistry row.
 */
using System;
using System.ComponentModel;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject]
    public class ViewProdChemistryManufacture : PsicoDataObject
    {

        public ViewProdChemistryManufacture()
            : base("VW_PROD_CHEMISTRY_MANUFACTURE")
        {

        }

        #region Propriedades

        public Int64 ProductId
        {
            get
            {
                return Convert.ToInt64(this["PRODUCT_ID"]);
            }
            set
            {
                this["PRODUCT_ID"] = value;
            }
        }

        public String FullName
        {
            get
            {
                return Convert.ToString(this["FULL_NAME"]);
            }
            set
            {
                this["FULL_NAME"] = value;
            }
        }

        public String MeasureType
        {
            get
            {
                return Convert.ToString(this["MEASURE_TYPE"]);
            }
            set
            {
                this["MEASURE_TYPE"] = value;
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// No read-only or key fields are declared; in this file the object is only filled by
        /// selects.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get { return (new string[] { }); }
        }
        protected override string[] PrimaryKeyFields
        {
            get { return (new string[] { }); }
        }
        #endregion

        public override DataObject CreateNew()
        {
            return new ViewProdChemistryManufacture();
        }

        /// <summary>
        /// Retorna a instancia de um DataObjectRow baseado no ID passado
        /// </summary>
        /// <param name="lngProductId"></param>
        public static DataObjectRow SelectRow(Int64 lngProductId)
        {
            StringBuilder strQuery = new StringBuilder();
            // The product id is appended to the SQL text rather than bound as a parameter.
            strQuery.Append("SELECT * FROM VW_PROD_CHEMISTRY_MANUFACTURE WHERE product_id=").Append(lngProductId);
            DataObjectRow dr = null;

            try
            {
                // The lock covers only the select.
                lock (DatabaseLock.SYNC_ROOT)
                {
                    dr = DataObjectRow.SelectSingle(strQuery.ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return (dr);
        }

        /// <summary>
        /// Finds the manufacture group by its id, then the view row for that group's product.
        /// </summary>
        public static ViewProdChemistryManufacture GetFromManufactureGroup(Int64 lngManufactureGroupID)
        {
            StringBuilder sbSQL = new StringBuilder();
            // mgc.measure_type follows v.*, adding the measure type from the group's chemistry row
            // to the view columns.
            sbSQL.Append(" SELECT v.*,mgc.measure_type ");
            sbSQL.Append(" FROM vw_prod_chemistry_manufacture v INNER JOIN manufacture_group m ON (m.product_id=v.product_id)");
            sbSQL.Append(" INNER JOIN manufacture_group_chemistry mgc on (mgc.manufacture_group_id=m.id)");
            sbSQL.Append(" WHERE m.id=").Append(lngManufactureGroupID);

            ViewProdChemistryManufacture oVW = new ViewProdChemistryManufacture();
            oVW.SelectInternal(sbSQL.ToString());

            // A ProductId of 0 is taken as no loaded row, and null is returned.
            // GetFromManufactureGroupName uses the same check.
            if (oVW.ProductId != 0)
                return oVW;
            else
                return null;
        }

        public static ViewProdChemistryManufacture GetFromManufactureGroupName(String strManufactureGroupNumber)
        {
            StringBuilder sbSQL = new StringBuilder();
            sbSQL.Append(" SELECT v.*,mgc.measure_type ");
            sbSQL.Append(" FROM vw_prod_chemistry_manufacture v INNER JOIN manufacture_group m ON (m.product_id=v.product_id)");
            sbSQL.Append(" INNER JOIN manufacture_group_chemistry mgc on (mgc.manufacture_group_id=m.id)");
            // Unlike the lookup by id, the group number is bound as a parameter.
            sbSQL.Append(" WHERE m.number = ?");

            ViewProdChemistryManufacture oVW = new ViewProdChemistryManufacture();
            oVW.SelectInternal(sbSQL.ToString(), strManufactureGroupNumber);

            if (oVW.ProductId != 0)
                return oVW;
            else
                return null;
        }

        public static ViewProdChemistryManufacture Select(long productId)
        {
            const string query = "SELECT * FROM VW_PROD_CHEMISTRY_MANUFACTURE WHERE PRODUCT_ID = ?";
            // Returns the object from the base select without the ProductId check that the two
            // group lookups use.
            return (ViewProdChemistryManufacture)new ViewProdChemistryManufacture().SelectInternal(query, productId);
        }
    }
}
