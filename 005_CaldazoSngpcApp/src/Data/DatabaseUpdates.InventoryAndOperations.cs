/*
 * Holds one-off database update steps that reshape stored data: they backfill inventory product
 * classes, link inventories, purchases, sales, transfers and losses to Operation rows, rescale
 * stored lengths, rebuild indices, and adjust drugstore type and antibiotic list flags. Most steps
 * work through DataObjectRow SQL calls or entity classes that read and write the same database.
 * Long loops report progress through FrmSplash.ShowMessage with a running "current/total" counter
 * that starts at 1. CreateOperations wipes the OPERATION table and then calls the per-kind
 * creators in a fixed order, so the operation-building steps are meant to run together through it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Exceptionless;
using FirebirdSql.Data.FirebirdClient;
using Caldazo.Sngpc.App.Lib.Enums;
using Caldazo.Sngpc.App.Singleton;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Enums;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Sngpc.App.Data.res;

namespace Caldazo.Sngpc.App.Data
{
    partial class DatabaseUpdates
    {
        /// <summary>
        /// Fills PRODUCT_CLASS on inventory detail rows where it is NULL, by loading the row's
        /// ManufactureGroup, then the Product it points to, and copying that product's
        /// ProductClass. The UPDATE matches on MANUFACTURE_GROUP_ID, so every row of that group is
        /// set at once, and a group listed twice just repeats the same update. ToArray reads the
        /// whole result before any UPDATE runs.
        /// </summary>
        private void SetProductClassInRelInventory()
        {
            foreach (var row in DataObjectRow.Select("SELECT MANUFACTURE_GROUP_ID FROM REL_INVENTORY_MANUFACTURE_GROUP WHERE PRODUCT_CLASS IS NULL").ToArray())
            {
                var manGroup = new ManufactureGroup(row["MANUFACTURE_GROUP_ID"].To<long>());
                var productClass = new Product(manGroup.ProductId).ProductClass;
                DataObjectRow.ExecuteNonQuery("UPDATE REL_INVENTORY_MANUFACTURE_GROUP SET PRODUCT_CLASS = ? WHERE MANUFACTURE_GROUP_ID = ?", productClass, manGroup.Id);
            }
        }

        /// <summary>
        /// Runs three passes in order. The first gives every inventory an inventory-kind Operation
        /// if it has none. The second deletes inventory-kind operations whose inventory no longer
        /// exists. The third retags the TopMessages that match each exported inventory's date
        /// interval and links them to that inventory's operation.
        /// </summary>
        private void ProcessInventories()
        {
            //Create Operation to Inventories
            foreach (var inventory in Inventory.SelectAll())
            {
                if (inventory.GetOperation() == null)
                {
                    var operation = new Operation { InventoryId = inventory.Id, OperationDate = inventory.InventoryDate, Op = Operation.OperationKind.inventory };
                    operation.Insert();
                }
            }

            foreach (var op in Operation.Select(Operation.OperationKind.inventory))
            {
                if (op.InventoryId.HasValue)
                {
                    var inventory = Inventory.Select(op.InventoryId.Value);
                    // Only operations carrying an InventoryId are checked, so inventory-kind
                    // operations without one are kept.
                    if (inventory == null) op.Delete();
                }
            }

            //Selects all Exported Inventories (Between them Maintenance)
            foreach (var inventory in Inventory.SelectExportedInvetories())
            {
                //Adjusting TopMessages
                var report = inventory;
                // Matching uses report.DateAndInterval as the filter over every TopMessage, so the
                // full set is loaded for each exported inventory.
                var tops = TopMessage.SelectAll().Where(report.DateAndInterval);

                foreach (var top in tops)
                {
                    // Each matched message is reset to not validated and not accepted, so it has
                    // to go through validation again as an inventory message.
                    top.MessageType = MessageTypes.Inventory;
                    top.Validated = false;
                    top.Accepted = false;
                    top.Update();

                    // The operation is fetched again and overwritten for each matched message, so
                    // when several messages match, TopMessageId ends up holding the last one
                    // processed.
                    var op = inventory.GetOperation();
                    op.TopMessageId = top.Id;
                    op.Update();
                }
            }
        }

        /// <summary>
        /// Deletes every inventory after the mark date together with its detail rows. It then makes
        /// sure one open inventory exists, either by reopening the confirmed consolidated one if it
        /// falls on the mark day, or by creating a new one for today. Finally it rebuilds that
        /// inventory's detail rows from the current manufacture groups.
        /// </summary>
        private void ReopenInventory()
        {
            //Passo 1: Apagar todos os inventários após dia 16, 
            FrmSplash.ShowMessage(string.Format("Reabrindo Inventário para SNGPC 2...", string.Empty));

            var dateMark = new DateTime(2013, 4, 16);
            // The comparison uses the full timestamp, so an inventory on the mark day with a time
            // after midnight also counts as after the mark. ToArray fixes the list before any
            // deletion changes the table being read.
            foreach (var invDelete in Inventory.SelectAll().Where(i => i.InventoryDate > dateMark).ToArray())
            {
                // Detail rows are removed before their parent inventory so none are left pointing
                // at a deleted inventory.
                foreach (var relInv in RelInventoryManufactureGroup.SelectInventory(invDelete.Id))
                    relInv.Delete();
                
                invDelete.Delete();
            }

            //Passo 2: Verificar se o inventário consolidado (ou o último inventário) é o do dia 16 ou se é em outro dia, 
            var inventory = new Inventory(Inventory.SelectConsolidedInventoryConfirmed());
            // If the confirmed consolidated inventory is not dated on the mark day, a new open
            // inventory (Confirmed = 0, type 10) is created for today; otherwise that same
            // inventory is reopened in place.
            if (inventory.InventoryDate.Date != dateMark)
            {
                //Passo 3: Se for outro dia, cria um novo inventório neste dia e marca como aberto
                inventory = new Inventory { Confirmed = 0, InventoryType = 10, InventoryDate = DateTime.Now.Date };
                // The new inventory is dated today with the time stripped, so its date carries no
                // time-of-day part.
                inventory.Insert();
            }
            else
            {
                //Passo 4: Se for do dia 16 marca este como aberto ...
                inventory.Confirmed = 0;
                inventory.InventoryType = 10;
                inventory.Update();
            }

            //Passo 5: Cria todos os RelInventory's necessários
            RelInventoryManufactureGroup.DeleteFromInventory(inventory.Id);
            // Existing detail rows were cleared on the line above, so after this copy the
            // inventory holds only the rows copied from the current manufacture groups.
            ManufactureGroup.CopyToInventory(inventory);
        }

        /// <summary>
        /// Divides PROD_LENGTH by 1000 on every sell, transfer, purchase, loss and inventory detail
        /// row, and on every manufacture group, whose group has a chemistry row with MEASURE_TYPE =
        /// 1. For example, a length of 5000 becomes 5. The step is not idempotent, because running
        /// it again divides the same rows again.
        /// </summary>
        private void AdjustMeasureTypes()
        {
            #region Adjusting Sells, Purchases, Transfers, Lost
            // Each query joins through MANUFACTURE_GROUP_CHEMISTRY, so a group with several
            // MEASURE_TYPE = 1 chemistry rows lists the same detail ID several times. Each listing
            // runs the division once more.
            var resultSells = DataObjectRow.Select("SELECT REL_SELL.ID FROM REL_SELL_MANUFACTURE_GROUP REL_SELL " +
                                                   "INNER JOIN (SELECT MANUFACTURE_GROUP.*, MAN_GROUP_CHEM.MEASURE_TYPE FROM MANUFACTURE_GROUP INNER JOIN MANUFACTURE_GROUP_CHEMISTRY MAN_GROUP_CHEM " +
                                                   "ON MAN_GROUP_CHEM.MANUFACTURE_GROUP_ID = MANUFACTURE_GROUP.ID AND MAN_GROUP_CHEM.MEASURE_TYPE = 1) MAN_GROUP " +
                                                   "ON MAN_GROUP.ID = REL_SELL.MANUFACTURE_GROUP_ID");

            var resultTransfers = DataObjectRow.Select("SELECT REL_TRANSFER.ID FROM REL_TRANSFER_MANUFACTURE_GROUP REL_TRANSFER " +
                                                   "INNER JOIN (SELECT MANUFACTURE_GROUP.*, MAN_GROUP_CHEM.MEASURE_TYPE FROM MANUFACTURE_GROUP INNER JOIN MANUFACTURE_GROUP_CHEMISTRY MAN_GROUP_CHEM " +
                                                   "ON MAN_GROUP_CHEM.MANUFACTURE_GROUP_ID = MANUFACTURE_GROUP.ID AND MAN_GROUP_CHEM.MEASURE_TYPE = 1) MAN_GROUP " +
                                                   "ON MAN_GROUP.ID = REL_TRANSFER.MANUFACTURE_GROUP_ID");

            var resultPurchases = DataObjectRow.Select("SELECT REL_PURCHASE.ID FROM REL_PURCHASE_MANUFACTURE_GROUP REL_PURCHASE " +
                                                   "INNER JOIN (SELECT MANUFACTURE_GROUP.*, MAN_GROUP_CHEM.MEASURE_TYPE FROM MANUFACTURE_GROUP INNER JOIN MANUFACTURE_GROUP_CHEMISTRY MAN_GROUP_CHEM " +
                                                   "ON MAN_GROUP_CHEM.MANUFACTURE_GROUP_ID = MANUFACTURE_GROUP.ID AND MAN_GROUP_CHEM.MEASURE_TYPE = 1) MAN_GROUP " +
                                                   "ON MAN_GROUP.ID = REL_PURCHASE.MANUFACTURE_GROUP_ID");

            var resultLosts = DataObjectRow.Select("SELECT REL_LOST.ID FROM REL_LOST_MANUFACTURE_GROUP REL_LOST " +
                                                   "INNER JOIN (SELECT MANUFACTURE_GROUP.*, MAN_GROUP_CHEM.MEASURE_TYPE FROM MANUFACTURE_GROUP INNER JOIN MANUFACTURE_GROUP_CHEMISTRY MAN_GROUP_CHEM " +
                                                   "ON MAN_GROUP_CHEM.MANUFACTURE_GROUP_ID = MANUFACTURE_GROUP.ID AND MAN_GROUP_CHEM.MEASURE_TYPE = 1) MAN_GROUP " +
                                                   "ON MAN_GROUP.ID = REL_LOST.MANUFACTURE_GROUP_ID");

            var resultInventory = DataObjectRow.Select("SELECT REL_INVENTORY.ID FROM REL_INVENTORY_MANUFACTURE_GROUP REL_INVENTORY " +
                                                   "INNER JOIN (SELECT MANUFACTURE_GROUP.*, MAN_GROUP_CHEM.MEASURE_TYPE FROM MANUFACTURE_GROUP INNER JOIN MANUFACTURE_GROUP_CHEMISTRY MAN_GROUP_CHEM " +
                                                   "ON MAN_GROUP_CHEM.MANUFACTURE_GROUP_ID = MANUFACTURE_GROUP.ID AND MAN_GROUP_CHEM.MEASURE_TYPE = 1) MAN_GROUP " +
                                               "ON MAN_GROUP.ID = REL_INVENTORY.MANUFACTURE_GROUP_ID");


            // All six result sets are read before any update runs, so the later updates cannot
            // change which IDs are selected.
            var resultManufacture = DataObjectRow.Select("SELECT MANUFACTURE_GROUP.ID, MAN_GROUP_CHEM.MEASURE_TYPE FROM MANUFACTURE_GROUP INNER JOIN MANUFACTURE_GROUP_CHEMISTRY MAN_GROUP_CHEM " +
                                               "ON MAN_GROUP_CHEM.MANUFACTURE_GROUP_ID = MANUFACTURE_GROUP.ID AND MAN_GROUP_CHEM.MEASURE_TYPE = 1");


            long total = 0;
            long current = 1;

            // The progress total is the sum of all six result counts; for example, 2 sells, 1 loss
            // and 3 manufacture groups give 6. The messages then run from (1/6) to (6/6) across
            // the loops.
            total = resultSells.Count + resultTransfers.Count + resultPurchases.Count + resultLosts.Count + resultInventory.Count + resultManufacture.Count;
            current = 1;

            // The loops share the one counter, so the progress display advances steadily through
            // sells, transfers, purchases, losses, inventories and then manufacture groups.
            foreach (var resSell in resultSells)
            {
                var id = resSell["ID"].To<long>();
                DataObjectRow.ExecuteNonQuery("UPDATE REL_SELL_MANUFACTURE_GROUP SET PROD_LENGTH = (PROD_LENGTH / 1000) WHERE ID = ?", id);

                FrmSplash.ShowMessage(string.Format("Atualizando Unidades de Medida... ({0}/{1})", current, total));
                current++;
            }

            foreach (var resTransfer in resultTransfers)
            {
                var id = resTransfer["ID"].To<long>();
                DataObjectRow.ExecuteNonQuery("UPDATE REL_TRANSFER_MANUFACTURE_GROUP SET PROD_LENGTH = (PROD_LENGTH / 1000) WHERE ID = ?", id);

                FrmSplash.ShowMessage(string.Format("Atualizando Unidades de Medida... ({0}/{1})", current, total));
                current++;
            }

            foreach (var resPurchase in resultPurchases)
            {
                var id = resPurchase["ID"].To<long>();
                DataObjectRow.ExecuteNonQuery("UPDATE REL_PURCHASE_MANUFACTURE_GROUP SET PROD_LENGTH = (PROD_LENGTH / 1000) WHERE ID = ?", id);

                FrmSplash.ShowMessage(string.Format("Atualizando Unidades de Medida... ({0}/{1})", current, total));
                current++;
            }

            foreach (var resLost in resultLosts)
            {
                var id = resLost["ID"].To<long>();
                DataObjectRow.ExecuteNonQuery("UPDATE REL_LOST_MANUFACTURE_GROUP SET PROD_LENGTH = (PROD_LENGTH / 1000) WHERE ID = ?", id);

                FrmSplash.ShowMessage(string.Format("Atualizando Unidades de Medida... ({0}/{1})", current, total));
                current++;
            }

            foreach (var resInventory in resultInventory)
            {
                var id = resInventory["ID"].To<long>();
                DataObjectRow.ExecuteNonQuery("UPDATE REL_INVENTORY_MANUFACTURE_GROUP SET PROD_LENGTH = (PROD_LENGTH / 1000) WHERE ID = ?", id);

                FrmSplash.ShowMessage(string.Format("Atualizando Unidades de Medida... ({0}/{1})", current, total));
                current++;
            }

            foreach (var resManufacture in resultManufacture)
            {
                var id = resManufacture["ID"].To<long>();
                DataObjectRow.ExecuteNonQuery("UPDATE MANUFACTURE_GROUP SET PROD_LENGTH = (PROD_LENGTH / 1000) WHERE ID = ?", id);

                FrmSplash.ShowMessage(string.Format("Atualizando Unidades de Medida... ({0}/{1})", current, total));
                current++;
            }
            #endregion

        }

        /// <summary>
        /// Empties OPERATION first, so every creator below inserts fresh operations and repeated
        /// runs do not pile up duplicates. Then it builds operations in this order: inventories,
        /// adjusts, losses, purchases, sells and transfers. The detail-based creators overwrite
        /// each row's OperationId with the new operation's Id.
        /// </summary>
        private void CreateOperations()
        {
            DataObjectRow.Select("DELETE FROM OPERATION");

            FrmSplash.ShowMessage(string.Format("Iniciando Atualização de Inventários...", string.Empty));
            CreateInventoryOperations();

            FrmSplash.ShowMessage(string.Format("Iniciando Atualização de Ajustes...", string.Empty));
            CreateAdjustOperations();

            FrmSplash.ShowMessage(string.Format("Iniciando Atualização de Perdas...", string.Empty));
            CreateLostOperations();

            FrmSplash.ShowMessage(string.Format("Iniciando Atualização de Compras...", string.Empty));
            CreatePurchaseOperations();

            FrmSplash.ShowMessage(string.Format("Iniciando Atualização de Vendas...", string.Empty));
            CreateSellOperations();

            FrmSplash.ShowMessage(string.Format("Iniciando Atualização de Transferências...", string.Empty));
            CreateTransferOperations();
        }

        private static void CreateAdjustOperations()
        {
            // Creates one adjust-kind Operation per inventory of the Adjust type, carrying that
            // inventory's id and date.
            var list = Inventory.SelectByType((int)InventoryType.Adjust);
            var total = list.Count;
            var current = 1;
            foreach (var inventory in list)
            {
                var operation = new Operation { InventoryId = inventory.Id, OperationDate = inventory.InventoryDate, Op = Operation.OperationKind.adjust };
                operation.Insert();

                FrmSplash.ShowMessage(string.Format("Atualizando Ajustes... ({0}/{1})", current, total));
                current++;
            }
        }

        private static void CreateInventoryOperations()
        {
            // Creates one inventory-kind Operation per inventory whose type is 10 or higher,
            // carrying that inventory's id and date.
            var list = Inventory.SelectWhere("INVENTORY_TYPE >= 10");
            var total = list.Count;
            var current = 1;
            foreach (var inventory in list)
            {
                var operation = new Operation { InventoryId = inventory.Id, OperationDate = inventory.InventoryDate, Op = Operation.OperationKind.inventory };
                operation.Insert();

                FrmSplash.ShowMessage(string.Format("Atualizando Inventários... ({0}/{1})", current, total));
                current++;
            }
        }

        private static void CreatePurchaseOperations()
        {
            var relPurs = RelPurchaseManufactureGroup.SelectAll();
            int total = relPurs.Count;
            int current = 1;

            // Groups purchase detail rows by their purchase's TicketSaleId, so all rows of one
            // ticket share a single Operation. For example, three rows on ticket 7 and two on
            // ticket 9 give two operations. Progress still counts all five rows.
            var purGroup = relPurs.ToLookup(x => x.GetPurchase().TicketSaleId);
            foreach (var rel in purGroup)
            {
                //Cria operação passando o ID do ticket de venda
                var purDate = rel.First().GetPurchase().PurchaseDate;
                // The operation date comes from the purchase of the first row in the group, so
                // rows in one group are expected to share a date.
                var newOpPur = new Operation { Op = Operation.OperationKind.purchase, TicketSaleId = rel.Key, OperationDate = purDate };
                newOpPur.Insert();

                foreach (var r in rel)
                {
                    r.OperationId = newOpPur.Id;
                    // Each row is saved after its OperationId is set, which links the row to the
                    // operation just inserted; the insert must come first for newOpPur.Id to hold
                    // a value.
                    r.Update();

                    FrmSplash.ShowMessage(string.Format("Atualizando Compras... ({0}/{1})", current, total));
                    current++;
                }
            }
        }

        private static void CreateSellOperations()
        {
            var list = RelSellManufactureGroup.SelectAll();
            var total = list.Count;
            var current = 1;
            // Sell detail rows are grouped by their own PrescriptionId, so all items of one
            // prescription share one sell Operation. Its date is taken from the first row's sell.
            var sellGroup = list.ToLookup(x => x.PrescriptionId);
            foreach (var rel in sellGroup)
            {
                //Cria operação passando o ID da receita
                var sellDate = rel.First().GetSell().SellDate;
                var operation = new Operation { Op = Operation.OperationKind.sell, PrescriptionId = rel.Key, OperationDate = sellDate };
                operation.Insert();

                foreach (var r in rel)
                {
                    r.OperationId = operation.Id;
                    r.Update();

                    FrmSplash.ShowMessage(string.Format("Atualizando Vendas... ({0}/{1})", current, total));
                    current++;
                }
            }
        }

        private static void CreateTransferOperations()
        {
            var relTransfers = RelTransferManufactureGroup.SelectAll();
            int total = relTransfers.Count;
            int current = 1;
            // Transfer detail rows are grouped by their transfer's TicketSaleId, in the same way
            // as purchases. The date is taken from the first row's transfer.
            var tranGroup = relTransfers.ToLookup(x => x.GetTransfer().TicketSaleId);
            foreach (var rel in tranGroup)
            {
                //Cria operação passando o ID do ticket de venda
                var tranDate = rel.First().GetTransfer().TransferDate;
                var newOpTran = new Operation { Op = Operation.OperationKind.transference, TicketSaleId = rel.Key, OperationDate = tranDate };
                newOpTran.Insert();

                foreach (var r in rel)
                {
                    r.OperationId = newOpTran.Id;
                    r.Update();

                    FrmSplash.ShowMessage(string.Format("Atualizando Transferências... ({0}/{1})", current, total));
                    current++;
                }
            }
        }

        private void CreateLostOperations()
        {
            var lost = RelLostManufactureGroup.SelectAll();
            int total = lost.Count;
            int current = 1;
            // Loss detail rows are grouped by LostId rendered as a string, giving one loss
            // Operation per loss. That operation carries only the first row's LostDate, with no id
            // link of its own, and the rows point back to it through OperationId.
            var lostGroup = lost.ToLookup(x => string.Format("{0}", x.LostId));
            foreach (var rel in lostGroup)
            {
                //Cria operação com a data da perda
                var lostDate = rel.First().GetLost().LostDate;
                var newOpPur = new Operation { Op = Operation.OperationKind.lost, OperationDate = lostDate };
                newOpPur.Insert();

                foreach (var r in rel)
                {
                    r.OperationId = newOpPur.Id;
                    r.Update();

                    FrmSplash.ShowMessage(string.Format("Atualizando Perdas... ({0}/{1})", current, total));
                    current++;
                }
            }
        }

        private void ShakeIndices()
        {
            // RDB$INDICES is Firebird's index catalogue, and its names are fixed-width CHAR values
            // padded with spaces, hence the Trim.
            foreach (var row in DataObjectRow.Select("SELECT RDB$INDEX_NAME FROM RDB$INDICES"))
            {
                var indexName = Convert.ToString(row["RDB$INDEX_NAME"]).Trim();
                // Only indices named with an IDX_ prefix, in any letter case, are touched; all
                // others are left alone.
                if (indexName.ToUpper().StartsWith("IDX_"))
                {
                    var sqlDeactivate = string.Format("ALTER INDEX {0} INACTIVE", indexName);
                    var sqlActivate = string.Format("ALTER INDEX {0} ACTIVE", indexName);

                    // Setting a Firebird index inactive and then active again makes the server
                    // rebuild it. The deactivation must come first.
                    DataObjectRow.ExecuteNonQuery(sqlDeactivate);
                    DataObjectRow.ExecuteNonQuery(sqlActivate);
                }
            }
        }

        private void FixPreviousInventory()
        {
            // Passes straight to Movimentation.FixPreviousMovimentation, which does the work.
            Movimentation.FixPreviousMovimentation();
        }

        private void FixDuplicatedCustomer()
        {
            Customer.FixDuplicatedCustomer();
        }

        private void FixDuplicatedDoctor()
        {
            Doctor.FixDuplicatedDoctor();
        }

        private void FixNullInventoryError()
        {
            // Shows a progress message before Inventory.FixNullInventoryEmpty runs.
            FrmSplash.ShowMessage("Verificação de Rotina para Inventários...");

            Inventory.FixNullInventoryEmpty();
        }

        private void FixEqualsDateInventoryError()
        {
            Inventory.FixDuplicatedDateInventory();
        }

        private void COVISA_DisruptiveInventory()
        {
            // Takes the id of the last inventory, creating an empty open one when none exists, and
            // ends by passing that id to Inventory.DeleteBut.
            long lastInventoryId = Inventory.SelectLastInventoryId();
            // A result of -1 means no inventory exists, so an empty open one is inserted.
            // DeleteBut then receives the id of that new inventory.
            if (lastInventoryId == -1)
            {
                var newInventory = new Inventory { Confirmed = 0 };
                newInventory.Insert();
                lastInventoryId = newInventory.Id;
            }
            else
            {
                new Inventory(lastInventoryId);
            }

            Inventory.DeleteBut(lastInventoryId);
        }

        /// <summary>
        /// Remove acentos
        /// </summary>
        /// <param name="s">string</param>
        /// <returns>Sem acentos</returns>
        public static string RemoveDiacritics(string s)
        {
            // FormD splits each accented letter into its base letter plus a combining mark, and
            // the loop drops the NonSpacingMark characters. For example, "ção" becomes "cao". A
            // null s throws, because Normalize is called on it directly.
            string normalizedString = s.Normalize(NormalizationForm.FormD);
            StringBuilder stringBuilder = new StringBuilder();

            foreach (char c in normalizedString)
            {
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
                    stringBuilder.Append(c);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Reads the embedded ANTIBIOTIC_LIST.txt one line at a time and strips each line's
        /// accents. Each line is looked up as a chemistry name, and every product found gets List
        /// set to Lists.z4 and is saved. Lines with no matching product, blank ones included, are
        /// skipped without error.
        /// </summary>
        private void UpdateAntibioticList()
        {
            using (StreamReader reader = new StreamReader(ResData.Instance.GetResource("ANTIBIOTIC_LIST.txt")))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = RemoveDiacritics(line);
                    Product product = Product.SelectChemistryByName(line);
                    if (product != null)
                    {
                        product.List = (int)Lists.z4;
                        product.Update();
                    }
                }
            }
        }

        private void UpdateDrugstoreType()
        {
            // Only a drugstore whose Type is exactly None is changed to Departament; any other
            // value, combined flags included, is left as it is.
            if (CurrentDrugstore.Instance.Type == (int)DrugstoreType.None)
            {
                CurrentDrugstore.Instance.Type = (int)DrugstoreType.Departament;
                CurrentDrugstore.Instance.Save();
            }
        }
        private void UpdateDrugstoreType_1()
        {
            // ORs in the Pharmacy bit and keeps any bits already set; for example, a Departament
            // type ends up holding both flags. Running it again leaves the value unchanged, though
            // Save runs every time.
            CurrentDrugstore.Instance.Type |= (int)DrugstoreType.Pharmacy;
            CurrentDrugstore.Instance.Save();
        }
    }
}
