/*
 * Recomputes the previous flag on the purchase, sell, transfer and lost link tables relative to an
 * inventory date. Every link row is first set to 1, then rows whose parent record is dated after
 * that date are set back to 0. Each statement takes DatabaseLock.SYNC_ROOT separately, so the lock
 * is released between the two steps of a table and between tables.
 */
using System;
using Caldazo.Psicotropicos.Lib.DataObjects;
 
namespace Caldazo.Psicotropicos.Lib.Utils
{
    public class DataInventoryUtils
    {
        /// <summary>
        /// Each helper touches only its own link table, so the order of the four calls does not
        /// change the result.
        /// </summary>
        public static void UpdatePreviousInventory(DateTime dtInventory)
        {
            UpdatePreviousInventoryPurchase(dtInventory);
            UpdatePreviousInventorySell(dtInventory);
            UpdatePreviousInventoryTransfer(dtInventory);
            UpdatePreviousInventoryLost(dtInventory);
        }

        public static void UpdatePreviousInventoryPurchase(DateTime dtInventory)
        {
            // The reset has to come first. After a run for 1 March, a purchase of 5 March holds 0,
            // and only this reset turns it back to 1 for a later run dated 10 March.
            string strScriptUpdate = "UPDATE rel_purchase_manufacture_group SET previous = 1";
            lock (DatabaseLock.SYNC_ROOT)
            {
                Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.ExecuteScalar(strScriptUpdate);
            }

            // The comparison is strictly greater than dtInventory.Date, with the time cleared. For
            // an inventory on 10 March at 15:00, a purchase stored as 10 March 00:00 keeps 1 and
            // one dated 11 March gets 0. A stored time later than midnight on the 10th also counts
            // as after.
            strScriptUpdate = @"UPDATE rel_purchase_manufacture_group rpmg SET rpmg.previous = 0 WHERE rpmg.id IN
            (SELECT rpmg1.ID FROM rel_purchase_manufacture_group rpmg1 INNER JOIN purchase ON purchase.id = rpmg1.purchase_id WHERE purchase.purchase_date > ?)";
            lock (DatabaseLock.SYNC_ROOT)
            {
                Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.ExecuteScalar(strScriptUpdate, dtInventory.Date);
            }
        }

        /// <summary>
        /// Uses the same reset-then-clear steps as the purchase table, keyed on sell.sell_date.
        /// </summary>
        public static void UpdatePreviousInventorySell(DateTime dtInventory)
        {
            string strScriptUpdate = "UPDATE rel_sell_manufacture_group SET previous = 1";
            lock (DatabaseLock.SYNC_ROOT)
            {
                Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.ExecuteScalar(strScriptUpdate);
            }

            strScriptUpdate = @"UPDATE rel_sell_manufacture_group rsmg SET rsmg.previous = 0 WHERE rsmg.id IN
            (SELECT rsmg1.ID FROM rel_sell_manufacture_group rsmg1 INNER JOIN sell ON sell.id = rsmg1.sell_id WHERE sell.sell_date > ?)";
            lock (DatabaseLock.SYNC_ROOT)
            {
                Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.ExecuteScalar(strScriptUpdate, dtInventory.Date);
            }
        }
            
        /// <summary>
        /// Uses the same reset-then-clear steps, keyed on transfer.transfer_date.
        /// </summary>
        public static void UpdatePreviousInventoryTransfer(DateTime dtInventory)
        {
            string strScriptUpdate = "UPDATE rel_transfer_manufacture_group SET previous = 1";
            lock (DatabaseLock.SYNC_ROOT)
            {
                Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.ExecuteScalar(strScriptUpdate);
            }

            strScriptUpdate = @"UPDATE rel_transfer_manufacture_group rtmg SET rtmg.previous = 0 WHERE rtmg.id IN
            (SELECT rtmg1.ID FROM rel_transfer_manufacture_group rtmg1 INNER JOIN transfer ON transfer.id = rtmg1.transfer_id WHERE transfer.transfer_date > ?)";
            lock (DatabaseLock.SYNC_ROOT)
            {
                Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.ExecuteScalar(strScriptUpdate, dtInventory.Date);
            }
        }

        /// <summary>
        /// Uses the same reset-then-clear steps, keyed on lost.lost_date.
        /// </summary>
        public static void UpdatePreviousInventoryLost(DateTime dtInventory)
        {
            string strScriptUpdate = "UPDATE rel_lost_manufacture_group SET previous = 1";
            lock (DatabaseLock.SYNC_ROOT)
            {
                Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.ExecuteScalar(strScriptUpdate);
            }

            strScriptUpdate = @"UPDATE rel_lost_manufacture_group rlmg SET rlmg.previous = 0 WHERE rlmg.id IN
            (SELECT rlmg1.ID FROM rel_lost_manufacture_group rlmg1 INNER JOIN lost ON lost.id = rlmg1.lost_id WHERE lost.lost_date > ?)";
            lock (DatabaseLock.SYNC_ROOT)
            {
                Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow.ExecuteScalar(strScriptUpdate, dtInventory.Date);
            }
        }
    }
}
