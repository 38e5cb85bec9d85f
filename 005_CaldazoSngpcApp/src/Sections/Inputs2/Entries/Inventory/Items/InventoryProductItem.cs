/*
 * Product item for inventory entries; it adds nothing to ProductInteractionItem, and both
 * constructors pass straight to the base.
 */
using System;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Inventory.Items
{
    [Serializable]
    public class InventoryProductItem : ProductInteractionItem
    {
        public InventoryProductItem()
        {
        }

        public InventoryProductItem(ProductModel model) : base(model)
        {
        }
    }
}
