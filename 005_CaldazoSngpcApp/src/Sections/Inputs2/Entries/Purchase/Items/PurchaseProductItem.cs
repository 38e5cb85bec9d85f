/*
 * Wraps a ProductModel as a purchase entry item by handing it unchanged to ProductInteractionItem,
 * or creates an item without a model through the parameterless constructor.
 */
using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Purchase.Items
{
  // ReSharper disable once InconsistentNaming
  public class PurchaseProductItem : ProductInteractionItem
  {
    public PurchaseProductItem()
    {
    }

    public PurchaseProductItem(ProductModel model) : base(model)
    {
    }
  }
}
