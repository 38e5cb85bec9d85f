/*
 * Gives query access to the VW_PROD_MEDICINE_MANUFACTURE view, which pairs a product id with a
 * full name and also carries the REGISTER_MS and MANUFACTURE_NAME columns used for lookup. Static
 * methods either fill an instance through the inherited SelectInternal or return raw rows through
 * DataObjectRow under DatabaseLock.SYNC_ROOT. A product is found by its id, by MS register plus
 * manufacturer name, or through the product of a manufacture group.
 */
using System;
using System.Data;
using System.Text;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Classe que encapsula a visão de medicamentos por fabricante
    /// </summary>
    [DataObject]
    public class ViewProdMedicineManufacture : PsicoDataObject
    {
        #region Construtores
        /// Construtor Padrao
        public ViewProdMedicineManufacture() : base("VW_PROD_MEDICINE_MANUFACTURE") { }
        #endregion

        #region Propriedades
        /// <summary>
        /// Código do produto
        /// </summary>
        public long ProductId { get { return Convert.ToInt64(this["PRODUCT_ID"]); } set { this["PRODUCT_ID"] = value; } }
        /// <summary>
        /// Nome Completo do produto (Substancia/Fabricante/Consentracao)
        /// </summary>
        public string FullName { get { return Convert.ToString(this["FULL_NAME"]); } set { this["FULL_NAME"] = value; } }
        #endregion

        #region Campos SQL

        /// <summary>
        /// Cria uma nova instância do objeto
        /// </summary>
        /// <returns></returns>
        public override DataObject CreateNew()
        {
            // Returns an empty instance bound to the view.
            ViewProdMedicineManufacture vwManuf = new ViewProdMedicineManufacture();

            return vwManuf;
        }

        /// <summary>
        /// Campos na qual nao deve ser inserido valor no DataSet
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            // No column is marked read-only for the view.
            get { return new string[] { }; }
        }

        /// <summary>
        /// Campos que são chave primária da tabela
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            // No key column is declared for the view, so lookups go through the static methods
            // below.
            get { return new string[] { }; }
        }

        #endregion

        #region métodos estáticos

        /// <summary>
        /// Seleciona uma linha do sistema e a retorna em um DataRow. Caso não exista, retorna null
        /// </summary>
        /// <param name="regMs">Registro MS</param>
        /// <param name="manufacturerName">Nome do Fabricante</param>
        /// <returns></returns>
        public static DataRow SelectRow(string regMs, string manufacturerName)
        {
            // The lock covers both the query and the reading of the returned DataSet.
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataSet ds = DataObjectRow.DataSource(@"SELECT * FROM VW_PROD_MEDICINE_MANUFACTURE " +
                    " WHERE ((REGISTER_MS = ?) AND (MANUFACTURE_NAME = ?))", new object[] { regMs, manufacturerName });

                // No match gives null; with several matches only the first row is returned.
                if (ds.Tables[0].Rows.Count == 0)
                { return null; }

                return ds.Tables[0].Rows[0];
            }
        }

        /// <summary>
        /// Seleciona uma linha do sistema e a retorna em um row
        /// </summary>
        /// <param name="lngProductId">ID do Produto</param>
        /// <returns></returns>
        public static DataObjectRow SelectRow(long lngProductId)
        {
            StringBuilder sbSql = new StringBuilder();
            // The product id is appended into the SQL as a number, and SelectSingle returns the
            // matching row.
            sbSql.Append("SELECT * FROM VW_PROD_MEDICINE_MANUFACTURE WHERE product_id=" + lngProductId);
            DataObjectRow linha = null; 
            try
            {
                lock (DatabaseLock.SYNC_ROOT)
                {
                    linha = DataObjectRow.SelectSingle(sbSql.ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return linha;
        }

        /// <summary>
        /// Seleciona o medicamento que esta vinculado a um grupo de fabricação
        /// </summary>
        /// <param name="lngManufactureGroupID"></param>
        /// <returns></returns>
        public static ViewProdMedicineManufacture GetFromManufactureGroup(long lngManufactureGroupID)
        {
            StringBuilder sbExp = new StringBuilder();
            sbExp.Append(" SELECT v.* ");
            // Reaches the product through manufacture_group.product_id, so the medicine is found
            // from the group's id.
            sbExp.Append(" FROM vw_prod_medicine_manufacture v INNER JOIN manufacture_group m ON (m.product_id=v.product_id)");
            sbExp.Append(" WHERE m.id=").Append(lngManufactureGroupID);

            ViewProdMedicineManufacture vwProd = new ViewProdMedicineManufacture();
            vwProd.SelectInternal(sbExp.ToString());

            // A ProductId of 0 is taken as no row loaded, and null is returned.
            if (vwProd.ProductId != 0)
                return vwProd;

            return null;
        }

        /// <summary>
        /// Faz o Select usando a chave primaria
        /// </summary>
        /// <param name="productId"></param>
        /// <returns></returns>
        public static ViewProdMedicineManufacture Select(Int64 productId)
        {
            ViewProdMedicineManufacture vw = new ViewProdMedicineManufacture();
            // Unlike GetFromManufactureGroup, the instance is returned whether or not a row
            // matched, so callers have to check ProductId themselves.
            vw.SelectInternal("SELECT * FROM VW_PROD_MEDICINE_MANUFACTURE WHERE PRODUCT_ID = ?", productId);

            return vw;
        }

        #endregion
    }
}
