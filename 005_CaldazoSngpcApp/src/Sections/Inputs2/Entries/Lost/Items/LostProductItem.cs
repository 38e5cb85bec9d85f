using System;
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Lost.Items
{
    /// <summary>
    /// O cartão de um produto perdido; o tipo próprio dá aos produtos da perda o seu editor.
    /// </summary>
    [Serializable]
    public class LostProductItem : ProductInteractionItem
    {
        public LostProductItem()
        {
        }

        public LostProductItem(ProductModel model)
            : base(model)
        {
        }
    }
}
