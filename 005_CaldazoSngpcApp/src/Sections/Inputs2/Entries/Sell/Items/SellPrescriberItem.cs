/*
 * Draws the prescriber card of a sale: a titled label with the doctor's name and, when a doctor id
 * is set, the council and register number, above a rule along the card's bottom edge. The card
 * counts as empty while the prescription has no DoctorId. The label's contents come from the
 * callback linked to the item's SellModel.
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
  /// The prescriber of a sale's prescription: a registered doctor (Prescription.DoctorId).
  /// </summary>
  [Serializable]
  public class SellPrescriberItem : ModelInteractionItem<SellModel>
  {
    public SellPrescriberItem(SellModel model) : base(model)
    {
      // Set once here from the model passed in; nothing in this class sets it again.
      IsEmpty = !model.Prescription.DoctorId.HasValue;
      CreateDrawNodes();
    }

    public override Size OriginalSize => new Size(100, 70);

    private void CreateDrawNodes()
    {
      new SmallLabelNode()
        .Apply(x => {
          x.Title = "Prescritor";
          x.Text = " ";
          // Placed 12 across and 10 down from the card's main layer.
          x.PositionHandler = new RelativePosition(MainLayerNode, new Point(12, 10));
        })
        .Link(this, (node, model) => {
          node.Text = model.Prescription.DoctorName;
          // With council "X" and register "123" the extra line reads "X Nº 123". Without a doctor
          // id it is cleared to an empty string, while Text still takes DoctorName as it is.
          node.ExtraText = model.Prescription.DoctorId.HasValue
            ? string.Format("{0} Nº {1}", model.Prescription.DoctorConcil, model.Prescription.DoctorRegister)
            : string.Empty;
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
