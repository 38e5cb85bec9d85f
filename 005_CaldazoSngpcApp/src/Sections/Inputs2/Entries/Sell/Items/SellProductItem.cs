using Caldazo.Sngpc.App.Sections.Inputs2.Interaction.Items;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Items
{
  // ReSharper disable once InconsistentNaming
  public class SellProductItem : ProductInteractionItem
  {
    /// <summary>
    /// The empty card where the next product of the sale is entered.
    /// </summary>
    public SellProductItem()
    {
    }

    public SellProductItem(ProductModel model) : base(model)
    {
    }
  }
}
