/*
 * Wraps rows of the INVENTORY table as data objects and gathers the static queries, checks and
 * cleanups that work on them. Inventories with INVENTORY_TYPE >= 10 are treated as consolidated,
 * type 0 as adjustments and type 12 as exported. Confirming an inventory sets CONFIRMED to 1,
 * saves it and then raises a static event. Item quantities live in
 * REL_INVENTORY_MANUFACTURE_GROUP, and every delete path removes those rows before the inventory
 * row. Direct DataObjectRow calls are serialised on DatabaseLock.SYNC_ROOT, while the other
 * helpers go through a throwaway Inventory instance that can carry a transaction.
 */
#region Headers

using System;
using System.Collections.Generic;

using System.Data;
using System.Text;

using System.Linq;
using static Caldazo.Psicotropicos.Lib.DataObjects.Manufacture;
using Caldazo.Psicotropicos.Lib.Reports;
using Caldazo.Psicotropicos.Lib.Utils;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.ComponentModel;

using FirebirdSql.Data.FirebirdClient;

#endregion

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Classe que representa o inventario/lançamentos efetuados 
    /// pelo administrador da farmácia.
    /// Também é utilizado para agrupar lançamento de ajuste realizados
    /// pelo sistema
    /// </summary>
    [DataObject]
    public class Inventory : PsicoDataObject
    {
        /// <summary>
        /// Occuring when an inventory register is confirmed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void ConfirmInventoryHandler(object sender, ConfirmInventoryArgs e);
        /// <summary>
        /// Occuring when the inventory is confirmed
        /// </summary>
        public static event ConfirmInventoryHandler OnConfirmInventory;
        #region Construtores
        /// <summary>
        /// Construtor
        /// </summary>
        public Inventory() : base("INVENTORY") { }


        /// <summary>
        /// Construtor para seleção baseado no ID
        /// </summary>
        /// <param name="lngID"></param>
        public Inventory(long lngID)
            : this()
        {
            // The id is formatted into the SQL text, and SelectInternal fills this new instance
            // from the result, so callers read the properties straight after construction.
            var strSQL = string.Format("SELECT * FROM inventory WHERE id={0}", lngID);
            SelectInternal(strSQL);
        }
        #endregion

        #region Propriedades

        /// <summary>
        /// Id
        /// </summary>
        public long Id
        {
            // Convert.ToInt64 throws on DBNull, so this getter needs a loaded or assigned ID;
            // ClearAllItems reads GetValue<long?> instead for that reason.
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }


        /// <summary>
        /// Data do inventário
        /// </summary>
        public DateTime InventoryDate
        {
            get
            {
                // A DBNull date maps to DateTime.MinValue; the null-inventory checks below look
                // for exactly this value or SQL NULL.
                return this["INVENTORY_DATE"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(this["INVENTORY_DATE"]);
            }
            set { this["INVENTORY_DATE"] = value; }
        }

        /// <summary>
        /// True when the message's period (start to end date) holds this inventory's date.
        /// </summary>
        public bool DateAndInterval(TopMessage topMessage)
        {
            // Only the .Date parts are compared and both ends are inclusive, so an inventory at
            // 23:59 on the message's end day still counts as inside the period.
            return topMessage.StartDate.Date <= InventoryDate.Date && InventoryDate.Date <= topMessage.EndDate.Date;
        }

        /// <summary>
        /// Is this inventario already confirmed?
        /// </summary>
        public int Confirmed
        {
            // The queries in this class treat 1 as confirmed (closed) and 0 as open.
            get { return Convert.ToInt16(this["CONFIRMED"]); }
            set { this["CONFIRMED"] = value; }
        }

        /// <summary>
        /// Constante que identifica o tipo de inventário
        /// 0 - Inventário gerado pelo sistema (DEPRECATED)
        /// 1 - Inventário gerado pelo usuário
        /// </summary>
        public int InventoryType
        {
            // Queries here treat values >= 10 as consolidated, 0 as an adjustment and 12 as
            // exported.
            get { return Convert.ToInt16(this["INVENTORY_TYPE"]); }
            set { this["INVENTORY_TYPE"] = value; }
        }



        /// <summary>
        /// Stored as a short column; the getter casts that number to the enum, whose members are 0,
        /// 1 and 2 in declaration order, and the setter writes the enum back as a short.
        /// </summary>
        public InventorySubTypes InventorySubType
        {
            get { return (InventorySubTypes)this["INVENTORY_SUB_TYPE"].To<short>(); }
            set { this["INVENTORY_SUB_TYPE"] = (short)value; }
        }



        /// <summary>
        /// Check to see if this inventory has items associated with it
        /// This is done by checking the pivot table manufacture_group_inventory
        /// containing any record for this inventory
        /// </summary>
        public bool HasItems
        {
            get
            {
                // Counts relation rows for this Id. Because of the inner joins, a row is only
                // counted when its manufacture group, product and inventory all exist.
                var str = new StringBuilder();
                str.Append(" SELECT ");
                str.Append(" count(rimg.id)");
                str.Append(" FROM ");
                str.Append(" rel_inventory_manufacture_group rimg");
                str.Append("         INNER JOIN manufacture_group mg ON (rimg.manufacture_group_id=mg.id ) ");
                str.Append("         INNER JOIN product p ON (mg.product_id=p.id ) ");
                str.Append("         INNER JOIN inventory i ON (rimg.inventory_id=i.id ) ");
                str.Append(" WHERE rimg.inventory_id = ").Append(Id);
                // The lock keeps this scalar from running at the same time as other DataObjectRow
                // calls that take the same lock.
                lock (DatabaseLock.SYNC_ROOT)
                {
                    var intCount = Convert.ToInt32( DataObjectRow.ExecuteScalar(str.ToString()));
                    return intCount > 0;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Método que confirma lançamento de inventário,
        /// gravando a data de fechamento e atualizando o registro.
        /// </summary>
        /// <param name="confirmDate">
        /// Data de fechamento do inventário
        /// </param>
        public void Confirm(DateTime confirmDate)
        {
            // confirmar
            InventoryDate = confirmDate;
            // The date and flag are set before Update so that a single write stores both.
            Confirmed = 1;
            Update();
            // The event is raised only after Update, so handlers see a confirmation that is
            // already saved. Because the event is static, every subscriber hears about every
            // inventory confirmed anywhere.
            if (OnConfirmInventory != null)
            {
                OnConfirmInventory(this, new ConfirmInventoryArgs(this));
            }
        }

        /// <summary>
        /// Marks every inventory row as confirmed with one statement, whatever its type, including
        /// any that was left open.
        /// </summary>
        public static void ConfirmAllInventories()
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery("UPDATE INVENTORY SET CONFIRMED = 1");
            }
        }

        /// <summary>
        /// Event arguments for OnConfirmInventory that carry the inventory just confirmed.
        /// </summary>
        public class ConfirmInventoryArgs : EventArgs
        {
            private readonly Inventory _mobjInventory;


            public ConfirmInventoryArgs(Inventory currentInventory)
            {
                // The argument is required, so CurrentInventory is never null for handlers.
                if (currentInventory == null)
                {
                    throw new ArgumentNullException("currentInventory");
                }

                _mobjInventory = currentInventory;
            }

            public Inventory CurrentInventory
            {
                get
                {
                    return _mobjInventory;
                }
            }

        }

        
        /// <summary>
        /// Select all Inventory entries.
        /// </summary>
        /// <param name="strFind"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind)
        {
            var str = new StringBuilder();
            // The search text is matched only against inventory_date, and SuperLike builds the
            // WHERE condition from it.
            var campos = new[] { "inventory_date" };

            str.Append(" SELECT ");
            str.Append(" *");
            str.Append(" FROM ");
            str.Append(" Inventory");
            str.Append(" WHERE " + SQLFormat.SuperLike(campos, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));

            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(str.ToString());
            }
        }


        /// <summary>
        /// Busca registros de inventário para calcular
        /// a quantidade de páginas em um datagird, levando em
        /// conta critério de ordenação passado na query adiante
        /// </summary>
        /// <param name="rowsPerPage">Número de linhas por página em determinado datagrid</param>
        /// <param name="strFind">
        /// String de pesquisa que deverá obedecer aos mesmos critérios de orderby da query passada
        /// </param>
        /// <param name="lngLastId">
        /// ID do inventário atual. Necessário para calcular a quantidade de páginas.
        /// </param>
        /// <returns></returns>
        public static int GetPagesCount(int rowsPerPage, string strFind, long lngLastId)
        {
            var str = new StringBuilder();
            // The search is matched against the product name, so the count covers only the items
            // of inventory lngLastId whose product matches.
            var campos = new[] { "p.Name" };

            str.Append(" SELECT ");
            str.Append(" count(rimg.id)");
            str.Append(" FROM ");
            str.Append(" rel_inventory_manufacture_group rimg");
            str.Append("         INNER JOIN manufacture_group mg ON (rimg.manufacture_group_id=mg.id ) ");
            str.Append("         INNER JOIN product p ON (mg.product_id=p.id ) ");
            str.Append("         INNER JOIN inventory i ON (rimg.inventory_id=i.id ) ");
            str.Append(" WHERE rimg.inventory_id = ").Append(lngLastId).Append(" AND ").Append(
                SQLFormat.SuperLike(campos, strFind, SQLFormat.EnumSQLLogic.OR, SQLFormat.EnumSQLLogic.AND));

            lock (DatabaseLock.SYNC_ROOT)
            {
                var intCount = Convert.ToInt32(DataObjectRow.ExecuteScalar(str.ToString()));
                // The matching item count is turned into a page count for the given page size by
                // DataObjectUtils.CalculatePagesCount.
                return (int)DataObjectUtils.CalculatePagesCount(intCount, rowsPerPage);
            }
        }


        /// <summary>
        /// Select em coluna chave primária (SQL pode ser alterado) e
        /// retorna apenas a primeira linha
        /// </summary>
        /// <param name="objOldDataRow"></param>
        /// <returns></returns>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            // The id is bound as a parameter, so the row is re-read by the id of the row the
            // caller already holds.
            var strSQL = "SELECT * FROM Inventory WHERE id=?";
            DataSet objDS;

            lock (DatabaseLock.SYNC_ROOT)
            {
                objDS = DataObjectRow.DataSource(strSQL, objOldDataRow["id"]);
            }
            // Only the first row is returned; if the id no longer exists the table is empty and
            // indexing Rows[0] throws.
            return objDS.Tables[0].Rows[0];
        }

        /// <summary>
        /// Obtem a contagem de Inventários existentes.
        /// </summary>
        /// <returns></returns>
        public static int GetCount()
        {
            // The instance is used only to run the scalar through the instance helper.
            var objOther = new Inventory();
            return Convert.ToInt32(objOther.InternalExecuteScalar("SELECT COUNT(ID) FROM Inventory"));
        }

        /// <summary>
        /// Conta os inventários existentes baseando-se em uma expressão de busca
        /// em um determinado campo
        /// </summary>
        /// <param name="strField">Campo de inventário</param>
        /// <param name="strFindExpression">Expressão de pesquisa representada em texto (para a cláusula 'LIKE')</param>
        /// <returns>Quantidade de inventários encontrados</returns>
        public static int GetCount(string strField, string strFindExpression)
        {
            var str = new StringBuilder();

            str.Append("SELECT COUNT(ID) FROM Inventory WHERE ");
            str.Append(SQLFormat.SuperLike(strField, strFindExpression));

            var objOther = new Inventory();

            return Convert.ToInt32(objOther.InternalExecuteScalar(str.ToString()));
        }

        /// <summary>
        /// Obtem a lista de inventários nâo canceladas de forma paginada.
        /// Parâmetro para o Datasource.
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public static List<Inventory> SelectLimited(int offset, int limit)
        {
            var objOther = new Inventory();
            var arrInventoryList = new List<Inventory>();
            var str = new StringBuilder();

            str.Append("SELECT ");
            // The LIMIT and OFFSET fragments are placed right after SELECT and before the column
            // list, so they must produce text that is valid in that position.
            str.Append(SQLFormat.Limit(limit));
            str.Append(SQLFormat.OffSet(offset));
            str.Append("* FROM Inventory");

            return objOther.SelectInternal(arrInventoryList, str.ToString()) as List<Inventory>;
        }

        /// <summary>
        /// Método que seleciona Inventarios de acordo com uma cláusula passada
        /// o "WHERE" é adicionado
        /// </summary>
        /// <param name="whereClause"></param>
        /// <returns></returns>
        public static List<Inventory> SelectWhere(string whereClause)
        {
            // Rejected up front, because an empty clause would leave a bare WHERE in the statement
            // below.
            if (whereClause.IsEmpty())
            {
                throw new ArgumentException("wherClause não pode ser nula ou vazia");
            }
            var other = new Inventory();

            // The clause is appended as raw SQL text, so the caller must pass a complete, valid
            // condition.
            var str = "SELECT * FROM INVENTORY WHERE " + whereClause;

            return other.SelectInternal(new List<Inventory>(), str) as List<Inventory>;
        }

        /// <summary>
        /// Seleciona os Inventarioss de forma paginada baseado em um find (Like)
        /// qto a uma coluna específica (ID, Name..)
        /// </summary>
        /// <param name="strField"></param>
        /// <param name="strFindExpression"></param>
        /// <param name="offset"></param>
        /// <param name="limit"></param>
        /// <returns></returns>
        public static List<Inventory> SelectWhere(string strField, string strFindExpression, int offset, int limit)
        {
            var other = new Inventory();
            var list = new List<Inventory>();
            var str = new StringBuilder();

            str.Append("SELECT ");
            str.Append(" ").Append(SQLFormat.Limit(limit));
            str.Append(SQLFormat.OffSet(offset));
            str.Append("* FROM Inventory WHERE ");
            str.Append(SQLFormat.SuperLike(strField, strFindExpression));

            return other.SelectInternal(list, str.ToString()) as List<Inventory>;
        }


        /// <summary>
        /// Método que realiza uma query e retorna os resultados em um List de inventário
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Inventory> SelectAll()
        {
            var other = new Inventory();
            var list = new List<Inventory>();

            return other.SelectInternal(list, "select * from Inventory") as List<Inventory>;
        }

        /// <summary>
        /// Método que realiza uma query baseado no tipo de inventário e retorna os resultados em um List de inventário
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Inventory> SelectByType(int inventoryType)
        {
            var other = new Inventory();
            var list = new List<Inventory>();

            // The type is bound as a parameter and matched exactly, unlike the ">= 10" range used
            // for consolidated inventories.
            return other.SelectInternal(list, "SELECT * FROM INVENTORY WHERE INVENTORY_TYPE = ?", inventoryType) as List<Inventory>;
        }

        /// <summary>
        /// Método que realiza uma query baseado no ID do lançamento e retorna os resultados em um List de inventário
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<Inventory> SelectAll(long lngID)
        {
            var other = new Inventory();
            var list = new List<Inventory>();

            return other.SelectInternal(list, "select * from Inventory where id=" + lngID) as List<Inventory>;
        }



        /// <summary>
        /// Check to see if current lastest inventory is still as a Rascunho (not confirmed yet,
        /// aked 'ABERTO')
        /// </summary>
        /// <returns></returns>
        public static bool HasOpenInventory(IDbTransaction transaction = null)
        {
            // SelectInventoryOpened returns 0 when it finds no open consolidated inventory, so any
            // positive id means one exists.
            var lngOpenInventory = SelectInventoryOpened(transaction);
            return lngOpenInventory > 0;
        }


        /// <summary>
        /// Check to see if there is an open inventory in database
        /// </summary>
        /// <returns></returns>
        public static bool HasInventory()
        {
            // Runs the same open-consolidated check as HasOpenInventory, only without a
            // transaction.
            var lngOpenInventory = SelectInventoryOpened();
            return lngOpenInventory > 0;
        }

        



        #region SQLs

        /// <summary>
        /// Seleciona o último inventário consolidado (tipo >= 10) confirmado (fechado)
        /// realizado
        /// </summary>
        /// <param name="transaction"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static long SelectConsolidedInventoryConfirmed(IDbTransaction transaction = null)
        {
            var str = new StringBuilder();
            // Sorting by date descending puts the latest confirmed consolidated inventory first,
            // and that first row is the scalar that gets returned.
            str.Append("SELECT ID FROM INVENTORY WHERE CONFIRMED = 1 AND INVENTORY_TYPE >= 10 ORDER BY INVENTORY_DATE DESC");

            var obj = new Inventory{Transaction = transaction};

            var objInventoryID = obj.InternalExecuteScalar(str.ToString());

            // -1 signals that none was found; callers test for a positive id.
            if (objInventoryID == DBNull.Value)
            {
                return -1;
            }

            return Convert.ToInt64(objInventoryID);
        }

        /// <summary>
        /// Select last Confirmed inventory
        /// </summary>
        /// <returns></returns>
        public static DateTime GetCurrentInventoryDate()
        {
            var lngInventoryID = SelectConsolidedInventoryConfirmed();

            // The -1 "none" value fails this test, so with no confirmed consolidated inventory the
            // result is DateTime.MinValue.
            if (lngInventoryID > 0)
            {
                var currentInventory = new Inventory(lngInventoryID);
                return currentInventory.InventoryDate;
            }

            return DateTime.MinValue;
        }
        /// <summary>
        /// Check if a inventory cen be updated
        /// </summary>
        /// <param name="dtCurrentDate"></param>
        /// <returns></returns>
        public static bool CanUpdateStore(DateTime dtCurrentDate)
        {
            var dtCurrentInventoryDate = GetCurrentInventoryDate();

            // The store can change only strictly after the latest confirmed consolidated date. A
            // movement at that exact instant returns false, and one a second later returns true.
            // With no such inventory the date is MinValue, so every later date passes.
            if (dtCurrentDate <= dtCurrentInventoryDate)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Método que seleciona o último inventário consolidado (tipo >= 10) Incompleto (Aberto)
        /// realizado
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static long SelectInventoryOpened(IDbTransaction transaction = null)
        {
            var str = new StringBuilder();
            // Sorting by ID descending makes the newest open consolidated inventory the returned
            // scalar.
            str.Append("SELECT ID FROM INVENTORY WHERE CONFIRMED = 0 AND INVENTORY_TYPE>= 10 ORDER BY ID DESC ");

            var obj = new Inventory{Transaction = transaction};

            var objInventoryID = obj.InternalExecuteScalar(str.ToString());

            // A null scalar means no open consolidated inventory and maps to 0, which
            // HasOpenInventory reads as "none".
            if (objInventoryID == null)
            {
                return 0;
            }

            return Convert.ToInt64(objInventoryID);
        }

        /// <summary>
        /// Certifica que todos os registros de inventarios estão confirmados
        /// exceto o último que pode estar em aberto. Verifica os registros de
        /// inventarios consolidados (tipo >= 10), se existir algum que não está
        /// confirmado, o seta para status confirmado
        /// </summary>
        public static void VerifyAndUpdateConfirmData()
        {
            if (Inventory.HasOpenInventory())
            {
                // All consolidated inventories, confirmed or not, newest id first, so the first
                // entry is the highest id.
                var list = Query<Inventory>("SELECT * FROM INVENTORY WHERE INVENTORY_TYPE>= 10 ORDER BY ID DESC ");
                // With one or no consolidated rows nothing changes.
                if (list.Count > 1)
                {
                    // The highest-id consolidated inventory is set open even if it was confirmed
                    // before. Every other one is then confirmed, each saved by its own Update
                    // call.
                    var openInventory = list.First();

                    //mantém em aberto o último inventário
                    openInventory.Confirmed = 0;
                    openInventory.Update();

                    //confirma todos os demais
                    list.Remove(openInventory);

                    foreach (var inventory in list)
                    {
                        inventory.Confirmed = 1;
                        inventory.Update();
                    }
                }
            }
        }

        /// <summary>
        /// Method to check if there is any fixed inventory registers in database
        /// Consolidated inventory is when your INVENTORY_TYPE is greater than or equal to 10. 
        /// </summary>
        /// <param name="blnOnlyConfirmed"></param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static bool HasInventoryConsolidated(bool blnOnlyConfirmed)
        {
            // The parameter list stays empty unless the confirmed filter is added, so its
            // placeholder and value are added together.
            var parameters = new List<object>();
            var str = new StringBuilder();

            str.Append("SELECT COUNT(ID) FROM INVENTORY ");
            str.Append(" WHERE  INVENTORY_TYPE>= 10");
            if (blnOnlyConfirmed)
            {
                str.Append("  AND CONFIRMED = ? ");
                parameters.Add(true);
            }

            var obj = new Inventory();

            var objCount = obj.InternalExecuteScalar(str.ToString(), parameters.ToArray());

            // A null or DBNull count is read as "no consolidated inventory".
            if ((objCount == null) || objCount == DBNull.Value)
            {
                return false;
            }

            if (Convert.ToInt64(objCount) > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Seleciona a data do último inventário confirmado.
        /// </summary>
        /// <returns></returns>
        public static Inventory SelectInventoryDetails()
        {
            var str = new StringBuilder();

            str.Append(" SELECT ");
            // Only inventory_date and id are selected, so only Id and InventoryDate are filled on
            // the returned object.
            str.Append(" i1.inventory_date, i1.id ");
            str.Append(" FROM inventory i1 ");
            str.Append(" WHERE i1.id = ");
            // "Last" here means the highest id among confirmed consolidated inventories, not
            // necessarily the latest date.
            str.Append(" ( SELECT MAX(i2.id) FROM inventory i2 WHERE i2.confirmed = 1  and i2.inventory_type>=10)");

            var inventory = new Inventory();

            // The instance is returned even when the subquery finds nothing.
            inventory.SelectInternal(str.ToString());

            return inventory;
        }

        /// <summary>
        /// Seleciona o primeiro inventário confirmador baseando-se na data
        /// mais antiga.
        /// </summary>
        /// <returns></returns>
        public static Inventory SelectFirstConsolidatedInventory()
        {
            var str = new StringBuilder();

            str.Append(" SELECT ");
            str.Append(" * ");
            str.Append(" FROM inventory i ");
            str.Append(" WHERE i.confirmed = 1  and i.inventory_type>=10  ");
            // The ascending date order puts the oldest confirmed consolidated inventory first in
            // the result.
            str.Append(" ORDER BY i.INVENTORY_DATE");

            var inventory = new Inventory();

            inventory.SelectInternal(str.ToString());

            return inventory;
        }

        /// <summary>
        /// Seleciona todos os inventários confirmados, ordenado por data de inventário.
        /// Inclusive o primeiro inventário que deve sempre estar em cada período
        /// de documentação de entorpecentes.
        /// </summary>
        /// <returns></returns>
        public static List<Inventory> SelectAllConsolidatedInventory()
        {
            var str = new StringBuilder();

            str.Append(" SELECT ");
            str.Append(" * ");
            str.Append(" FROM inventory ");
            // Sorting by inventory_date makes the list run from the oldest period boundary to the
            // newest.
            str.Append(" WHERE confirmed = 1 AND inventory_type>=10 ORDER BY inventory_date");
            return (List<Inventory>)new Inventory().SelectInternal(new List<Inventory>(), str.ToString());
        }

        
        /// <summary>
        /// Seleciona o primeiro e último inventários confirmados baseando na data do inventário
        /// afim de criar os períodos de geração de relatórios pelo Gestor.
        /// </summary>
        /// <returns></returns>
        public static List<Inventory> SelectInventoryPeriod()
        {
            var str = new StringBuilder();

            str.Append(" SELECT ");
            // Gives one row per distinct confirmed date, with the highest id on that date.
            // Inventories of every type are included, and only id and date are loaded.
            str.Append(" MAX(id) AS id, inventory_date ");
            str.Append(" FROM inventory ");
            str.Append(" WHERE confirmed = 1 ");
            // The rows run newest date first, which GetPeriodTestMovimentation depends on.
            str.Append(" GROUP BY inventory.inventory_date ORDER BY inventory_date DESC;");

            return (List<Inventory>)new Inventory().SelectInternal(new List<Inventory>(), str.ToString());
        }


        /// <summary>
        /// Get a inventory list from period by a giving date
        /// </summary>
        /// <param name="dtMovimentation"></param>
        /// <returns></returns>
        public static List<Inventory> GetPeriodTestMovimentation(DateTime dtMovimentation)
        {
            var lstInventory = SelectInventoryPeriod();
            // The list is newest first, so the first entry not after the movement is the nearest
            // inventory on or before it. Example: with dates D3 > D2 > D1 and a movement between
            // D1 and D2, the "from" entry is D1.
            var objInventoryFrom =
                lstInventory.Where(x => x.InventoryDate <= dtMovimentation).FirstOrDefault();
            // Because the list is descending, the last entry not before the movement is the
            // nearest one on or after it; in the example above this is D2. If the movement falls
            // exactly on D2, both ends are D2 and the list holds it twice.
            var objInventoryTo =
                lstInventory.Where(x => x.InventoryDate >= dtMovimentation).LastOrDefault();

            // The same list is reused for the result, with 0 to 2 entries, "from" first. When only
            // one side exists, the single entry does not show which side it is.
            lstInventory.Clear();
            if (objInventoryFrom != null)
            {
                lstInventory.Add(objInventoryFrom);
            }

            if (objInventoryTo != null)
            {
                lstInventory.Add(objInventoryTo);
            }

            return lstInventory;
        }

        /// <summary>
        /// Seleciona o id do ultimo lançamento de inventário utilizado.
        /// </summary>
        /// <returns></returns>
        public static long SelectLastInventoryId()
        {
            var str = new StringBuilder();
            // Covers inventories of every type; the highest id comes first and is the returned
            // scalar.
            str.Append("SELECT ID FROM inventory ORDER BY ID DESC");

            var obj = new Inventory();

            var objInventoryID = obj.InternalExecuteScalar(str.ToString());

            if (objInventoryID == DBNull.Value)
            {
                return -1;
            }

            return Convert.ToInt64(objInventoryID);
        }

        /// <summary>
        /// Retorna a data do primeiro inventário cadastrado
        /// </summary>
        /// <returns>DateTime representando a data mais antiga de inventário</returns>
        /// <remarks>
        /// Caso ainda não exista nenhum inventário cadastrado, o resultado será <see cref="DateTime.MinValue"/>
        /// </remarks>
        public static DateTime SelectDateFromFirstInventory()
        {
            var strSql = new StringBuilder();

            // Picks the oldest non-null date across all inventory types. Rows stored with
            // DateTime.MinValue are not NULL, so they are included and sort first.
            strSql.Append("SELECT FIRST 1 INVENTORY_DATE FROM INVENTORY WHERE INVENTORY.inventory_date IS NOT NULL ORDER BY INVENTORY.inventory_date ASC");

            var objOther = new Inventory();

            var objResult = objOther.InternalExecuteScalar(strSql.ToString());

            if (objResult == DBNull.Value || objResult == null)
            {
                return DateTime.MinValue;
            }

            // A direct cast, so the provider must return a DateTime value here.
            return (DateTime)objResult;
        }

        /// <summary>
        /// Seleciona o id do primeiro inventário cadastrado
        /// </summary>
        /// <returns></returns>
        public static long SelectFromFirstInventory()
        {
            var strSql = new StringBuilder();

            strSql.Append("SELECT FIRST 1 ID FROM INVENTORY WHERE INVENTORY.inventory_date IS NOT NULL ORDER BY INVENTORY.inventory_date ASC");

            var objOther = new Inventory();

            var objResult = objOther.InternalExecuteScalar(strSql.ToString());

            // Only a null scalar maps to 0.
            if (objResult == null)
            {
                return 0;
            }

            return Convert.ToInt64(objResult);
        }

        public static List<Inventory> SelectInventoryDates()
        {
            var str = new StringBuilder();

            str.Append("SELECT * ");
            str.Append(" FROM INVENTORY");
            str.Append(" WHERE INVENTORY_DATE IS NOT NULL");
            // Returns every dated inventory of any type, with no order applied.
            return new Inventory().SelectInternal(new List<Inventory>(), str.ToString()) as List<Inventory>;
        }
        /// <summary>
        /// Obtem o valor de abertura (lançamento em aberto) de um produto baseado em um determinado inventario.
        /// </summary>
        /// <param name="lngManufactureGroupId"></param>
        /// <param name="inventoryId"></param>
        /// <returns></returns>
        public static long SelectInitialLengthProdManufactureGroup(long lngManufactureGroupId, long inventoryId)
        {
            // Sums the quantities of one manufacture group within one inventory, and only when
            // that inventory is confirmed. No matching rows gives a NULL sum, which maps to 0.
            var objValue = new Inventory().InternalExecuteScalar(
                @"SELECT SUM(rimg.prod_length) as prod_length
                    FROM
                    rel_inventory_manufacture_group rimg
                    INNER JOIN inventory i ON (rimg.inventory_id=i.id)
                    WHERE (rimg.manufacture_group_id = ? and rimg.inventory_id = ?)
                    AND (i.confirmed = 1);", lngManufactureGroupId, inventoryId);
            if (Convert.IsDBNull(objValue))
            {
                return 0;
            }
            return Convert.ToInt32(objValue);
        }

        /// <summary>
        /// Selects the date of the oldest confirmed inventory
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DateTime SelectInventoryDate()
        {
            var str = new StringBuilder();

            // The oldest confirmed inventory of any type; the ascending order makes it the
            // returned scalar.
            str.Append("SELECT INVENTORY_DATE FROM inventory WHERE confirmed = 1 ORDER BY  INVENTORY_DATE ASC");

            var obj = new Inventory();

            var objDate = obj.InternalExecuteScalar(str.ToString());

            if (objDate == DBNull.Value)
            {
                return DateTime.MinValue;
            }


            return Convert.ToDateTime(objDate);
        }
        #endregion

        #region CRUD
        /// <summary>
        /// Insere nova Inventory (usado para DbAccess, utilizando ControlsLib)
        /// </summary>
        /// <param name="i">Instância de Inventory</param>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static Inventory Insert(Inventory i)
        {
            // These static wrappers, marked with DataObjectMethod, let data-source bindings call
            // the instance Insert, Update and Delete, casting the result back to Inventory.
            return (Inventory)i.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static Inventory Update(Inventory i)
        {
            return (Inventory)i.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(Inventory i)
        {
            i.Delete();
        }
        #endregion

        #endregion

        /// <summary>
        /// Sinaliza erro de inventário
        /// </summary>
        /// <param name="inventory"></param>
        private static void ConfirmAll(Inventory inventory)
        {
            throw new Exception("Ocorreu algum erro de inventário. " +
                                "entre em contato com o suporte do programa.");
        }


        /// <summary>
        /// Read Only fields.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            // Listing id as read-only keeps it out of the columns written on insert and update.
            get { return new[] { "id" }; }
        }

        /// <summary>
        /// Campos pks. 
        /// Importante na geração da SQL insert.
        /// Principalmente em ORACLE e Firebird
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            get { return new[] { "id" }; }
        }


        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            // Returns a fresh Inventory, already bound to the INVENTORY table by the parameterless
            // constructor.
            return new Inventory();
        }

        #region Others

        /// <summary>
        /// Get the operation attached to this inventory
        /// </summary>
        /// <returns></returns>
        public Operation GetOperation()
        {
            const string strSQL = 
                "SELECT * FROM OPERATION WHERE INVENTORY_ID = ?";
            // Looks up operations whose INVENTORY_ID is this inventory's Id and returns the first
            // one, or null when none exists.
            var list = Query<Operation>(strSQL, Id);

            return list.FirstOrDefault();
        }


        /// <summary>
        /// Delete all RelInventory records attached to this inventory.
        /// </summary>
        public void ClearAllItems()
        {
            // GetValue<long?> lets an instance with no ID skip the delete, where the Id property
            // would throw.
            var lngInventoryId = GetValue<long?>("ID");
            if (lngInventoryId.HasValue)
            {
                DataObjectRow.ExecuteNonQuery("DELETE FROM REL_INVENTORY_MANUFACTURE_GROUP WHERE INVENTORY_ID = ?", lngInventoryId.Value);
            }
        }



        /// <summary>
        /// Retorna um DataObjectRow representando um inventário buscado 
        /// a partir da sua chave primária
        /// </summary>
        /// <param name="lngInventoryId">Chave primária do inventário</param>
        /// <returns>A linha de inventário encontrada</returns>
        public static DataObjectRow SelectRow(long lngInventoryId)
        {
            var sbQuery = new StringBuilder();

            sbQuery.Append(" SELECT ");
            sbQuery.Append(" *");
            sbQuery.Append(" FROM ");
            sbQuery.Append(" Inventory ");
            // The id is appended straight into the SQL text, and SelectSingle returns the matching
            // row.
            sbQuery.Append(" WHERE id = ").Append(lngInventoryId);

            try
            {
                lock (DatabaseLock.SYNC_ROOT)
                {
                    return DataObjectRow.SelectSingle(sbQuery.ToString());
                }
            }
            catch (Exception y)
            {

                throw y;
            }
        }


        /// <summary>
        /// Delete all inventory excepts one giving
        /// This delete and inventory and record in the table REL_INVENTORY_MANUFACTURE_GROUP
        /// </summary>
        /// <param name="inventoryId"></param>
        public static void DeleteBut(long inventoryId)
        {
            // Relation rows of the other inventories are removed before the inventory rows
            // themselves, so no item rows are left pointing at deleted inventories.
            RelInventoryManufactureGroup.DeleteFromInventoryBut(inventoryId);
            new Inventory().InternalExecuteNonQuery("DELETE FROM INVENTORY WHERE ID <> ?", inventoryId);
        }

        /// <summary>
        /// Seleciona o valor de abertura (último inventário sem alterações) de um produto baseado em um
        /// determinado inventario.
        /// </summary>
        /// <param name="productId">Id do producto</param>
        /// <param name="inventoryId">Id do inventário em que será realizado o calculo do saldo inicial</param>
        /// <returns>Saldo inicial do produto</returns>
        public static int SelectInitialLen(int productId, long inventoryId)
        {
            // Sums over every manufacture group of the product in the given inventory. Unlike
            // SelectInitialLengthProdManufactureGroup, it does not require the inventory to be
            // confirmed.
            var objValue = new Inventory().InternalExecuteScalar(@"
                select sum(REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH) from REL_INVENTORY_MANUFACTURE_GROUP
                inner join MANUFACTURE_GROUP
                on REL_INVENTORY_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID = MANUFACTURE_GROUP.ID
                where MANUFACTURE_GROUP.PRODUCT_ID = ? and REL_INVENTORY_MANUFACTURE_GROUP.INVENTORY_ID = ?;
            ", productId, inventoryId);
            if (Convert.IsDBNull(objValue))
            {
                return 0;
            }
            return Convert.ToInt32(objValue);
        }


        #endregion

        #region Checks

        /// <summary>
        /// Check if there is any empty null inventory and remove it.
        /// Null inventories that are not empty are kept.
        /// </summary>
        public static void FixNullInventoryEmpty()
        {
            var objInventory = new Inventory();

            var strSQL = "SELECT * FROM INVENTORY WHERE (INVENTORY_DATE = ?) OR (INVENTORY_DATE IS NULL) ";

            // MinValue.Date is bound, so this matches rows stored at that date or with a NULL
            // date.
            foreach (Inventory i in objInventory.SelectInternal(new List<Inventory>(), strSQL, DateTime.MinValue.Date))
            {
                // Only null-dated inventories with no item rows are deleted; ones that still have
                // items are kept.
                if (RelInventoryManufactureGroup.SelectInventory(i.Id).Count == 0)
                {
                    new Inventory().InternalExecuteNonQuery("DELETE FROM INVENTORY WHERE ID = ?", i.Id);
                }
            }
        }


        /// <summary>
        /// Check and fix to all inventories that has the same date.
        /// Delete any register in rel_inventory_manufacture_group;
        /// Delete any inventory;
        /// </summary>
        public static void FixDuplicatedDateInventory()
        {
            Inventory inventory;

            // Each pass reloads the lowest-id inventory whose date is shared and deletes its items
            // and the row. Example: with ids 4, 7 and 9 on one date, passes remove 4 and then 7,
            // after which 9 is alone and the loop ends. Only the highest id survives on each date.
            while ((inventory = GetNextDuplicatedInventory()) != null)
            {
                RelInventoryManufactureGroup.DeleteFromInventory(inventory.Id);
                new Inventory().InternalExecuteNonQuery("DELETE FROM INVENTORY WHERE ID = ?", inventory.Id);
            }
        }

        /// <summary>
        /// Check if there is any null inventory and remove
        /// </summary>
        public static void RemoveNullInventory()
        {
            var objInventory = new Inventory();
            var strSQL = "SELECT * FROM INVENTORY WHERE (INVENTORY_DATE = ?) OR (INVENTORY_DATE IS NULL)";

            // Unlike FixNullInventoryEmpty, every null or MinValue-dated inventory is removed here
            // together with its items, whether it has items or not.
            foreach (Inventory i in objInventory.SelectInternal(new List<Inventory>(), strSQL, DateTime.MinValue))
            {
                RelInventoryManufactureGroup.DeleteFromInventory(i.Id);
                new Inventory().InternalExecuteNonQuery("DELETE FROM INVENTORY WHERE ID = ?", i.Id);
            }
        }

        /// <summary>
        /// Check if there is a null inventory, but it is not empty
        /// This is a error. All null inventory should be empty.
        /// </summary>
        public static bool HasNullInventoryNotEmptyError()
        {
            var objInventory = new Inventory();

            var strSQL = "SELECT * FROM INVENTORY WHERE (INVENTORY_DATE = ?) OR (INVENTORY_DATE IS NULL)";

            // Only the first matching inventory is inspected, so any other null-dated inventories
            // are not checked.
            var inventory = ((IList<Inventory>)objInventory.SelectInternal(new List<Inventory>(), strSQL, DateTime.MinValue)).FirstOrDefault();

            if (inventory != null && RelInventoryManufactureGroup.SelectInventory(inventory.Id).Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Remove confirmed consolidated inventories dated after a giving date.
        /// Useful to deleting inventories before import
        /// </summary>
        /// <param name="inventoryDate"></param>
        public static void RemoveConsolidatedInventoryOnDate(DateTime inventoryDate)
        {
            // Only confirmed consolidated inventories dated strictly after the given date are
            // removed. Open ones, adjustments and inventories dated on that day stay.
            var inventoryItensLst = Query<Inventory>("SELECT * FROM INVENTORY WHERE (INVENTORY_DATE > ?) AND (CONFIRMED = 1) AND (INVENTORY_TYPE >= 10)", inventoryDate);

            foreach (var i in inventoryItensLst)
            {
                RelInventoryManufactureGroup.DeleteFromInventory(i.Id);
                new Inventory().InternalExecuteNonQuery("DELETE FROM INVENTORY WHERE ID = ?", i.Id);
            }
        }

        /// <summary>
        /// Get next inventory date. If there is not any higher registry, return max datetime
        /// useful do warning about date from movimentation.
        /// </summary>
        /// <param name="dtMovDate"></param>
        /// <returns></returns>
        public static DateTime GetNextConsolidedInventory(DateTime dtMovDate)
        {
            // The ">=" returns an inventory dated at the movement itself, whether confirmed or
            // not. A null scalar means none, which maps to DateTime.MaxValue.
            var obj = DataObjectRow.ExecuteScalar("Select inventory_date FROM inventory WHERE inventory_date>=? AND inventory_type>=10 ORDER BY inventory_date ASC", dtMovDate);
            if (obj == null)
            {
                return DateTime.MaxValue;
            }

            return Convert.ToDateTime(obj);
        }


        /// <summary>
        /// Select last inventory by ID.
        /// </summary>
        /// <returns></returns>
        public static Inventory SelectLastInventory()
        {
            var lngInventoryId = SelectLastInventoryId();
            // The -1 "none" value from SelectLastInventoryId becomes null here.
            if (lngInventoryId == -1) return null;

            var inventory = new Inventory(lngInventoryId);
            return inventory;
        }

        
        /// <summary>
        /// Search for all inventories that was exported
        /// </summary>
        /// <returns></returns>
        public static IList<Inventory> SelectExportedInvetories()
        {
            return Query<Inventory>("SELECT * FROM INVENTORY WHERE INVENTORY_TYPE = 12");
        }

        /// <summary>
        /// Returns every consolidated inventory (type &gt;= 10), running inside the transaction
        /// when one is given.
        /// </summary>
        public static IList<Inventory> SelectBlockedInvetories(IDbTransaction transaction = null)
        {
            return Query<Inventory>(transaction,"SELECT * FROM INVENTORY WHERE INVENTORY_TYPE >= 10");
        }


        #region Dispensation
        /// <summary>
        /// Select a giving inventory
        /// </summary>
        /// <param name="id">Inventory Id</param>
        /// <returns></returns>
        public static Inventory Select(long id)
        {
            const string strSQL =
                "SELECT * FROM INVENTORY WHERE ID = ?";
            var list = Query<Inventory>(strSQL, id);

            // Returns null when no inventory has this id.
            return list.FirstOrDefault();
        }
        #endregion
        #endregion

        #region Batch import

        /// <summary>
        /// Prepare a new environment for a new With a new
        /// inventory. This method will clear out any
        /// inventory (aka ID > fromID) and clear out all data 
        /// generated and/or dependent .
        /// </summary>
        public static void Cleanup(DateTime cleanupDate)
        {
            // Null-dated rows go first, then confirmed consolidated inventories after the cleanup
            // date. Duplicate-date removal then runs only over what survives the first two steps.
            RemoveNullInventory();
            RemoveConsolidatedInventoryOnDate(cleanupDate);

            FixDuplicatedDateInventory();
        }

        #endregion

        #region Inventory Test


        /// <summary>
        /// Returns the earliest consolidated inventory dated on or after the given date, confirmed
        /// or not, or null when there is none.
        /// </summary>
        public static Inventory SelectNextInventoryFromDate(DateTime date)
        {
            const string sql = "SELECT FIRST 1 * FROM INVENTORY " +
                               "WHERE (INVENTORY_DATE >= ?) AND (INVENTORY_TYPE >= 10) " +
                                "ORDER BY INVENTORY_DATE";
            return Query<Inventory>(sql, date).FirstOrDefault();
        }



        #endregion

        #region Adjust


        /// <summary>
        /// Always returns an instance, even when no row has this id.
        /// </summary>
        public static Inventory GetById(long inventoryId, IDbTransaction transaction = null)
        {
           var inventory = new Inventory();
           // The transaction is assigned before the select so that the query runs inside it.
           inventory.Transaction = transaction; 
           inventory.SelectInternal("SELECT * FROM inventory WHERE id = ?",
                                                  inventoryId);

           return inventory;
        }
        /// <summary>
        /// Select the last inventory date for adjustment
        /// </summary>
        /// <remarks>
        /// The last adjust date is needed so we can calculate the next 'forced adjust'.
        /// </remarks>
        /// <returns></returns>
        public static DateTime GetLastAdjustDate()
        {
            // Finds the latest type 0 (adjustment) inventory date; a null result becomes MinValue.
            var dateTimeOrNull = Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.ExecuteScalar(
                "SELECT FIRST 1 inv.INVENTORY_DATE " +
                "FROM INVENTORY inv " +
                "WHERE inv.INVENTORY_TYPE = 0 " +           // ADJUST Inventory
                "ORDER BY inv.INVENTORY_DATE DESC").To<DateTime?>();

            return dateTimeOrNull == null ? DateTime.MinValue : dateTimeOrNull.To<DateTime>();
        }


        /// <summary>
        /// Deletes the adjustment inventories (type 0) whose date falls in the inclusive range and
        /// returns their ids, or null when there were none.
        /// </summary>
        public static long[] DeleteAdjustByPeriod(DateTime startDate, DateTime endDate)
        {
            // id dos inventários de ajustes
            long[] idInventories = null;
            var list = Query<Inventory>("SELECT i.id FROM inventory i " +
                                        "WHERE i.inventory_date >= ? AND i.inventory_date <= ? AND " +
                                        " i.inventory_type=0", startDate, endDate);
            if (list.Count > 0)
            {
                idInventories = list.Select(x => x.Id).ToArray();
                // The ids are joined into a comma list for the IN clause; ids 3 and 8 give "DELETE
                // FROM INVENTORY WHERE ID IN (3, 8)".
                var ids = list.Select(x => x["ID"].ToString()).Aggregate((a, b) => a + ", " + b);

                // Only INVENTORY rows are deleted in this method.
                DataObjectRow.ExecuteScalar(string.Format("DELETE FROM INVENTORY WHERE ID IN ({0})", ids));
            }
            return idInventories;
        }




        /// <summary>
        /// Returns the lowest-id inventory whose date is shared with at least one other row. NULL
        /// dates never satisfy the equality join, so null-dated rows are never returned.
        /// </summary>
        private static Inventory GetNextDuplicatedInventory()
        {
            const string sql =
                "SELECT " +
                "* " +
                "FROM INVENTORY " +
                "INNER JOIN (SELECT COUNT(ID) AS COUNTER, INVENTORY_DATE FROM INVENTORY " +
                "GROUP BY INVENTORY_DATE) I ON INVENTORY.INVENTORY_DATE = I.INVENTORY_DATE " +
                "WHERE " +
                "I.COUNTER > 1 " +
                "ORDER BY " +
                "INVENTORY.ID;";

            var list = Query<Inventory>(sql, DateTime.MinValue);

            return list.FirstOrDefault();
        }



        /// <summary>
        /// Search for a adjusment inventory in a giving date.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        internal static Inventory SelectAdjustmentInventoryByDate(DateTime dateTime)
        {
            var newInventory = new Inventory();

            // Only an adjustment inventory at exactly this date matches; when none does, the
            // returned instance is left unfilled.
            newInventory.SelectInternal("SELECT * FROM inventory WHERE inventory_date=? AND inventory_type=0 ", dateTime);

            return newInventory;
        }



        

        #endregion
        #region Nested type: InventorySubTypes


        /// <summary>
        /// The members take the values 0, 1 and 2 in declaration order, and these are the numbers
        /// stored in INVENTORY_SUB_TYPE.
        /// </summary>
        public enum InventorySubTypes
        {
            /// <summary>
            /// Inventory generated by system during adjust, this is mainly used
            /// to block further edit on this type of inventory
            /// 0
            /// </summary>
            InventoryCorrection,
            /// <summary>
            /// Inventory generated and adjusted by user
            /// 1
            /// </summary>
            AdjustByUser,
            /// <summary>
            /// Inventory generated by the system during adjust. Entered automatically.
            /// 2
            /// </summary>
            GeneratedBySystem
        }

        #endregion




    }
}
