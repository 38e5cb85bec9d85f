/*
 * Draws the prescription card of a sale above a rule along the card's bottom edge. A titled label
 * shows the prescription type and number on its first line, and the prescription date, sale date
 * and use type on its second. The card counts as empty while the prescription number is null or
 * empty. The linked callback fills the label from the item's SellModel only once that number
 * exists.
 */
using System;
using System.Drawing;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Items
{
  // ReSharper disable once InconsistentNaming
  /// <summary>
  /// The prescription of a sale: its type and number, its date and the date of the sale.
  /// </summary>
  [Serializable]
  public class SellPrescriptionItem : ModelInteractionItem<SellModel>
  {
    public SellPrescriptionItem(SellModel model) : base(model)
    {
      // Decided once at construction from the number alone; the type, dates and use do not affect
      // it.
      IsEmpty = string.IsNullOrEmpty(model.Prescription.Number);
      CreateDrawNodes();
    }

    public override Size OriginalSize => new Size(100, 70);

    private void CreateDrawNodes()
    {
      new SmallLabelNode()
        .Apply(x => {
          x.Title = "Receita";
          x.Text = " ";
          // Both lines start as a single space, and the linked callback leaves them that way while
          // the number is empty.
          x.ExtraText = " ";
          x.PositionHandler = new RelativePosition(MainLayerNode, new Point(12, 10));
        })
        .Link(this, (node, model) => {
          // Until the editor fills it, the type and the use have no value to describe.
          if (string.IsNullOrEmpty(model.Prescription.Number))
            return;

          // With number "123" this reads as the type's description followed by "Nº 123".
          node.Text = string.Format("{0} Nº {1}", model.Prescription.Type.GetDescription(), model.Prescription.Number);
          // Both dates are printed as day/month/four-digit year, followed by the description of
          // the use type.
          node.ExtraText = string.Format("Data da receita {0:dd/MM/yyyy} - Data da venda {1:dd/MM/yyyy} - Uso {2}",
            model.Prescription.Date, model.SellDate, model.Prescription.UseType.GetDescription());
        })
        .AppendTo(MainLayerNode);

      // linha inferior
      new LineNode()
        .SetPosition1(new AnchoredPosition(MainLayerNode)
          .Anchor(AnchorPoints.Left)
          .Anchor(AnchorPoints.Bottom)
        )
        .SetPosition2(new AnchoredPosition(MainLayerNode)
          .Anchor(AnchorPoints.Right)
          .Anchor(AnchorPoints.Bottom)
        )
        .SetColor(PaperInteractionQueue.DEFAULT_LINE_COLOR)
        .AppendTo(MainLayerNode);
    }
  }
}
