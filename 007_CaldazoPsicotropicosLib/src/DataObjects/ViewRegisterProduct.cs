using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    #region Namespaces
    #endregion
    /// <summary>
    /// Data object para a view VW_REGISTER_PRODUCT.
    /// </summary> 
    [DataObject]
    public class ViewRegisterProduct : PsicoDataObject
    {
        #region Fields
        #endregion

        #region Constructors
        /// <summary>
        /// Construtor da classe.
        /// </summary>
        public ViewRegisterProduct()
            : base("VW_REGISTER_PRODUCT")
        {
        }
        #endregion

        #region Properties

        public string Name { get { return Convert.ToString(this["NAME"]); } }
        /// <summary>
        /// Convert.ToInt16 narrows the value, so a PRODUCT_TYPE outside the short range throws even
        /// though the property is an int.
        /// </summary>
        public int Product_Type { get { return Convert.ToInt16(this["PRODUCT_TYPE"]); } }
        public decimal Purchase_Length { get { return Convert.ToDecimal(this["PURCHASE_LENGTH"]); } }
        public decimal Sell_Length { get { return Convert.ToDecimal(this["SELL_LENGTH"]); } }
        public decimal Sell_Sub_Length { get { return Convert.ToDecimal(this["SELL_SUB_LENGTH"]); } }
        public decimal Chemistry_Sell_Length { get { return Convert.ToDecimal(this["CHEMISTRY_SELL_LENGTH"]); } }
        public decimal Transfer_Length { get { return Convert.ToDecimal(this["TRANSFER_LENGTH"]); } }
        public decimal Lost_Length { get { return Convert.ToDecimal(this["LOST_LENGTH"]); } }
        public decimal Total { get { return Convert.ToDecimal(this["TOTAL"]); } }
        public decimal Total_Chemistry { get { return Convert.ToDecimal(this["TOTAL_CHEMISTRY"]); } }
        public decimal Product_Length { get { return Convert.ToDecimal(this["PRODUCT_LENGTH"]); } }
        #endregion

        #region Methods
        /// <summary>
        /// Seleciona todos os registros para serem exibidos no Componente DataGridView.
        /// </summary>
        /// <returns>Retorna um DataSet.</returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind, int intType)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                StringBuilder stbSql = new StringBuilder();
                string[] names = new string[] { "NAME" };

                stbSql.Append(" SELECT ");
                stbSql.Append(" * FROM VW_REGISTER_PRODUCT ");
                // SuperLike builds the name filter from strFind; its text is followed by AND, so
                // the fragment it returns must be a complete condition.
                stbSql.Append(" WHERE ").Append(SQLFormat.SuperLike(names, strFind, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR)).Append(" AND");
                // intType is appended as an integer literal, not a parameter.
                stbSql.Append(" PRODUCT_TYPE = ").Append(intType);

                return DataSource(stbSql.ToString());
            }
        }

        /// <summary>
        /// Seleciona todos os registros para serem exibidos no Componente DataGridView.
        /// </summary>
        /// <returns>Retorna um DataSet.</returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(int offset, int intType, int length, string strFind)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                StringBuilder stbSql = new StringBuilder();
                string[] names = new string[] { "NAME" };

                stbSql.Append(" SELECT ");
                // Limit and OffSet go between SELECT and the column list, so the page clause must
                // precede "*". For example length 20 and offset 40 return rows 41 to 60.
                stbSql.Append(SQLFormat.Limit(length));
                stbSql.Append(SQLFormat.OffSet(offset));
                stbSql.Append(" * FROM VW_REGISTER_PRODUCT ");
                stbSql.Append(" WHERE ").Append(SQLFormat.SuperLike(names, strFind, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR)).Append(" AND");
                stbSql.Append(" PRODUCT_TYPE = ").Append(intType);

                return DataSource(stbSql.ToString());
            }
        }

        /// <summary>
        /// Quantas páginas existem dependendo de quantas linhas aparecem por página.
        /// </summary>
        /// <param name="rowsPerPage">Quantas linhas aparecem por página.</param>
        /// <returns>Número de páginas.</returns>
        public static int GetPagesCount(int rowsPerPage, string filter)
        {
            ViewRegisterProduct pro = new ViewRegisterProduct();
            StringBuilder stbSql = new StringBuilder();
            string[] names = new string[] { "NAME" };

            // The count filters only on NAME, without PRODUCT_TYPE, so the page count can cover
            // more rows than SelectToGridView returns for one type.
            stbSql.Append(" SELECT COUNT(NAME) FROM VW_REGISTER_PRODUCT ");
            stbSql.Append(" WHERE ").Append(SQLFormat.SuperLike(names, filter, 
                SQLFormat.EnumSQLLogic.AND,
                SQLFormat.EnumSQLLogic.OR));

            string sql = stbSql.ToString();

            // The row count and rowsPerPage are turned into pages by CalculatePagesCount; this
            // count query runs without taking the shared lock.
            return ((int)(DataObjectUtils.CalculatePagesCount(Convert.ToInt32(pro.InternalExecuteScalar(sql)), rowsPerPage)));
        }

        /// <summary>
        /// Seleciona todos os registros.
        /// </summary>
        /// <returns>Lista de produtos.</returns>
        public static List<ViewRegisterProduct> SelectAll()
        {
            return new ViewRegisterProduct().SelectInternal(new List<ViewRegisterProduct>(), "SELECT * FROM VW_REGISTER_PRODUCT") as List<ViewRegisterProduct>;
        }
        #endregion

        #region DataObject Members

        /// <summary>
        /// Sobrescreve o método CreateNew, que cria uma nova instância da 
        /// classe ViewRegisterProduct.
        /// </summary>
        /// <returns>Retorna um objeto da classe ViewRegisterProduct.</returns>
        public override DataObject CreateNew()
        {
            return new ViewRegisterProduct();
        }

        /// <summary>
        /// Sobrescreve o método que declaram quais campos são somente-leitura.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get { return (new string[] { }); }
        }

        /// <summary>
        /// Sobrescreve o método que declaram quais campos são chaves primárias.
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            get { return (new string[] { }); }
        }

        #endregion

        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Rows[0] throws when no product has that name; with duplicate names only the
                // first row returned is used.
                return DataSource("SELECT * FROM VW_REGISTER_PRODUCT WHERE NAME = ?", objOldDataRow["name"]).Tables[0].Rows[0];
            }
        }
    }
}
