/*
 * Builds a small product queue on the interaction library, as an entry screen would, and checks it
 * through a real form. The first test covers the layout, drawing and click selection of two cards.
 * The second covers the placeholder flow, where a click opens the editor and a commit saves the
 * model and appends a fresh placeholder. ProductItem links a model to a medicine node,
 * ProductEditor binds a text box to the model's Name, and ProductQueue maps the two and adds an
 * empty ProductItem when the queue asks for a new one.
 */
using System.Drawing;
using System.Windows.Forms;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Nodes.Base;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning;
using Caldazo.Sngpc.Interaction.Lib.DrawModelLib.Positioning.Mixed;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Draw.Nodes;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Editors.Bind;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues;
using Xunit;

namespace InteractionLib.Tests
{
    public class ProductModel
    {
        public string Name { get; set; }
        public string Count { get; set; }
    }

    /// <summary>A product card as 005's entry items build it: a medicine node linked to the model.</summary>
    public class ProductItem : ModelInteractionItem<ProductModel>
    {
        /// <summary>The placeholder at the end of the queue, opened for edit by a single click.</summary>
        public ProductItem() : this(new ProductModel())
        {
            // IsEmpty marks the card as the placeholder; the second test expects it to be cleared
            // once the card is committed.
            IsEmpty = true;
        }

        public ProductItem(ProductModel model) : base(model)
        {
            new MedicineProductNode()
                .SetMixedHandlers(new AnchoredSize(MainLayerNode).Anchor(AnchorPoints.Top, 10))
                .Link(this, (node, m) => { node.ProductName = m.Name; node.ProductCount = m.Count; })
                .AppendTo(MainLayerNode);
            Load();
        }

        /// <summary>
        /// Cards come out 80 pixels high, as the test's bounds show, while their width follows the
        /// queue rather than this 100.
        /// </summary>
        public override Size OriginalSize { get { return new Size(100, 80); } }
    }

    /// <summary>Edits a product's name in a text box bound to the model.</summary>
    public class ProductEditor : DynamicInteractionEditor
    {
        public readonly TextBox NameBox = new TextBox();

        public ProductEditor()
        {
            Controls.Add(NameBox);
            // Loading copies the model's Name into the box, saving copies the box back, and the
            // Required rule carries the message for an empty box.
            CreateBinder<ProductModel>().BindHelper.Bind(NameBox)
                .OnLoad((box, m) => box.Text = m.Name)
                .OnSave((box, m) => m.Name = box.Text)
                .Required(box => box.Text, "Informe o produto");
        }
    }

    /// <summary>The queue as an entry screen holds it; Click presses the mouse at a client point.</summary>
    public class ProductQueue : PaperInteractionQueue
    {
        public readonly ProductEditor Editor = new ProductEditor();

        public ProductQueue()
        {
            MapEditor<ProductItem>(Editor);
        }

        protected override void OnCreateDynamicItemRequired()
        {
            Items.Add(new ProductItem());
        }

        public void Click(Point p)
        {
            // Calling the protected handlers directly, which only a subclass can do, clicks
            // without a real mouse, focus or message loop.
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
        }
    }

    public class PaperInteractionQueueTests
    {
        [Fact]
        public void TwoProductsAreLaidOutOneUnderTheOtherDrawnAndTheClickedOneIsSelected()
        {
            using (var form = new Form { ClientSize = new Size(600, 400) })
            {
                var queue = new ProductQueue { Dock = DockStyle.Fill };
                form.Controls.Add(queue);
                var first = new ProductItem(new ProductModel { Name = "DIAZEPAM 10MG", Count = "3 CX" });
                var second = new ProductItem(new ProductModel { Name = "CLONAZEPAM 2MG", Count = "5 CX" });
                queue.Items.Add(first);
                queue.Items.Add(second);
                form.Show();

                using (var bitmap = new Bitmap(queue.Width, queue.Height))
                {
                    queue.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));

                    // 66-pixel side margins, 65 pixels above the first card, the second right under it.
                    Assert.Equal(new Rectangle(66, 65, queue.ClientSize.Width - 132, 80), first.Bounds);
                    // With the queue filling the 600-wide client, the cards are 600 − 132 = 468
                    // wide, and the second starts at 65 + 80 = 145, with no gap.
                    Assert.Equal(new Rectangle(66, 145, queue.ClientSize.Width - 132, 80), second.Bounds);
                    Assert.True(HasInk(bitmap, first.Bounds) && HasInk(bitmap, second.Bounds));
                }

                // For a 600-wide queue this is (86, 185): 20 pixels in from the second card's left
                // and halfway down its 80.
                queue.Click(new Point(second.Bounds.X + 20, second.Bounds.Y + 40));

                Assert.Equal(1, queue.SelectedIndex);
                Assert.Same(second, queue.SelectedItem);
            }
        }

        [Fact]
        public void AClickOnThePlaceholderOpensTheEditorAndCommittingSavesTheModelAndAddsANewPlaceholder()
        {
            using (var form = new Form { ClientSize = new Size(600, 400) })
            {
                var queue = new ProductQueue { Dock = DockStyle.Fill };
                form.Controls.Add(queue);
                var placeholder = new ProductItem();
                queue.Items.Add(new ProductItem(new ProductModel { Name = "DIAZEPAM 10MG", Count = "3 CX" }));
                queue.Items.Add(placeholder);
                form.Show();
                // Refresh paints the queue at once, as DrawToBitmap does in the first test, before
                // the placeholder's Bounds are read for the click.
                queue.Refresh();

                queue.Click(new Point(placeholder.Bounds.X + 20, placeholder.Bounds.Y + 20));
                Assert.Same(queue, queue.Editor.Parent);

                queue.Editor.NameBox.Text = "FENOBARBITAL 100MG";
                queue.CommitSelectedItem();

                Assert.Equal("FENOBARBITAL 100MG", ((ProductModel)placeholder.GetModel()).Name);
                Assert.False(placeholder.IsEmpty);
                // The committed placeholder is now a real card, so a third, empty item must follow
                // it and be the one selected.
                Assert.Equal(3, queue.Items.Count);
                Assert.True(queue.Items[2].IsEmpty);
                Assert.Equal(2, queue.SelectedIndex);
            }
        }

        private static bool HasInk(Bitmap bitmap, Rectangle rect)
        {
            for (var x = rect.Left; x < rect.Right; x++)
                for (var y = rect.Top; y < rect.Bottom; y++)
                {
                    var c = bitmap.GetPixel(x, y);
                    // A pixel counts as ink when all three channels are below 128, that is, when
                    // it is dark; a blank area gives false.
                    if (c.R < 128 && c.G < 128 && c.B < 128)
                        return true;
                }
            return false;
        }
    }
}
