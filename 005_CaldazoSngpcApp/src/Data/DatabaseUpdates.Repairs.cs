using System;
using System.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Constants = Caldazo.Psicotropicos.Lib.Utils.Constants;

namespace Caldazo.Sngpc.App.Data
{
    /// <summary>
    /// Data repairs that the numbered steps of UpdateVersion run (and FixChemUnitOfMeasurement,
    /// run at every update). Each one only touches rows in the wrong state, so a second run changes
    /// nothing.
    /// </summary>
    partial class DatabaseUpdates
    {
        private static readonly string[] MovimentationRelTables =
        {
            "REL_PURCHASE_MANUFACTURE_GROUP", "REL_SELL_MANUFACTURE_GROUP", "REL_TRANSFER_MANUFACTURE_GROUP",
            "REL_LOST_MANUFACTURE_GROUP", "REL_INVENTORY_MANUFACTURE_GROUP"
        };

        // Keeps a step number without doing any work.
        private void EmptyFunc()
        {
        }

        private void FixStock()
        {
            DataMovimentationUtils.RecalcStock();
        }

        private void FixInventoryWithoutOperations()
        {
            Operation.FixInventoryWithoutOperations();
        }

        private void FixInventoryDuplications()
        {
            Inventory.FixDuplicatedDateInventory();
        }

        private void RemoveInvalidInventories()
        {
            Inventory.RemoveNullInventory();
        }

        // Product rows of movements whose movement or batch no longer exists.
        private void DeleteMovimentationGarbage()
        {
            DataObjectRow.ExecuteNonQuery("DELETE FROM REL_PURCHASE_MANUFACTURE_GROUP rel WHERE NOT EXISTS (SELECT 1 FROM PURCHASE p WHERE p.ID = rel.PURCHASE_ID)");
            DataObjectRow.ExecuteNonQuery("DELETE FROM REL_SELL_MANUFACTURE_GROUP rel WHERE NOT EXISTS (SELECT 1 FROM SELL s WHERE s.ID = rel.SELL_ID)");
            DataObjectRow.ExecuteNonQuery("DELETE FROM REL_TRANSFER_MANUFACTURE_GROUP rel WHERE NOT EXISTS (SELECT 1 FROM TRANSFER t WHERE t.ID = rel.TRANSFER_ID)");
            DataObjectRow.ExecuteNonQuery("DELETE FROM REL_LOST_MANUFACTURE_GROUP rel WHERE NOT EXISTS (SELECT 1 FROM LOST l WHERE l.ID = rel.LOST_ID)");

            foreach (var table in MovimentationRelTables)
            {
                DataObjectRow.ExecuteNonQuery(string.Format("DELETE FROM {0} rel WHERE NOT EXISTS (SELECT 1 FROM MANUFACTURE_GROUP mg WHERE mg.ID = rel.MANUFACTURE_GROUP_ID)", table));
            }
        }

        // Chemistry sales saved without the unit of the prescribed amount take the unit of the sale.
        private void FixSellChemistrySubMeasyreType()
        {
            DataObjectRow.ExecuteNonQuery(@"UPDATE REL_SELL_MANUFACTURE_GROUP rel SET rel.SUB_MEASURE_TYPE = rel.MEASURE_TYPE
                                            WHERE rel.SUB_MEASURE_TYPE IS NULL AND EXISTS (SELECT 1 FROM MANUFACTURE_GROUP mg
                                            INNER JOIN PRODUCT p ON (p.ID = mg.PRODUCT_ID) WHERE mg.ID = rel.MANUFACTURE_GROUP_ID AND p.PRODUCT_TYPE = ?)",
                                          (short)ProductTypes.Chemistry);
        }

        // A blank CID is stored as no CID.
        private void FixSellPatientCidError()
        {
            DataObjectRow.ExecuteNonQuery("UPDATE REL_PATIENT_PRESCRIPTION SET CID = NULL WHERE TRIM(CID) = ''");
        }

        // Inventories dated in the future are removed with their products and operations.
        private void FixFutureDateInventories()
        {
            foreach (var row in DataObjectRow.Select("SELECT ID FROM INVENTORY WHERE INVENTORY_DATE > ?", DateTime.Today))
            {
                var inventoryId = Convert.ToInt64(row["ID"]);
                Operation.DeleteFromInventory(inventoryId);
                RelInventoryManufactureGroup.DeleteFromInventory(inventoryId);
                DataObjectRow.ExecuteNonQuery("DELETE FROM INVENTORY WHERE ID = ?", inventoryId);
            }
        }

        // Operations repeated for the same inventory, prescription or ticket: the first one stays.
        private void FixDuplicatedOperations()
        {
            foreach (var key in new[] { "INVENTORY_ID", "PRESCRIPTION_ID", "TICKET_SALE_ID" })
            {
                DataObjectRow.ExecuteNonQuery(string.Format(@"DELETE FROM OPERATION op WHERE op.{0} IS NOT NULL AND op.{0} <> 0
                                                              AND EXISTS (SELECT 1 FROM OPERATION first_op WHERE first_op.OP = op.OP
                                                              AND first_op.{0} = op.{0} AND first_op.ID < op.ID)", key));
            }
        }

        // Messages saved with the wrong type (movements or inventory) before version 7.0.39.0.
        private void Fix_7_0_39_0_Issue_Message()
        {
            foreach (var message in TopMessage.SelectAll())
            {
                TopMessage.FixMessageType(message);
            }
        }

        // Batches repeated for the same product and number are merged into the first one.
        private void FixDuplicatedManGroups()
        {
            GroupManufactureGroups();
        }

        // Inventories older than the last one can no longer be open.
        private void FixConfirmOldInventoryOpened()
        {
            DataObjectRow.ExecuteNonQuery(@"UPDATE INVENTORY SET CONFIRMED = 1 WHERE CONFIRMED = 0 AND INVENTORY_TYPE >= ?
                                            AND INVENTORY_DATE < (SELECT MAX(inv.INVENTORY_DATE) FROM INVENTORY inv WHERE inv.INVENTORY_TYPE >= ?)",
                                          Constants.InventoryTypes.InventoryCommon, Constants.InventoryTypes.InventoryCommon);
        }

        // Sales and prescriptions pointing at a patient or customer that no longer exists.
        private void FixNullPatientAndCustomer()
        {
            DataObjectRow.ExecuteNonQuery("UPDATE SELL s SET s.PATIENT_ID = NULL WHERE s.PATIENT_ID IS NOT NULL AND NOT EXISTS (SELECT 1 FROM PATIENT p WHERE p.ID = s.PATIENT_ID)");
            DataObjectRow.ExecuteNonQuery("UPDATE SELL s SET s.CUSTOMER_ID = NULL WHERE s.CUSTOMER_ID IS NOT NULL AND NOT EXISTS (SELECT 1 FROM CUSTOMER c WHERE c.ID = s.CUSTOMER_ID)");
            DataObjectRow.ExecuteNonQuery("UPDATE PRESCRIPTION p SET p.CUSTOMER_ID = NULL WHERE p.CUSTOMER_ID IS NOT NULL AND NOT EXISTS (SELECT 1 FROM CUSTOMER c WHERE c.ID = p.CUSTOMER_ID)");
        }

        // Chemistries without a class: the antibiotics list makes them antibiotics, any other list
        // controlled.
        private void UpdateProductClassChemistries()
        {
            DataObjectRow.ExecuteNonQuery("UPDATE PRODUCT SET PRODUCT_CLASS = ? WHERE PRODUCT_TYPE = ? AND PRODUCT_CLASS IS NULL AND LIST = ?",
                                          Constants.ProductClassTypes.Antibiotics, (short)ProductTypes.Chemistry, Caldazo.Psicotropicos.Lib.DataObjects.Constants.ANTIBIOTIC_LIST_ID);
            DataObjectRow.ExecuteNonQuery("UPDATE PRODUCT SET PRODUCT_CLASS = ? WHERE PRODUCT_TYPE = ? AND PRODUCT_CLASS IS NULL",
                                          Constants.ProductClassTypes.Psychotropic, (short)ProductTypes.Chemistry);
        }

        // Sales and purchases take the message whose period holds their date.
        private void UpdateOperationTopMessage()
        {
            foreach (var message in TopMessage.SelectAll().Where(x => x.MessageType == MessageTypes.Movimentations))
            {
                DataObjectRow.ExecuteNonQuery("UPDATE SELL SET TOP_MESSAGE_ID = ? WHERE TOP_MESSAGE_ID IS NULL AND SELL_DATE >= ? AND SELL_DATE <= ?",
                                              message.Id, message.StartDate.Date, message.EndDate.Date.AddDays(1).AddTicks(-1));
                DataObjectRow.ExecuteNonQuery("UPDATE PURCHASE SET TOP_MESSAGE_ID = ? WHERE TOP_MESSAGE_ID IS NULL AND PURCHASE_DATE >= ? AND PURCHASE_DATE <= ?",
                                              message.Id, message.StartDate.Date, message.EndDate.Date.AddDays(1).AddTicks(-1));
            }
        }

        // The synchronisation starts over.
        private void ResetSyncStatus()
        {
            DataObjectRow.ExecuteNonQuery("DELETE FROM SYNC_CACHE");
        }

        // Counted inventories can't hold negative amounts.
        private void RemoveNegativeInventory()
        {
            DataObjectRow.ExecuteNonQuery(@"DELETE FROM REL_INVENTORY_MANUFACTURE_GROUP rel WHERE rel.PROD_LENGTH < 0
                                            AND EXISTS (SELECT 1 FROM INVENTORY inv WHERE inv.ID = rel.INVENTORY_ID AND inv.INVENTORY_TYPE >= ?)",
                                          Constants.InventoryTypes.InventoryCommon);
        }

        // A correction can't take more than the batch holds: negative stocks left by corrections go
        // back to zero.
        private void FixNegativeAdjustments()
        {
            DataObjectRow.ExecuteNonQuery(@"UPDATE MANUFACTURE_GROUP mg SET mg.PROD_LENGTH = 0 WHERE mg.PROD_LENGTH < 0
                                            AND EXISTS (SELECT 1 FROM REL_INVENTORY_MANUFACTURE_GROUP rel INNER JOIN INVENTORY inv ON (inv.ID = rel.INVENTORY_ID)
                                            WHERE rel.MANUFACTURE_GROUP_ID = mg.ID AND inv.INVENTORY_TYPE = ?)",
                                          Constants.InventoryTypes.Adjustment);
        }

        // Antibiotics without a list go to the antibiotics list.
        private void UpdateProductAntibioticList()
        {
            DataObjectRow.ExecuteNonQuery("UPDATE PRODUCT SET LIST = ? WHERE PRODUCT_CLASS = ? AND (LIST IS NULL OR LIST <= 0)",
                                          Caldazo.Psicotropicos.Lib.DataObjects.Constants.ANTIBIOTIC_LIST_ID, Constants.ProductClassTypes.Antibiotics);
        }

        // Chemistry batches saved without a unit take the unit they were bought in.
        private void FixChemUnitOfMeasurement()
        {
            DataObjectRow.ExecuteNonQuery(@"UPDATE MANUFACTURE_GROUP_CHEMISTRY mgc SET mgc.MEASURE_TYPE =
                                            (SELECT FIRST 1 rel.MEASURE_TYPE FROM REL_PURCHASE_MANUFACTURE_GROUP rel
                                             WHERE rel.MANUFACTURE_GROUP_ID = mgc.MANUFACTURE_GROUP_ID AND rel.MEASURE_TYPE IS NOT NULL ORDER BY rel.ID)
                                            WHERE mgc.MEASURE_TYPE IS NULL");
        }
    }
}
