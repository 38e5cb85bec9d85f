/*
 * Represents an inventory row of the timeline, filled from a data row by its column names, with
 * its own icon and background color. Its products are read from the database the first time
 * Children is asked for and kept for the life of the item, one child per manufacture group linked
 * to the inventory. Items without an inventory id report no children.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Utils.DataRows.Attributes;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Sngpc.App.Sections.Timeline.Operations
{
    /// <summary>
    /// Inventário da linha do tempo; os seus produtos são as linhas filhas
    /// (TimelineInventoryChildItem), lidas na primeira vez que a linha é aberta.
    /// </summary>
    public class TimelineInventoryItem : TimelineItem
    {
        /// <summary>
        /// The background the section view paints behind every inventory row, because it is not
        /// Transparent.
        /// </summary>
        public static readonly Color ITEM_COLOR = Color.FromArgb(255, 248, 220);

        /// <summary>
        /// Null until Children is first read. After that it holds the cached array, even when
        /// empty, so the query runs only once per item.
        /// </summary>
        private TimelineItem[] _children;

        [DataRowName("INVENTORY_ID")]
        public long? InventoryId { get; set; }

        private string _typeText;

        /// <summary>
        /// The query's CASE gives a CHAR, so the text comes padded with spaces.
        /// </summary>
        [DataRowName("INVENTORY_TYPE_TEXT")]
        public string TypeText
        {
            get { return _typeText; }
            // Trimming removes the padding; a null value stays null.
            set { _typeText = value == null ? null : value.Trim(); }
        }

        public override string Text
        {
            get
            {
                var text = TimelineOperations.Inventory.GetDescription();
                // With an empty TypeText only the operation description is shown. With a type text
                // of "X" the row reads "<description> (X)".
                return string.IsNullOrEmpty(TypeText) ? text : string.Format("{0} ({1})", text, TypeText);
            }
        }

        public override int ImageIndex
        {
            get { return (int) TimelineOperations.Inventory; }
        }

        public override Color Color
        {
            get { return ITEM_COLOR; }
        }

        public override bool HasChildren
        {
            // Children reads InventoryId.Value, so callers must check this first or an unset id
            // throws InvalidOperationException.
            get { return InventoryId != null; }
        }

        public override IEnumerable<TimelineItem> Children
        {
            get
            {
                if (_children == null)
                {
                    DataSet dataSet;
                    // The query runs while holding DatabaseLock.SYNC_ROOT, so it never overlaps
                    // other code that takes the same lock.
                    lock (DatabaseLock.SYNC_ROOT)
                    {
                        dataSet = DataObjectRow.DataSource(
                        @"SELECT PRODUCT.NAME, MANUFACTURE_GROUP.NUMBER, REL.PROD_LENGTH, PRODUCT.PRODUCT_TYPE, PRODUCT.PRODUCT_CLASS
FROM REL_INVENTORY_MANUFACTURE_GROUP REL
  INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL.MANUFACTURE_GROUP_ID
  INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
WHERE REL.INVENTORY_ID = ? ORDER BY PRODUCT.NAME, MANUFACTURE_GROUP.NUMBER", InventoryId.Value);
                    }
                    var rows = dataSet.Tables[0].Rows.Cast<DataRow>();

                    // The "0.####" format drops trailing zeros: 12.5000 shows as "12.5" and 3 as
                    // "3", with at most four decimals. The product type and class arrive as int
                    // codes and are cast to their enums.
                    _children = rows.Select(x => new TimelineInventoryChildItem(this, x["NAME"].ToString(), x["NUMBER"].ToString(),
                        x["PROD_LENGTH"].To<decimal>().ToString("0.####"),
                        (ProductTypes) x["PRODUCT_TYPE"].To<int>(), (TherapeuticUse) x["PRODUCT_CLASS"].To<int>())).ToArray();
                }
                return _children;
            }
        }

        /// <summary>
        /// Editing is allowed, unlike removal below.
        /// </summary>
        public override bool CanEdit
        {
            get { return true; }
        }

        public override bool CanRemove
        {
            // Inventories are removed from their own dialog, not from the timeline.
            get { return false; }
        }
    }
}
