/*
 * A read-only timeline row for one product inside an inventory entry. The constructor captures the
 * owning TimelineInventoryItem along with the product name, lot number, count text, product type
 * and therapeutic use, and the overridden properties return those captured values. The row has no
 * date, cannot be edited or removed, and reports no children. It takes its background color from a
 * constant on TimelineInventoryItem, and its image index is derived from the product type and, for
 * medicines, the therapeutic use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

namespace Caldazo.Sngpc.App.Sections.Timeline.Operations
{
    public class TimelineInventoryChildItem : TimelineItem
    {
        private readonly string _countText;
        private readonly TimelineInventoryItem _inventoryItem;
        private readonly string _manGroupNumber;
        private readonly string _productName;
        private readonly ProductTypes _productType;
        private readonly TherapeuticUse _therapeuticUse;


        public TimelineInventoryChildItem(TimelineInventoryItem inventoryItem, string productName, string manGroupNumber,
            string countText,
            ProductTypes productType, TherapeuticUse therapeuticUse)
        {
            // The parent inventory item is required because InventoryItem hands it back to
            // callers. The string arguments are not checked and are stored as given.
            if (inventoryItem == null)
            {
                throw new ArgumentNullException("inventoryItem");
            }
            _inventoryItem = inventoryItem;
            _productName = productName;
            _manGroupNumber = manGroupNumber;
            _countText = countText;
            _productType = productType;
            _therapeuticUse = therapeuticUse;
        }


        public override bool IsSearch
        {
            get { return false; }
        }

        public override string Count
        {
            get { return _countText; }
        }

        public override string Text
        {
            get { return _productName; }
        }

        public override int ImageIndex
        {

            get
            {
                // The image is chosen by product type first, then by therapeutic use for Medicine.
                // Medicine with Antibiotics gives 14, Medicine with Psychotropics gives 13, and
                // Chemistry gives 15 whatever its therapeutic use. Any other combination throws
                // ArgumentOutOfRangeException, so a new enum member needs a case here before such
                // a row is displayed.
                switch (_productType)
                {
                    case ProductTypes.Medicine:

                        switch (_therapeuticUse)
                        {
                            case TherapeuticUse.Antibiotics:
                                return 14;
                            case TherapeuticUse.Psychotropics:
                                return 13;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    case ProductTypes.Chemistry:
                        return 15;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }


        public override string ManGroupNumber
        {
            get { return _manGroupNumber; }
        }

        public override DateTime? Date
        {
            // Child rows carry no date of their own.
            get { return null; }
        }


        public override Color Color
        {
            // Uses the same static color as the inventory item, so every child row of any
            // inventory entry gets one shared background.
            get { return TimelineInventoryItem.ITEM_COLOR; }
        }

        public override bool HasChildren
        {
            get { return false; }
        }

        public override IEnumerable<TimelineItem> Children
        {
            get { throw new NotImplementedException(); }
        }

        public override bool CanEdit
        {
            get { return false; }
        }

        public override bool CanRemove
        {
            get { return false; }
        }

        /// <summary>
        /// Leads back to the parent entry; it is never null because the constructor rejects null.
        /// </summary>
        public TimelineInventoryItem InventoryItem {
            get { return _inventoryItem; }
        }
    }
}
