/*
 * Shows an inventory's date as a titled label on the main draw layer, fed by an InventoryModel.
 * The constructor builds three draw nodes: the label, a vertical line beside it and a rule along
 * the bottom. A Link callback writes the model's date into the label. GetSize reports the item's
 * current bounds.
 */
using System;
using System.Drawing;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Inventory.Items
{
    [Serializable]
    public class InventoryDateItem : ModelInteractionItem<InventoryModel>, ISizeHandler
    {
        public InventoryDateItem(InventoryModel model) : base(model)
        {
            IsEmpty = false;

            InitializeDrawNodes();
        }
        private void InitializeDrawNodes()
        {
            MainLayerNode.Add(
                new SmallLabelNode()
                    .Apply(x =>
                    {
                        x.Title = "Data do Estoque";
                        // A single space stands in until the Link callback below writes the
                        // formatted date.
                        x.Text = " ";

                        // The label is anchored 137 units in from the layer's right edge and 10
                        // from its top.
                        x.PositionHandler =
                            new AnchoredPosition(MainLayerNode)
                                .Anchor(AnchorPoints.Right, -137)
                                .Anchor(AnchorPoints.Top, 10);
                    })
                    .Link(this,
                        (node, model) =>
                            node.Text = model.Date.ToString("dd/MM/yyyy")
                    )
            );

            // The vertical separator is placed with LastChildOfType, which finds the label added
            // just above, so it must be added after that label.
            MainLayerNode.Add(
                new LineNode()
                    .SetColor(PaperInteractionQueue.DEFAULT_LINE_COLOR)
                    .SetPosition1(
                        new AnchoredPosition(MainLayerNode.LastChildOfType<SmallLabelNode>())
                            .Anchor(AnchorPoints.Left, -10)
                            .Anchor(AnchorPoints.Top, -10)
                    )
                    .SetPosition2(
                        new AnchoredPosition(MainLayerNode.LastChildOfType<SmallLabelNode>())
                            .Anchor(AnchorPoints.Left, -10)
                            .Anchor(AnchorPoints.Bottom, -15)
                    )
            );
            // A horizontal rule runs along the layer's bottom edge from its left corner to its
            // right corner.
            MainLayerNode.Add(
                new LineNode()
                    .SetColor(PaperInteractionQueue.DEFAULT_LINE_COLOR)
                    .SetPosition1(
                        new AnchoredPosition(MainLayerNode)
                            .Anchor(AnchorPoints.Left)
                            .Anchor(AnchorPoints.Bottom)
                    )
                    .SetPosition2(
                        new AnchoredPosition(MainLayerNode)
                            .Anchor(AnchorPoints.Right)
                            .Anchor(AnchorPoints.Bottom)
                    )
            );
        }
        public override Size OriginalSize => new Size(100, 50);

        /// <summary>
        /// Returns the live Bounds size, which can differ from the fixed 100×50 OriginalSize.
        /// </summary>
        public Size GetSize()
        {
            return Bounds.Size;
        }
    }
}
