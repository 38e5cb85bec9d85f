/*
 * Maps a manufacture group's chemistry row, whose key MANUFACTURE_GROUP_ID is the id of a
 * manufacture_group row, and reads both tables joined so one object carries columns of each.
 * Insert, Update and Delete keep the pair in step. On insert a ManufactureGroup is written first
 * so its new Id can become this row's key, and on delete the chemistry row goes before its group.
 * Static query methods build joined SQL and run it either through the inherited SelectInternal or
 * through DataObjectRow under DatabaseLock.SYNC_ROOT, returning objects, lists, rows or DataSets.
 * SelectDifferencesBetweenInventories reconciles two inventories against the movements recorded
 * between their dates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Every query here joins manufacture_group_chemistry to manufacture_group on
    /// manufacture_group_id, so a property read may come from either table; the key Id is the
    /// shared group id.
    /// </summary>
    [DataObject]
    public class ManufactureGroupChemistry : PsicoDataObject
    {
        /// <summary>
        /// Binds the instance to the manufacture_group_chemistry table; the loading constructor and
        /// the static methods all start from here.
        /// </summary>
        public ManufactureGroupChemistry() : base("manufacture_group_chemistry"){}

        /// <summary>
        /// Loads the chemistry row of the given group together with its manufacture_group columns;
        /// the id is formatted into the SQL text as a number.
        /// </summary>
        public ManufactureGroupChemistry(long id) : this()
        {
            string sql = string.Format(@"SELECT mgc.*,mg.* FROM manufacture_group_chemistry mgc " +
                                       @" inner join manufacture_group mg on (mg.id=mgc.manufacture_group_id) " +
                                       @" WHERE mgc.manufacture_group_id={0}", id);
            SelectInternal(sql);
        }

        /// <summary>
        /// Reads and writes MANUFACTURE_GROUP_ID, the only primary key field, so a chemistry row's
        /// identity equals its group's id; the lookup methods below treat a value above zero as a
        /// found row.
        /// </summary>
        public long Id
        {
            get { return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]); }
            set { this["MANUFACTURE_GROUP_ID"] = value; }
        }

        /// <summary>
        /// Stored in MEASURE_TYPE of the chemistry table; SelectMeasureType reads the same column
        /// without loading a whole object.
        /// </summary>
        public int MeasureType
        {
            get { return Convert.ToInt32(this["MEASURE_TYPE"]); }
            set { this["MEASURE_TYPE"] = value; }
        }

        /// <summary>
        /// Supplier company id; GetSupplier and SelectBySupplierId both work from this column.
        /// </summary>
        public long SupplierID
        {
            get { return Convert.ToInt64(this["SUPPLIER_COMPANY_ID"]); }
            set { this["SUPPLIER_COMPANY_ID"] = value; }
        }

        /// <summary>
        /// Trimmed on both read and write, so a padded value such as " A12 " is stored and returned
        /// as "A12"; a null passed to the setter throws on Trim.
        /// </summary>
        public string Number
        {
            get { return Convert.ToString(this["NUMBER"]).Trim(); }
            set { this["NUMBER"] = value.Trim(); }
        }

        public long ProductId
        {
            get { return Convert.ToInt64(this["PRODUCT_ID"]); }
            set { this["PRODUCT_ID"] = value; }
        }

        /// <summary>
        /// Like the other plain getters, a DBNull column makes Convert throw, unlike
        /// ProductLengthAnvisa and the two dates below, which substitute defaults.
        /// </summary>
        public decimal ProductLength
        {
            get { return Convert.ToDecimal(this["PROD_LENGTH"]); }
            set { this["PROD_LENGTH"] = value; }
        }

        public decimal ProductPrescriptionLength
        {
            get { return Convert.ToDecimal(this["PROD_PRESCRIPTION_LENGTH"]); }
            set { this["PROD_PRESCRIPTION_LENGTH"] = value; }
        }

        /// <summary>
        /// A DBNull column reads as 0, so an absent value and a stored zero look the same to
        /// callers.
        /// </summary>
        public decimal ProductLengthAnvisa
        {
            get
            {
                if (this["PROD_LENGTH_ANVISA"]== DBNull.Value)
                    return 0;

                return Convert.ToDecimal(this["PROD_LENGTH_ANVISA"]);
                
            }
            set { this["PROD_LENGTH_ANVISA"] = value; }
        }

        /// <summary>
        /// A DBNull column reads as DateTime.MinValue, so that value stands for "no validation date
        /// stored".
        /// </summary>
        public DateTime LastValidationDate
        {
            get
            {
                if (this["LAST_VALIDATION_DATE"]==DBNull.Value)
                    return DateTime.MinValue;

                return Convert.ToDateTime(this["LAST_VALIDATION_DATE"]); 
            }
            set { this["LAST_VALIDATION_DATE"] = value; }
        }

        /// <summary>
        /// Same DBNull rule as LastValidationDate: DateTime.MinValue means no expiration date is
        /// stored.
        /// </summary>
        public DateTime ExpirationDate
        {
            get 
            {
                if (this["EXPIRATION_DATE"] == DBNull.Value)
                    return DateTime.MinValue;

                return Convert.ToDateTime(this["EXPIRATION_DATE"]); 
            }
            set { this["EXPIRATION_DATE"] = value; }
        }

        #region Métodos de consulta

        /// <summary>
        /// Seleciona o fabricante dono do grupo de fabricação
        /// </summary>
        /// <returns></returns>
        public Supplier GetSupplier()
        {
            // Builds the Supplier from SupplierID, so a DBNull supplier column throws in that
            // getter before any lookup is made.
            return new Supplier(this.SupplierID);
        }

        #endregion

        #region Métodos Estaticos

        /// <summary>
        /// Seleciona todos os grupos de fabricação cadastrados no sistema
        /// </summary>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ManufactureGroupChemistry> SelectAll()
        {
            // A throwaway instance supplies the table binding SelectInternal needs; its result is
            // cast back to the typed list with as, which gives null if it is of another type.
            ManufactureGroupChemistry manufacturer = new ManufactureGroupChemistry();

            return manufacturer.SelectInternal(new List<ManufactureGroupChemistry>(), @"SELECT mgc.*,mg.* FROM manufacture_group_chemistry mgc " +
                                                                                       @" inner join manufacture_group mg on (mg.id=mgc.manufacture_group_id)") as List<ManufactureGroupChemistry>;
        }
        
        /// <summary>
        /// Preenche uma tabela do sistema de acordo com o parametro strFind
        /// </summary>
        /// <param name="strFind">parametro de pesquisa no formato "r1 || r2 ... || rn"</param>
        /// <returns></returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind)
        {
            StringBuilder sbExp = new StringBuilder();
            // Only mg.Number is searched; SQLFormat.SuperLike turns strFind into the WHERE
            // condition over that column, with AND and OR as its two logic joiners.
            string[] strColumns = {"mg.Number"};
            // compoe o select montando um dataset e realizando as operacoes dentro da aplicacao
            sbExp.Append(@"SELECT mgc.*,mg.* FROM manufacture_group_chemistry mgc " +
                         @" inner join manufacture_group mg on (mg.id=mgc.manufacture_group_id)");
            sbExp.Append(" WHERE ").Append(SQLFormat.SuperLike(strColumns, strFind, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR));

            // DataObjectRow calls in this file are wrapped in DatabaseLock.SYNC_ROOT, so only one
            // such query runs at a time among callers that take the same lock.
            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(sbExp.ToString());
            }
            
        }

        /// <summary>
        /// Insere um registro para o grupo de fabricação informado
        /// </summary>
        /// <param name="m">Objeto de grupo de fabricação que será inserido</param>
        /// <returns>Retorna o objeto inserido contendo a sua PK</returns>
        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static ManufactureGroupChemistry Insert(ManufactureGroupChemistry m)
        {
            // The manufacture_group row is inserted first because its generated Id becomes this
            // row's MANUFACTURE_GROUP_ID; number, product, length and measure type are copied
            // across.
            ManufactureGroup manGroup = new ManufactureGroup() { Number = m.Number, ProductId = m.ProductId, ProductLength = m.ProductLength, MeasureType = m.MeasureType };
            manGroup.Insert(); m.Id = manGroup.Id;

            // InsertChemistryOnly is used instead of m.Insert because the instance override would
            // insert another manufacture_group row.
            return (ManufactureGroupChemistry)m.InsertChemistryOnly();
        }

        /// <summary>
        /// Exclui o ManufactureGroup informado
        /// </summary>
        /// <param name="m">ManufactureGroup que será excluido</param>
        [DataObjectMethod(DataObjectMethodType.Delete)]
        public static void Delete(ManufactureGroupChemistry m)
        {
            // The group is loaded by m.Id while the chemistry row still exists.
            ManufactureGroup manGroup = new ManufactureGroup(m.Id);
            m.Delete(); manGroup.Delete();
        }

        /// <summary>
        /// Removes only chemistry rows for the given group with a parameterised statement; the
        /// manufacture_group row itself stays in place.
        /// </summary>
        public static void DeleteByManufactureGroupId(long manufactureGroupId)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery("DELETE FROM MANUFACTURE_GROUP_CHEMISTRY WHERE MANUFACTURE_GROUP_ID = ?", new object[] { manufactureGroupId});
            }
        }
        /// <summary>
        /// Seleciona uma linha do sistema e a retorna em um row
        /// </summary>
        /// <param name="objOldDataRow">Linha do dataset como referencia</param>
        /// <returns></returns>
        public static DataRow SelectRow(DataRow objOldDataRow)
        {
            // Re-reads the joined record whose mg.id equals the "id" column of the given row,
            // giving a fresh copy of a grid row.
            string strSql = @"SELECT mgc.*,mg.* FROM manufacture_group_chemistry mgc " +
                            @" inner join manufacture_group mg on (mg.id=mgc.manufacture_group_id) " + 
                            @" WHERE mg.id=?";

            DataSet ds;
            lock (DatabaseLock.SYNC_ROOT)
            {
                ds = DataObjectRow.DataSource(strSql, new object[] { objOldDataRow["id"] });
            }

            // Returns the first row; when nothing matches, Rows[0] throws instead of returning
            // null.
            return ds.Tables[0].Rows[0];
        }

        #endregion

        #region Métodos de Instancia

        /// <summary>
        /// Método de instancia que efetua a chamada da exclusão do manufacture group em conjunto com o chemistry
        /// </summary>
        public override void Delete()
        {
            // The group is read by Id before base.Delete removes the chemistry row and deleted
            // after it, so the row that refers to the group through MANUFACTURE_GROUP_ID is gone
            // before the group.
            ManufactureGroup manGroup = new ManufactureGroup(this.Id);
            base.Delete();
            manGroup.Delete();
        }

        /// <summary>
        /// Método de instancia que efetua a chamada da inclusão do manufacture group em conjunto com o chemistry
        /// </summary>
        /// <returns></returns>
        public override DataObject Insert()
        {
            try
            {
                // Inserts the group first and copies its new Id into this row's key before
                // base.Insert writes the chemistry row; Number, ProductId and ProductLength are
                // the fields copied.
                ManufactureGroup manGroup = new ManufactureGroup() { Number = this.Number, ProductId = this.ProductId, ProductLength = this.ProductLength };
                manGroup.Insert(); this.Id = manGroup.Id;

                return base.Insert();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes only the chemistry row, bypassing the Insert override; the static Insert calls it
        /// once the group row already exists.
        /// </summary>
        private DataObject InsertChemistryOnly()
        {
            return base.Insert();
        }

        public override DataObject Update()
        {
            try
            {
                // Pushes the group columns held on this object to the manufacture_group row with
                // the same Id, then base.Update writes the chemistry columns.
                ManufactureGroup manGroup = new ManufactureGroup() { Id = this.Id, Number = this.Number, ProductId = this.ProductId, ProductLength = this.ProductLength};
                manGroup.Update();

                return base.Update();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Cria uma nova instância do objeto
        /// </summary>
        /// <returns></returns>
        public override DataObject CreateNew()
        {
            // Returns an empty instance bound to the same table.
            return new ManufactureGroupChemistry();
        }

        /// <summary>
        /// Carrega os Campos não editáveis
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            // Lists number, product_id and prod_length, which the joined queries bring from
            // manufacture_group and which Insert and Update write through ManufactureGroup
            // instead.
            get { return new string[] { "id", "number", "product_id", "prod_length", "prod_prescription_length"}; }
        }

        /// <summary>
        /// Carrega os campos chaves/PK da tabela manufacture_group_chemistry
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            // The single key column is MANUFACTURE_GROUP_ID, matching the Id property.
            get { return new string[] { "MANUFACTURE_GROUP_ID" }; }
        }
        #endregion               

        #region Métodos de Consulta

        /// <summary>
        /// Seleciona pelo número do grupo de fabricação
        /// </summary>
        /// <param name="strNumber">Numero do Grupo de fabricação</param>
        /// <returns></returns>
        public static ManufactureGroupChemistry GetFromNumber(string strNumber)
        {
            StringBuilder sbExp = new StringBuilder();
            sbExp.Append(" SELECT mg.*,mgc.* ");
            sbExp.Append(" FROM  manufacture_group mg inner join manufacture_group_chemistry mgc on mg.id=mgc.manufacture_group_id ");
            // Matches on the group number through a parameter, not on any chemistry column.
            sbExp.Append(" WHERE mg.number = ?");

            ManufactureGroupChemistry m = new ManufactureGroupChemistry();
            m.SelectInternal(sbExp.ToString(), strNumber);
            // An Id above zero means a row was read; otherwise null is returned, so an unknown
            // number gives null.
            if (m.Id > 0)
                return m;

            return null;
        }

        /// <summary>
        /// Seleciona um grupo de fabricação para um fornecedor
        /// </summary>
        /// <param name="supplierId">Número do fornecedor</param>
        /// <returns></returns>
        public static List<ManufactureGroupChemistry> SelectBySupplierId(long supplierId)
        {
            StringBuilder sbExp = new StringBuilder();
            sbExp.Append(" SELECT mg.*,mgc.* ");
            sbExp.Append(" FROM  manufacture_group mg inner join manufacture_group_chemistry mgc on mg.id=mgc.manufacture_group_id ");
            // Returns every chemistry group whose supplier_company_id matches, which may be an
            // empty list.
            sbExp.Append(" WHERE (mgc.supplier_company_id = ?)");
            
            ManufactureGroupChemistry manufacturer = new ManufactureGroupChemistry();

            return manufacturer.SelectInternal(new List<ManufactureGroupChemistry>(), sbExp.ToString(), supplierId) as List<ManufactureGroupChemistry>;
        }

        /// <summary>
        /// Seleciona pelo número do grupo de fabricação, pelo ProductId e pelo fornecedor
        /// </summary>
        /// <param name="number">Numero do Grupo de fabricação</param>
        /// <param name="productId">Id do produto/psicotropico</param>
        /// <param name="supplierId">Id do fornecedor</param>
        /// <returns></returns>
        public static ManufactureGroupChemistry SelectFromNumberProductSupplier(string number, long productId, long supplierId)
        {
            StringBuilder sbExp = new StringBuilder();
            sbExp.Append(" SELECT mg.*,mgc.* ");
            sbExp.Append(" FROM  manufacture_group mg inner join manufacture_group_chemistry mgc on mg.id=mgc.manufacture_group_id ");
            // All three conditions must hold: number and product come from manufacture_group,
            // supplier from the chemistry row. As in GetFromNumber, null is returned when nothing
            // matches.
            sbExp.Append(" WHERE ((mg.number = ?) AND (mg.product_id = ?) AND (mgc.supplier_company_id = ?))");
            
            ManufactureGroupChemistry m = new ManufactureGroupChemistry();
            m.SelectInternal(sbExp.ToString(), number, productId, supplierId);
            if (m.Id > 0)
                return m;

            return null;
        }

        /// <summary>
        /// Traz um DataRow com informações do grupo da fabricação informado
        /// </summary>
        /// <param name="lngManufactureGroupId">Código do grupo de fabricação</param>
        /// <returns></returns>
        public static DataObjectRow Select(long lngManufactureGroupId)
        {
            // Builds a one-row summary of a group: product name, MS register, product type,
            // manufacturer name, group number and length, and supplier name.
            StringBuilder sbExp = new StringBuilder();
            sbExp.Append(" SELECT ");
            sbExp.Append(" p.name as product_name,");
            sbExp.Append(" p.register_ms,");
            sbExp.Append(" p.product_type,");
            sbExp.Append(" m.name as manufacture_name,");
            sbExp.Append(" mg.number,");
            sbExp.Append(" mg.prod_length,");
            sbExp.Append(" c.name as supplier_name ");
            sbExp.Append(" FROM ");
            sbExp.Append(" manufacture_group mg");
            sbExp.Append("         INNER JOIN product p ON (mg.product_id=p.id ) ");
            sbExp.Append("         INNER JOIN manufacture m ON (p.manufacture_id=m.id ) ");
            sbExp.Append("         INNER JOIN manufacture_group_chemistry mgc ON (mg.id=mgc.manufacture_group_id) ");
            // The LEFT JOIN keeps the group when no company matches its supplier, leaving
            // supplier_name null; the inner joins drop groups lacking a product, manufacturer or
            // chemistry row.
            sbExp.Append("         LEFT JOIN company c ON (mgc.supplier_company_id=c.id ) ");
            // The id is appended into the SQL text as a number.
            sbExp.Append(" WHERE mg.id = ").Append(lngManufactureGroupId);

            try
            {
                lock (DatabaseLock.SYNC_ROOT)
                {
                    return DataObjectRow.SelectSingle(sbExp.ToString());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Seleciona os grupos de fabricação de produtos químicos
        /// </summary>
        /// <param name="strOrderBy"></param>
        /// <returns></returns>
        public static List<ManufactureGroupChemistry> SelectChemistryList(string strOrderBy)
        {
            StringBuilder sbExp = new StringBuilder();
            sbExp.Append(" SELECT mg.*,mgc.* ");
            sbExp.Append(" FROM manufacture_group mg INNER JOIN  product p ON p.id=mg.product_id ");
            sbExp.Append("         INNER JOIN manufacture_group_chemistry mgc ON (mg.id=mgc.manufacture_group_id) ");
            // product_type = 1 limits the list to one product type, the same column Select exposes
            // as product_type.
            sbExp.Append(" WHERE p.product_type=1 ");

            //verifica se necessita da ordernacao
            if (strOrderBy != string.Empty)
            {
                sbExp.Append(" ORDER BY ").Append(strOrderBy);
            }

            ManufactureGroupChemistry m = new ManufactureGroupChemistry();

            return m.SelectInternal(new List<ManufactureGroupChemistry>(), sbExp.ToString()) as List<ManufactureGroupChemistry>;
        }

        /// <summary>
        /// Seleciona o tipo de unidade de medida de um grupo de fabricação
        /// </summary>
        /// <param name="manufactureGroupId"></param>
        /// <returns></returns>
        public static int SelectMeasureType(long manufactureGroupId)
        {
            ManufactureGroupChemistry m = new ManufactureGroupChemistry();
            StringBuilder sbExp = new StringBuilder();
            // Reads only the measure type column for one group instead of loading the joined
            // object.
            sbExp.Append(" SELECT MEASURE_TYPE FROM MANUFACTURE_GROUP_CHEMISTRY mgc WHERE mgc.MANUFACTURE_GROUP_ID = ?");

            return Convert.ToInt32(m.InternalExecuteScalar(sbExp.ToString(), manufactureGroupId));
        }
        #endregion

        /// <summary>
        /// Calcula a diferença entre dois inventários para todos os manufactureGroup disponiveis
        /// </summary>
        /// <param name="lngFirstInventoryId"></param>
        /// <param name="lngSecondInventoryId"></param>
        /// <returns></returns>
        public static List<DataObjectRow> SelectDifferencesBetweenInventories(long lngFirstInventoryId, long lngSecondInventoryId)
        {
            // Both inventories are loaded first because their ids and dates fill the twelve
            // parameters below.
            Inventory firstInventory = new Inventory(lngFirstInventoryId);
            Inventory secondInventory = new Inventory(lngSecondInventoryId);

            // For each group, delta is the second inventory's summed PROD_LENGTH minus the
            // first's, minus purchases, minus type-0 inventories dated in the window, plus sells
            // (PROD_LENGTH times sub_length), losses and transfers. Every window runs from after
            // the first inventory date up to and including the second. COALESCE counts a missing
            // movement as 0, and groups whose delta is 0 are dropped. Example: second 10, first 8,
            // purchases 5, sells 2 gives 10-8-5+2 = -1, which is returned.
            string strSql =
                string.Format(
                    @"
                SELECT delta,id
                FROM
                     (     SELECT 
                            (
                           COALESCE
                            (
                            (
                            select sum(rimg.PROD_LENGTH)
                              from ( REL_INVENTORY_MANUFACTURE_GROUP rimg
                                 INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID ))
                                 WHERE  rimg.MANUFACTURE_GROUP_ID = mg.id  and i.ID = ?
                            ),0
                            )
		                     -
		                    COALESCE
                            (
                            (
                            select sum(rimg.PROD_LENGTH)
                              from ( REL_INVENTORY_MANUFACTURE_GROUP rimg
                                 INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID ))
                                 WHERE  rimg.MANUFACTURE_GROUP_ID = mg.id  and i.ID = ?
                            ),0
                            )
		                    -
		                    COALESCE
                            (
                            (
                            select sum(rpmg.PROD_LENGTH)
                              from ( REL_PURCHASE_MANUFACTURE_GROUP rpmg
                                 INNER JOIN PURCHASE p ON (p.ID = rpmg.PURCHASE_ID))
                                  WHERE  rpmg.MANUFACTURE_GROUP_ID = mg.id and p.PURCHASE_DATE > ? and p.PURCHASE_DATE <= ?
                            ),0
                            )
                             -
                            COALESCE
                            (
                            (
                            select sum(rimg.PROD_LENGTH)
                              from ( REL_INVENTORY_MANUFACTURE_GROUP rimg
                                 INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0))
                                 WHERE  rimg.MANUFACTURE_GROUP_ID = mg.id and i.inventory_date > ? and i.inventory_date <= ?
                            ),0
                            )
                            +
                             COALESCE
                             (
                             (
                            select CAST(sum(CAST(rpmg4.PROD_LENGTH AS NUMERIC(18,7))*CAST(rpmg4.sub_length AS NUMERIC(18,7))) AS NUMERIC(18,9))
                              from ( REL_SELL_MANUFACTURE_GROUP rpmg4
                                 INNER JOIN SELL s4 ON(s4.ID = rpmg4.sell_id))
                                  WHERE  rpmg4.MANUFACTURE_GROUP_ID=mg.id and  s4.sell_DATE > ?  and s4.sell_DATE <= ?

                            ) ,0
                            )
                            +
                            COALESCE
                            (
                            (
                            select sum(rpmg5.PROD_LENGTH)
                              from ( REL_LOST_MANUFACTURE_GROUP rpmg5
                                 INNER JOIN LOST s5 ON (s5.ID = rpmg5.lost_id))
                                  WHERE  rpmg5.MANUFACTURE_GROUP_ID=mg.id and s5.lost_DATE > ?  and s5.lost_DATE <= ?

                            ) ,0
                            )
                            +
                            COALESCE
                            (
                            (
                            select sum(rpmg6.PROD_LENGTH)
                              from ( REL_TRANSFER_MANUFACTURE_GROUP rpmg6
                                 INNER JOIN TRANSFER s6 ON (s6.ID = rpmg6.transfer_id))
                                  WHERE  rpmg6.MANUFACTURE_GROUP_ID=mg.id and s6.transfer_DATE > ?  and s6.transfer_DATE <= ?

                            ) ,0
                            )
                            ) as delta, mg.id
                           FROM manufacture_group mg  
                  )
            WHERE delta<>0");

            lock (DatabaseLock.SYNC_ROOT)
            {
                // Parameter order follows the placeholders: second inventory id, first inventory
                // id, then five pairs of first and second inventory dates for the purchase,
                // inventory, sell, lost and transfer windows.
                return
                    DataObjectRow.Select(strSql, new object[]
                    {
                        secondInventory.Id, firstInventory.Id,
                        firstInventory.InventoryDate,secondInventory.InventoryDate,
                        firstInventory.InventoryDate,secondInventory.InventoryDate,
                        firstInventory.InventoryDate,secondInventory.InventoryDate,
                        firstInventory.InventoryDate,secondInventory.InventoryDate,
                        firstInventory.InventoryDate,secondInventory.InventoryDate
                    });
            }
        }

    }
}
