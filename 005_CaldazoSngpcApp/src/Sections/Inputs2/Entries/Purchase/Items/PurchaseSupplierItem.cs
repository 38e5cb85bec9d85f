/*
 * Shows a purchase's supplier as a drawable item with a fixed size of 100 by 70. The constructor
 * marks the item empty when the supplier has no Id, then builds its draw nodes on MainLayerNode.
 * The first node is a labelled text node linked to the model, so it shows the supplier's Name as
 * text and its Cnpj as extra text. The second is a line whose two ends are anchored to the
 * bottom-left and bottom-right corners of the layer.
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

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Purchase.Items
{
  // ReSharper disable once InconsistentNaming
  [Serializable]
  public class PurchaseSupplierItem : ModelInteractionItem<PurchaseModel>
  {
    public PurchaseSupplierItem(PurchaseModel model) : base(model)
    {
      // A supplier without an Id makes the item empty, whatever its Name or Cnpj hold.
      IsEmpty = !model.Supplier.Id.HasValue;
      CreateDrawNodes();
    }

    public override Size OriginalSize => new Size(100, 70);

    private void CreateDrawNodes()
    {
      new SmallLabelNode()
        .Apply(x => {
          x.Title = "Fornecedor";
          x.Text = " ";
          // The label sits 12 to the right of and 10 below the position of MainLayerNode.
          x.PositionHandler = new RelativePosition(MainLayerNode, new Point(12, 10));
        })
        .Link(this, (node, model) => {
          node.ExtraText = model.Supplier.Cnpj;
          node.Text = model.Supplier.Name;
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
