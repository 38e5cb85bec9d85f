/*
 * Product item for transfer entries that adds nothing to ProductInteractionItem; one constructor
 * takes no model and the other hands its ProductModel to the base.
 */
using System;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Transfer.Items
{
    [Serializable]
    public class TransferProductItem : ProductInteractionItem
    {
        public TransferProductItem()
        {
        }

        public TransferProductItem(ProductModel model)
            : base(model)
        {
        }
    }
}
