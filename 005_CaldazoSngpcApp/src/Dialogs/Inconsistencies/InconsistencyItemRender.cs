/*
 * Draws one list item as a fixed tree of renders: a background rectangle inset four units from the
 * left, with a horizontal stack over it that holds the MedTypeImage image beside a vertical stack
 * of three text lines. Every visual detail is a lambda over this object's properties, so changing
 * MedTypeText, Selected and the rest affects the next pass without rebuilding the tree. Callers
 * set the properties, call Measure with the item's area and then call Draw, because the child
 * renders draw from rectangles they cache during Measure.
 */
using System;
using System.Drawing;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Sngpc.App.Helpers;

namespace Caldazo.Sngpc.App.Dialogs.Inconsistencies
{
    class InconsistencyItemRender : IRender
    {
        /// <summary>
        /// These fonts are shared by all instances, and the text lines below pick them by
        /// reference. Sizes are in points, the default unit of the Font constructor.
        /// </summary>
        static readonly Font SmallBoldFont = new Font(new FontFamily("Tahoma"), 8, FontStyle.Bold);
        static readonly Font MediumFont = new Font(new FontFamily("Tahoma"), 8);        
        static readonly Font SmallFont = new Font(new FontFamily("Tahoma"), 10);

        /// <summary>
        /// The brush pair and the text color pair below follow the system selection colors, so they
        /// change with the Windows color scheme.
        /// </summary>
        static readonly Brush SelectedBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Highlight));
        static readonly Brush NotSelectedBrush = new SolidBrush(Color.FromKnownColor(KnownColor.Window));

        static readonly Color SelectedTextColor = Color.FromKnownColor(KnownColor.HighlightText);
        static readonly Color NotSelectedTextColor = Color.FromKnownColor(KnownColor.ControlText);

        private readonly RootRender _root;

        public InconsistencyItemRender()
        {
            _root = new RootRender
            {
                Child = new AbsoluteLayoutRender
                {
                    Children = new IRender[]
                    {
                        new RectangleRender
                        {
                            // With Anchor All, the absolute layout shrinks the offered bounds by
                            // the margins before measuring. Bounds (0,0,200,40) become
                            // (4,0,196,40), because the other sides fall back to Margin, which is
                            // unset, and then to 0.
                            Lay = new AbsoluteLayoutRender.Layout
                            {
                                MarginLeft = 4,
                                Anchor = AbsoluteLayoutRender.Layout.Anchors.All
                            },
                            BrushFunc = () => Selected ? SelectedBrush : NotSelectedBrush
                        },
                        new StackLayoutRender
                        {
                            Lay = new AbsoluteLayoutRender.Layout
                            {
                                Anchor = AbsoluteLayoutRender.Layout.Anchors.All
                            },
                            Orientation = StackLayoutRender.Orientations.Horizontal,
                            Children = new IRender[]
                            {
                                new ImageRender
                                {
                                    // A null MedTypeImage gives this child zero size and no
                                    // drawing.
                                    Lay = new StackLayoutRender.Layout
                                    {
                                        Margin = 6,
                                        AlignY = StackLayoutRender.Layout.Alignments.Center
                                    },
                                    ImageFunc = () => MedTypeImage
                                },
                                new StackLayoutRender
                                {
                                    Orientation = StackLayoutRender.Orientations.Vertical,
                                    Children = new[]
                                    {
                                        new TextRender
                                        {
                                            // All three lines switch text color with Selected,
                                            // which matches the background brush chosen above. The
                                            // third line shows "()" when MedRegMsText is null,
                                            // because string.Format writes a null argument as
                                            // empty.
                                            FontFunc = () => SmallBoldFont,
                                            TextFunc = () => MedTypeText,
                                            TextColorFunc = () => Selected ? SelectedTextColor : NotSelectedTextColor
                                        },
                                        new TextRender
                                        {
                                            FontFunc = () => MediumFont,
                                            TextFunc = () => MedNameText,
                                            TextColorFunc = () => Selected ? SelectedTextColor : NotSelectedTextColor
                                        },
                                        new TextRender
                                        {
                                            FontFunc = () => SmallFont,
                                            TextFunc = () => string.Format("({0})", MedRegMsText),
                                            TextColorFunc = () => Selected ? SelectedTextColor : NotSelectedTextColor
                                        },
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }

        public string MedTypeText { get; set; }
        public string MedNameText { get; set; }
        public string MedRegMsText { get; set; }
        public bool Selected { get; set; }
        public Image MedTypeImage { get; set; }
        /// <summary>
        /// This is stored only to satisfy IRender; AbsoluteLayoutRender reads Lay from its
        /// children, but nothing in this class does.
        /// </summary>
        object IRender.Lay { get; set; }

        public RectangleF Measure(RectangleF bounds, PointF offset, Graphics g)
        {
            return _root.Measure(bounds, offset, g);
        }

        public void Draw(Graphics g)
        {
            _root.Draw(g);
        }

        /// <summary>
        /// The setter discards its value, so a visibility predicate assigned through IRender has no
        /// effect and Draw always forwards to the root.
        /// </summary>
        Func<bool> IRender.VisibleFunc
        {
            set { }
        }
    }
}
