/*
 * Builds a serializable interaction item that shows a confirmation declaration for an inventory
 * model. The constructor passes the model to the base class, then appends three stacked labels and
 * a divider line to MainLayerNode. Each label after the first anchors to the bottom of the last
 * label already appended, so the order of appending sets the vertical layout.
 */
using System;
using System.Linq;
using System.Drawing;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Inventory.Items
{
    [Serializable]
    public class InventoryConfirmationItem : ModelInteractionItem<InventoryModel>, ISizeHandler
    {
        private static readonly Font SIMPLE_VALUE_FONT = new Font("Franklin Gothic Medium", 20, FontStyle.Regular, GraphicsUnit.Pixel);
        private static readonly Color ATTENTION_COLOR = ColorTranslator.FromHtml("#e45a3a");

        public InventoryConfirmationItem(InventoryModel model) : base(model)
        {
            // The nodes are built here because the declaration text reads Model, which the base
            // constructor has already set.
            InitilizeDrawNodes();
            IsEmpty = false;
        }
           
        private void InitilizeDrawNodes()
        {
            // Heading label, placed at a fixed offset of 10,20 inside the main layer; the next
            // label anchors below it.
            new LabelNode()
                .SetText("Atenção:")
                .SetFont(SIMPLE_VALUE_FONT)
                .SetColor(ATTENTION_COLOR)
                .SetPosition(new RelativePosition(MainLayerNode, new Point(10, 20)))
                .AppendTo(MainLayerNode);
            // Fills the declaration with the current drugstore's company name and the model date
            // in the current culture's short date format.
            new LabelNode()
                .SetText(String.Format("Eu farmacêutico responsável pela farmácia {0}, declaro que na data {1} meu estoque de produtos tem as seguintes quantidades.",
                    Sngpc.App.Singleton.CurrentDrugstore.Instance.CompanyName, Model.Date.ToShortDateString()))
                .SetFont(new Font("Franklin Gothic Medium", 13, FontStyle.Regular, GraphicsUnit.Pixel))
                .SetPosition(new AnchoredPosition(MainLayerNode.OfType<LabelNode>().Last()).Anchor(AnchorPoints.Bottom))
                .AppendTo(MainLayerNode);
            new LabelNode()
                .SetText("Para continuar com o processo de envio do inventário, role a tela até o fim e pressione o botão confirmar.")
                .SetFont(new Font("Franklin Gothic Medium", 10, FontStyle.Regular, GraphicsUnit.Pixel))
                .SetPosition(new AnchoredPosition(MainLayerNode.OfType<LabelNode>().Last()).Anchor(AnchorPoints.Bottom))
                .AppendTo(MainLayerNode);
            // Spans the main layer's bottom edge from its left to its right anchor.
            new LineNode()
                    .SetPosition1(new AnchoredPosition(MainLayerNode).Anchor(AnchorPoints.Left).Anchor(AnchorPoints.Bottom))
                    .SetPosition2(new AnchoredPosition(MainLayerNode).Anchor(AnchorPoints.Right).Anchor(AnchorPoints.Bottom))
                    .SetColor(PaperInteractionQueue.DEFAULT_LINE_COLOR)
                    .AppendTo(MainLayerNode);
        }

        /// <summary>
        /// Fixed at 100 by 100 whatever the labels contain.
        /// </summary>
        public override Size OriginalSize
        {
            get { return new Size(100, 100); }
        }

        /// <summary>
        /// Reports the current bounds, not OriginalSize.
        /// </summary>
        public Size GetSize()
        {
            return Bounds.Size;
        }
    }
}
