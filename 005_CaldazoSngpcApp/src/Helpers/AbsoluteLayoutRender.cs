/*
 * Lays out children that overlap in one area: each child is offered the same rectangle, narrowed
 * by the margins of its Layout hint. Draw hands the Graphics to each child, and Measure must run
 * before Draw so that each child has its rectangle cached.
 */
using System.Collections.Generic;
using System.Drawing;
using Caldazo.Sngpc.App.Dialogs.Inconsistencies;

namespace Caldazo.Sngpc.App.Helpers
{
    class AbsoluteLayoutRender : RenderBase
    {
        public IEnumerable<IRender> Children { get; set; }

        public override RectangleF Measure(RectangleF bounds, PointF offset, Graphics g)
        {
            // Keeps the part of bounds that lies at or right of, and at or below, offset; every
            // child starts from this rectangle.
            var layoutRect = bounds.Relocate(offset);

            foreach (var render in Children)
            {
                var childbounds = layoutRect;
                // Children without a Layout hint are measured in the full rectangle with no
                // margins.
                var layout = render.Lay as Layout;

                #region Position to Anchor
                PointF internalGlobalOffset = new PointF();
                if (layout != null)
                {
                    // Only the exact value All takes this branch. A combination such as Top|Left
                    // is handled after measuring instead: the child's measured rectangle is shrunk
                    // by the margins, and the child is measured again there with a zero offset.
                    if(layout.Anchor == Layout.Anchors.All)
                    {
                        // Format changes only the rectangle, so the offset stays zero.
                        layout.Format(ref childbounds, ref internalGlobalOffset);
                    }
                }
                #endregion

                var unboundedRectangle = render.Measure(childbounds, PointF.Empty, g);

                #region Position to anchor beyond region
                if (layout != null)
                {
                    if(layout.Anchor != Layout.Anchors.All)
                    {
                        internalGlobalOffset = new PointF();
                        layout.Format(ref unboundedRectangle, ref internalGlobalOffset);
                        render.Measure(unboundedRectangle, internalGlobalOffset, g);
                    }
                }
                #endregion
            }

            // Returns the bounds it was given rather than the children's extent, so this layout
            // claims the whole offered area.
            return bounds;
        }

        public override void Draw(Graphics g)
        {
            
            Children.ForEach(render => render.Draw(g));
        }

        public class Layout
        {
            public enum Anchors
            {
                Top = 1,
                Left = 2,
                Bottom = 4,
                Right = 8,
                All = Top | Left | Bottom | Right
            }

            public Anchors Anchor { get; set; }

            public float? MarginLeft { get; set; }
            public float? MarginRight { get; set; }
            public float? MarginTop { get; set; }
            public float? MarginBottom { get; set; }

            public float? Margin { get; set; }

            public void Format(ref RectangleF bounds, ref PointF newOffset)
            {
                // Each side uses its own margin, else Margin, else 0. With Margin 6 and MarginLeft
                // 4, (0,0,100,50) becomes (4,6,90,38).
                bounds.X += GetMarginLeft();
                bounds.Y += GetMarginTop();
                bounds.Width -= GetMarginLeft() + GetMarginRight();
                bounds.Height -= GetMarginTop() + GetMarginBottom();
            }

            private float GetMarginBottom()
            {
                return MarginBottom ?? Margin ?? 0;
            }

            private float GetMarginRight()
            {
                return MarginRight ?? Margin ?? 0;
            }

            private float GetMarginTop()
            {
                return MarginTop ?? Margin ?? 0;
            }

            private float GetMarginLeft()
            {
                return MarginLeft ?? Margin ?? 0;
            }
        }
    }
}
