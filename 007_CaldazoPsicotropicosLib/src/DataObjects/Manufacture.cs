/*
 * Maps rows of the MANUFACTURE table onto Manufacture objects and offers lookups by id, by name
 * and by product. It also provides counting and paged selects whose filters come from SQLFormat.
 * GetDefaultManufacture depends on SelectByName finding a row named DEFAULT_MANUFACTURE_NAME and
 * throws otherwise. SelectToGridView and GetPagesCount build the same Name filter, so a grid's
 * page count agrees with its rows. The static Insert, Update and Delete wrappers serve a designer
 * data source.
 */
using System.Data;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    [DataObject()]
	public class Manufacture : PsicoDataObject
	{
        /// <summary>
        /// Name of the fallback manufacturer row that GetDefaultManufacture requires to exist.
        /// </summary>
        private const string DEFAULT_MANUFACTURE_NAME = "Outros";

        public Manufacture() : base("MANUFACTURE") { }

        public Manufacture(long lngID) : this()
        {
            var strSQL = "SELECT * FROM MANUFACTURE WHERE id=?";
            // Loads the row with that id into this instance.
            this.SelectInternal(strSQL, lngID);
        }
        
        /// <summary>
        /// Identificador do objeto
        /// </summary>
        public long Id
		{
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

        /// <summary>
        /// Nome da indústria
        /// </summary>
		public string Name
		{
			// There is no DBNull check here, but DBNull.Value.ToString() gives an empty string, so
			// a NULL NAME still reads as empty.
			get { return this["NAME"].ToString(); }
			set { this["NAME"] = value; }
		}

        public static Manufacture GetDefaultManufacture()
        {
            var man = SelectByName(DEFAULT_MANUFACTURE_NAME);
            if (man == null)
            {
                // A missing default row is treated as a setup error rather than returned as null.
                throw new InvalidOperationException("Não foi encontrado o fabricante padrão com o nome de 'Outros'");
            }
            return man;
        }

        public static Manufacture SelectByName(string name, IDbTransaction transaction = null)
        {
            // Runs inside the given transaction when one is passed. If several rows share the
            // name, the first one returned is used; if none match, the result is null.
            return Query<Manufacture>(transaction, "SELECT * FROM MANUFACTURE WHERE NAME = ?", name)
                .FirstOrDefault();
        }

        public static Manufacture SelectById(long id)
        {
            var manuf = new Manufacture().SelectInternal(new List<Manufacture>(), "select * from manufacture where id = ?", id) as List<Manufacture>;
            // Returns null instead of an empty object when the id is unknown.
            return manuf.Count > 0 ? manuf[0] : null;
        }

        /// <summary>
        /// Este método é responsável por devolver um dataset
        /// para que possa ser exibido em um grid.
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
		public static DataSet SelectToGridView(Int32 offset, int length, string strFind)
		{
			var strBuilder = new System.Text.StringBuilder();
		    var fields = new[] {"Name"};
			strBuilder.Append("SELECT ");
			// The paging clauses sit between SELECT and the column list, and the order of these
			// two appends is their order in the SQL.
			strBuilder.Append(SQLFormat.Limit(length));
			strBuilder.Append(SQLFormat.OffSet(offset));
			strBuilder.Append("* FROM manufacture ");
			// Uses the same filter arguments as GetPagesCount.
			strBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(fields, strFind, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR));
			strBuilder.Append(" ORDER BY name");
            // Serializes this query with other code that locks DatabaseLock.SYNC_ROOT.
            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataSource(strBuilder.ToString());
            }
		}

		public static int GetPagesCount(int rowsPerPage, string filter)
		{
			var obj = new Manufacture();
            var strBuilder = new System.Text.StringBuilder();
            var fields = new[] { "Name" };
            strBuilder.Append("SELECT COUNT(id) FROM manufacture ");
            strBuilder.Append(" WHERE ").Append(SQLFormat.SuperLike(fields, filter, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR));
			
			string strSQL = strBuilder.ToString();
			// The filtered row count and rowsPerPage go to CalculatePagesCount, and the result is
			// narrowed to int.
			return (int) DataObjectUtils.CalculatePagesCount(Convert.ToInt32(obj.InternalExecuteScalar(strSQL)), rowsPerPage);
		}

		public static DataRow SelectRow(DataRow objOldDataRow)
		{
			string strSQL = "SELECT * FROM manufacture WHERE id=?";

            DataSet objDs;
            lock (DatabaseLock.SYNC_ROOT)
            {
                objDs = DataSource(strSQL, objOldDataRow["id"]);
            }

            // Throws when the id no longer exists, because the result table then has no first row.
            return objDs.Tables[0].Rows[0];
		}

        /// <summary>
        /// Busca a quantidade de fabricantes no Banco
        /// </summary>
        /// <returns></returns>
        public static int GetCount()
        {
            Manufacture objManufacture = new Manufacture();
            string strSql = "SELECT COUNT(ID) FROM MANUFACTURE";
            return Convert.ToInt32(objManufacture.InternalExecuteScalar(strSql));
        }

        /// <summary>
        /// Busca a quantidade de fabricantes no Banco a partir de um campo e uma expressão
        /// </summary>
        /// <returns></returns>
        public static int GetCount(String strField, String strFindExpression)
        {
            Manufacture objManufacture = new Manufacture();
            System.Text.StringBuilder objStrBuilder = new System.Text.StringBuilder();

            objStrBuilder.Append("SELECT COUNT(ID) FROM MANUFACTURE WHERE ");
            // The single-field SuperLike overload builds the condition from strField and
            // strFindExpression. SelectWhere uses the same filter, so the two can be paired for
            // paging.
            objStrBuilder.Append(SQLFormat.SuperLike(strField, strFindExpression));

            string strSql = objStrBuilder.ToString();
            return Convert.ToInt32(objManufacture.InternalExecuteScalar(strSql));
        }

        /// <summary>
        /// Retorna o limite de fabricantes definido pelos parâmetros de entrada
        /// </summary>
        /// <param name="offset">limite inicial</param>
        /// <param name="limit">limite final</param>
        /// <returns></returns>
        public static List<Manufacture> SelectLimited(int offset, int limit)
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            strBuilder.Append("SELECT ");
            // There is no WHERE or ORDER BY, so which rows fall on a page is left to the database.
            strBuilder.Append(SQLFormat.Limit(limit));
            strBuilder.Append(SQLFormat.OffSet(offset));
            strBuilder.Append("* FROM MANUFACTURE");

            Manufacture objManufacture = new Manufacture();
            return objManufacture.SelectInternal(new List<Manufacture>(), strBuilder.ToString()) as List<Manufacture>;
        }

        /// <summary>
        /// Retorna o limite de fabricantes definido pelos parâmetros de entrada, fazendo uma pesquisa por campo e expressão desejada
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public static List<Manufacture> SelectWhere(String strField, String strFindExpression, int offset, int limit)
        {
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            strBuilder.Append("SELECT ");
            // Same layout as SelectLimited, with an extra space before the limit clause and the
            // SuperLike filter appended after the table name.
            strBuilder.Append(" ").Append(SQLFormat.Limit(limit));
            strBuilder.Append(SQLFormat.OffSet(offset));
            strBuilder.Append("* FROM MANUFACTURE WHERE ");
            strBuilder.Append(SQLFormat.SuperLike(strField, strFindExpression));

            Manufacture objManufacture = new Manufacture();
            return objManufacture.SelectInternal(new List<Manufacture>(), strBuilder.ToString()) as List<Manufacture>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Manufacture> SelectAll()
        {
            return new Manufacture().SelectInternal(new List<Manufacture>(),"select * from MANUFACTURE") as List<Manufacture>;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Manufacture Insert(Manufacture m)
        {
            return (Manufacture) m.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Manufacture Update(Manufacture m)
        {
            return (Manufacture) m.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Manufacture m)
        {
            m.Delete();
        }

        public override DataObject CreateNew()
		{
			return new Manufacture();
		}

		protected override string[] ReadOnlyFields
		{
			// Besides id, code_dcb and register_ms are declared read-only, though no property in
			// this class exposes them.
			get { return new[] { "id", "code_dcb", "register_ms" }; }
		}

		protected override string[] PrimaryKeyFields
		{
			get { return new[] { "id" }; }
		}

        /// <summary>
        /// Este método é responsável por devolver um objeto do tipo "Fabricante", recebendo como parâmetro o id do "Produto".
        /// </summary>
        /// <param name="lngProductID">ID do Produto</param>
        /// <returns></returns>
        public static Manufacture GetFromProduct(Int64 lngProductID)
        {
           System.Text.StringBuilder builder = new System.Text.StringBuilder();
           builder.Append(" SELECT m.* ");
           // This is an inner join, so a product with no matching manufacturer row yields no
           // result.
           builder.Append(" FROM manufacture m INNER JOIN product p ON (m.id=p.manufacture_id)");
           builder.Append(" WHERE p.id=?");

           Manufacture man = new Manufacture();
           man.SelectInternal(builder.ToString(), lngProductID);

           // An Id of 0 after loading is treated as no match, and null is returned.
           return (man.Id == 0) ? null : man;
        }
	}
}
