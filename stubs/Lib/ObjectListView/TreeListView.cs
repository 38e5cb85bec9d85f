// Stand-in for ObjectListView (BrightIdeasSoftware; the maker used a fork, not served by any registry
// here): TreeListView with the members 005's TreeListViewFiller calls, over the WinForms ListView in
// details view, drawn by its owner. The fork's TreeRenderer.SearchPattern and RendererUtils
// (PrepareGraphics, DrawSearchPaternsBlock) highlight the matches of a search in the cells' text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    public class FormatRowEventArgs : EventArgs
    {
        public object Model { get; internal set; }
        public ListViewItem Item { get; internal set; }
    }

    /// <summary>
    /// A list of rows built from Roots and, for each expanded row, its children (ChildrenGetter), one
    /// level deeper. A click on the expand mark of the first column opens or closes a row.
    /// </summary>
    public class TreeListView : ListView
    {
        private const int INDENT = 16;

        public delegate bool CanExpandGetterDelegate(object model);
        public delegate IEnumerable ChildrenGetterDelegate(object model);

        private readonly List<OLVColumn> _allColumns = new List<OLVColumn>();
        private readonly HashSet<object> _expanded = new HashSet<object>();
        private readonly Dictionary<object, int> _levels = new Dictionary<object, int>();
        private IEnumerable _roots = new object[0];

        public TreeListView()
        {
            View = View.Details;
            FullRowSelect = true;
            OwnerDraw = true;
            TreeColumnRenderer = new TreeRenderer();
        }

        public event EventHandler<FormatRowEventArgs> FormatRow;

        public CanExpandGetterDelegate CanExpandGetter { get; set; }

        public ChildrenGetterDelegate ChildrenGetter { get; set; }

        public TreeRenderer TreeColumnRenderer { get; set; }

        public List<OLVColumn> AllColumns
        {
            get { return _allColumns; }
        }

        public IEnumerable Roots
        {
            get { return _roots; }
            set
            {
                _roots = value ?? new object[0];
                RebuildAll(true);
            }
        }

        /// <summary>
        /// The rows shown open; setting it replaces them (null: none).
        /// </summary>
        public IEnumerable ExpandedObjects
        {
            get { return _expanded.ToArray(); }
            set
            {
                _expanded.Clear();
                if (value != null)
                    foreach (var model in value)
                        _expanded.Add(model);
                RebuildAll(true);
            }
        }

        /// <summary>
        /// Builds the rows again from Roots; preserveState keeps the selected models selected.
        /// </summary>
        public void RebuildAll(bool preserveState)
        {
            // Only the selection depends on preserveState here: the open rows in _expanded stay
            // open either way. ObjectListView's TreeListView keeps the expanded objects only when
            // preserveState is true. This stub also builds every visible row as a ListViewItem at
            // once, not on demand as ObjectListView's virtual list does.
            var selected = preserveState ? SelectedItems.Cast<ListViewItem>().Select(x => x.Tag).ToArray() : new object[0];

            BeginUpdate();
            try
            {
                Items.Clear();
                _levels.Clear();
                foreach (var model in _roots)
                    AddRow(model, 0);

                foreach (ListViewItem item in Items)
                    item.Selected = selected.Contains(item.Tag);
            }
            finally
            {
                EndUpdate();
            }
            ResizeFreeSpaceColumns();
        }

        private void AddRow(object model, int level)
        {
            var item = new ListViewItem { Tag = model };
            var first = true;
            foreach (ColumnHeader header in Columns)
            {
                var column = header as OLVColumn;
                var text = column == null ? string.Empty : column.GetStringValue(model);
                if (first)
                    item.Text = text;
                else
                    item.SubItems.Add(text);
                first = false;
            }
            _levels[model] = level;
            Items.Add(item);

            var handler = FormatRow;
            if (handler != null)
                handler(this, new FormatRowEventArgs { Model = model, Item = item });

            if (CanExpand(model) && _expanded.Contains(model) && ChildrenGetter != null)
                foreach (var child in ChildrenGetter(model) ?? new object[0])
                    AddRow(child, level + 1);
        }

        internal bool CanExpand(object model)
        {
            return CanExpandGetter != null && CanExpandGetter(model);
        }

        internal bool IsExpanded(object model)
        {
            return _expanded.Contains(model);
        }

        internal int GetLevel(object model)
        {
            int level;
            return _levels.TryGetValue(model, out level) ? level : 0;
        }

        /// <summary>
        /// In this stub only a mouse press on the mark toggles a row. The mark spans from the row's
        /// left edge to one INDENT past its level, so a level 1 row opens left of Bounds.X + 32. No
        /// keys are handled, whereas ObjectListView's TreeListView also expands and collapses rows
        /// with the right and left arrow keys.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            var hit = HitTest(e.Location);
            if (hit.Item != null && Columns.Count > 0 && hit.Item.SubItems.IndexOf(hit.SubItem) <= 0)
            {
                var model = hit.Item.Tag;
                var markRight = hit.Item.Bounds.X + (GetLevel(model) + 1) * INDENT;
                if (CanExpand(model) && e.X < markRight)
                {
                    if (!_expanded.Remove(model))
                        _expanded.Add(model);
                    RebuildAll(true);
                    return;
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeFreeSpaceColumns();
        }

        private void ResizeFreeSpaceColumns()
        {
            // Only the last OLVColumn with FillsFreeSpace gets all the width the other columns
            // leave, never under 30. For example, a client width of 400 with 250 taken by the
            // others gives it 150. ObjectListView shares that space among all such columns by
            // their FreeSpaceProportion.
            var filler = Columns.OfType<OLVColumn>().LastOrDefault(x => x.FillsFreeSpace);
            if (filler == null)
                return;
            var others = Columns.Cast<ColumnHeader>().Where(x => x != filler).Sum(x => x.Width);
            filler.Width = Math.Max(30, ClientSize.Width - others);
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            e.DrawDefault = View != View.Details;
            base.OnDrawItem(e);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            var column = e.Header as OLVColumn;
            if (column == null)
            {
                e.DrawDefault = true;
                return;
            }

            if (column.RendererDelegate != null && column.RendererDelegate(e, e.Graphics, e.Bounds, e.Item.Tag))
                return;

            var renderer = e.ColumnIndex == 0 ? TreeColumnRenderer : column.Renderer ?? new BaseRenderer();
            renderer.PrepareCell(this, e.Item, column);
            renderer.Render(e.Graphics, e.Bounds);
        }

        /// <summary>
        /// Draws the first column: the indent of the row's level, the expand mark of a row that has
        /// children, the image and the text, with the matches of SearchPattern highlighted.
        /// </summary>
        public class TreeRenderer : BaseRenderer
        {
            private Regex _searchRegex;
            private string _searchPattern;

            /// <summary>
            /// A case-insensitive regular expression; null or blank highlights nothing.
            /// </summary>
            public string SearchPattern
            {
                get { return _searchPattern; }
                set
                {
                    _searchPattern = value;
                    _searchRegex = value != null && value.Trim().Length > 0
                        ? new Regex(value, RegexOptions.Compiled | RegexOptions.IgnoreCase)
                        : null;
                }
            }

            public override void Render(Graphics g, Rectangle r)
            {
                RendererUtils.PrepareGraphics(g);
                DrawBackground(g, r);

                var level = ListView.GetLevel(RowObject);
                var mark = new Rectangle(r.X + level * INDENT + 4, r.Y + (r.Height - 9) / 2, 8, 8);
                if (ListView.CanExpand(RowObject))
                {
                    var pen = IsItemSelected ? SystemPens.HighlightText : SystemPens.ControlDarkDark;
                    g.DrawRectangle(pen, mark);
                    g.DrawLine(pen, mark.X + 2, mark.Y + 4, mark.X + 6, mark.Y + 4);
                    if (!ListView.IsExpanded(RowObject))
                        g.DrawLine(pen, mark.X + 4, mark.Y + 2, mark.X + 4, mark.Y + 6);
                }

                var indent = (level + 1) * INDENT;
                var rest = new Rectangle(r.X + indent, r.Y, Math.Max(0, r.Width - indent), r.Height);
                DrawAlignedImageAndText(g, rest);

                var images = ListView.SmallImageList;
                var textX = images != null && Column.GetImageIndex(RowObject) >= 0 ? images.ImageSize.Width + 2 : 0;
                using (var fmt = StringFormatForGdiPlus)
                    RendererUtils.DrawSearchPaternsBlock(g, new Rectangle(rest.X + textX, rest.Y, rest.Width - textX, rest.Height),
                        GetText(), Font, new Point(0, 0), _searchRegex, fmt);
            }

            public static class RendererUtils
            {
                public static void PrepareGraphics(Graphics g)
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
                }

                /// <summary>
                /// Marks the parts of text that match regex (no regex: nothing) with a translucent
                /// block, where the text is drawn in r with fmt; offset moves the blocks.
                /// </summary>
                public static void DrawSearchPaternsBlock(Graphics g, Rectangle r, string text, Font font, Point offset,
                    Regex regex, StringFormat fmt)
                {
                    if (regex == null || string.IsNullOrEmpty(text))
                        return;

                    var matches = regex.Matches(text).Cast<Match>().Where(x => x.Length > 0).Take(32).ToArray();
                    if (matches.Length == 0)
                        return;

                    using (var measure = (StringFormat) fmt.Clone())
                    using (var brush = new SolidBrush(Color.FromArgb(110, Color.Gold)))
                    {
                        measure.SetMeasurableCharacterRanges(matches.Select(x => new CharacterRange(x.Index, x.Length)).ToArray());
                        foreach (var region in g.MeasureCharacterRanges(text, font, r, measure))
                        {
                            var block = region.GetBounds(g);
                            block.Offset(offset.X, offset.Y);
                            g.FillRectangle(brush, block);
                            region.Dispose();
                        }
                    }
                }
            }
        }
    }
}
