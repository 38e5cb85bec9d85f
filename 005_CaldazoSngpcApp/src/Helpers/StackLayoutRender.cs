/*
 * Lays children out one after another along a single axis and reports the area they take. Measure
 * places each child after the previous one and adds its margin on both sides. It also tracks the
 * largest extent across the axis. A second pass, used only by horizontal stacks, measures again
 * each child whose Layout asks for Center alignment, this time shifted to the middle of that
 * extent. Draw then draws the children in their order.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Caldazo.Sngpc.App.Dialogs.Inconsistencies;

namespace Caldazo.Sngpc.App.Helpers
{
    /// <summary>
    /// Empilha os filhos um após o outro, na horizontal ou na vertical, cada um com a margem do seu
    /// Layout; na pilha horizontal, um filho com AlignY Center fica centrado na maior altura.
    /// Devolve a área ocupada pela pilha.
    /// </summary>
    class StackLayoutRender : RenderBase
    {
        public enum Orientations
        {
            Horizontal,
            Vertical
        }

        public IEnumerable<IRender> Children { get; set; }

        public Orientations Orientation { get; set; }

        public override RectangleF Measure(RectangleF bounds, PointF offset, Graphics g)
        {
            var horizontal = Orientation == Orientations.Horizontal;
            var children = Children.ToArray();
            var sizes = new SizeF[children.Length];
            // position is the running length along the main axis; crossSize is the largest child
            // extent across it, margins included.
            float position = 0, crossSize = 0;

            for (var i = 0; i < children.Length; i++)
            {
                var margin = GetMargin(children[i]);
                var childOffset = horizontal
                                      ? new PointF(offset.X + position + margin, offset.Y + margin)
                                      : new PointF(offset.X + margin, offset.Y + position + margin);
                sizes[i] = children[i].Measure(bounds, childOffset, g).Size;
                position += (horizontal ? sizes[i].Width : sizes[i].Height) + 2 * margin;
                // Example: a child 10 high with no margin and one 30 high with margin 5 give
                // crossSize max(10, 30 + 10) = 40.
                crossSize = System.Math.Max(crossSize, (horizontal ? sizes[i].Height : sizes[i].Width) + 2 * margin);
            }

            // Os centrados são medidos de novo, já deslocados para o meio do eixo cruzado.
            position = 0;
            for (var i = 0; i < children.Length; i++)
            {
                var margin = GetMargin(children[i]);
                var layout = children[i].Lay as Layout;
                var childCross = horizontal ? sizes[i].Height : sizes[i].Width;
                // Vertical stacks, and children without a Layout, always stay at the start of the
                // cross axis.
                var align = layout == null || !horizontal ? Layout.Alignments.Start : layout.AlignY;
                if (align == Layout.Alignments.Center)
                {
                    // Continuing the example, the 10-high child gets shift (40 - 10) / 2 = 15,
                    // which takes the place of its cross-axis margin.
                    var shift = (crossSize - childCross) / 2;
                    var childOffset = horizontal
                                          ? new PointF(offset.X + position + margin, offset.Y + shift)
                                          : new PointF(offset.X + shift, offset.Y + position + margin);
                    children[i].Measure(bounds, childOffset, g);
                }
                // Sizes from the first pass are reused, so main-axis positions match the first
                // pass exactly.
                position += (horizontal ? sizes[i].Width : sizes[i].Height) + 2 * margin;
            }

            var size = horizontal ? new SizeF(position, crossSize) : new SizeF(crossSize, position);
            // The area starts at bounds.Location moved by offset; an empty Children gives a size
            // of zero by zero.
            return new RectangleF(PointF.Add(bounds.Location, new SizeF(offset)), size);
        }

        public override void Draw(Graphics g)
        {
            if (!IsVisible()) return;
            // Children draw in sequence, so where they overlap a later one paints over an earlier
            // one.
            foreach (var render in Children)
                render.Draw(g);
        }

        private static float GetMargin(IRender render)
        {
            var layout = render.Lay as Layout;
            // A missing Layout, a Lay of another type, or a Layout with no Margin all count as
            // zero.
            return layout == null ? 0 : layout.Margin ?? 0;
        }

        public class Layout
        {
            public enum Alignments
            {
                Start,
                Center
            }

            public float? Margin { get; set; }

            public Alignments AlignY { get; set; }
        }
    }
}
