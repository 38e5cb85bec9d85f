/*
 * A scrollable queue control that paints a paper background behind its items through a draw-node
 * tree. The main layer node recomputes its position and size from GetWholeRectangle each time they
 * are read, with 65 px of padding on every side. A paper node anchored inside that layer is
 * painted in OnPaint before the base painting runs. ResetItems asks a subclass to load its models
 * through LoadModels and then invalidates the control and its children. The control also serves
 * its own Size as an ISizeHandler.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Mixed;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Positions;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Sizes;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Queues
{
    public class PaperInteractionQueue : DynamicInteractionQueue, ISizeHandler
    {
        /// <summary>
        /// ChemistryProductNode also uses this shared color for its placeholder lines.
        /// </summary>
        public static readonly Color DEFAULT_LINE_COLOR = ColorTranslator.FromHtml("#F0F0F0");

        private LayerNode _mainLayerNode;

        private IContainer components;

        public PaperInteractionQueue()
        {
            // The draw objects must exist before ResetItems invalidates the control. ResetItems
            // calls the virtual LoadModels, so a subclass override runs before that subclass's
            // constructor body.
            InitializeComponent();
            CreateDrawObjects();
            BackColor = Color.White;
            ResetItems();
        }

        Size ISizeHandler.GetSize()
        {
            return Size;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Shifting by AutoScrollPosition maps content coordinates to the scrolled view. The
            // transform is not reset, so it still applies when base.OnPaint runs.
            e.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            _mainLayerNode.Paint(e.Graphics);
            base.OnPaint(e);
        }

        private void CreateDrawObjects()
        {
            // Create the main layer.
            _mainLayerNode = new LayerNode()
                .SetPosition(new GenericAdapterPosition(() =>
                                                            {
                                                                Rectangle rect = GetWholeRectangle();
                                                                Point p = rect.Location;
                                                                // For example, a whole rectangle at (0,0) of 400x300
                                                                // gives a layer at (-65,-65) of 530x430, with a 65
                                                                // px margin on each side.
                                                                p.Offset(-65, -65);
                                                                return p;
                                                            }))
                .SetSize(new GenericAdapterSize(() =>
                                                    {
                                                        Rectangle rect = GetWholeRectangle();
                                                        Size size = rect.Size;
                                                        size.Height += 130;
                                                        size.Width += 130;
                                                        return size;
                                                    }));

            // Create the paper node and place it in the center of the main layer.
            AnchoredSize anchoredSize = new AnchoredSize(_mainLayerNode)
                .Anchor(AnchorPoints.Top, 50)
                .Anchor(AnchorPoints.Left, 50)
                .Anchor(AnchorPoints.Right, -50);

            new PaperNode()
                .SetPosition(anchoredSize)
                .SetSize(anchoredSize)
                .AppendTo(_mainLayerNode);
        }

        /// <summary>
        /// Runs each item's Clear hook; the base hook does nothing.
        /// </summary>
        protected void ClearItems()
        {
            foreach (var item in Items)
                item.Clear();
        }

        /// <summary>
        /// Sealed, so subclasses change what gets loaded through LoadModels rather than through
        /// this method.
        /// </summary>
        public sealed override void ResetItems()
        {
            LoadModels();
            Invalidate(true);
        }

        public virtual void LoadModels(object[] models = null)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new SizeF(6F, 13F);
            Name = "PaperInteractionQueue";
            ResumeLayout(false);
        }
    }
}
