// Stand-in for ObjectListView (BrightIdeasSoftware; the maker used a fork, not served by any registry
// here): BaseRenderer, the cell renderer that 005's SubItemRenderer derives from, with the members it calls.
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// Draws one cell of a TreeListView: background (highlighted when the row is selected), image and
    /// text. The list sets the cell (row, column, model) before calling Render.
    /// </summary>
    public class BaseRenderer
    {
        public bool UseGdiTextRendering { get; set; }

        protected TreeListView ListView { get; private set; }
        protected ListViewItem ListItem { get; private set; }
        protected OLVColumn Column { get; private set; }
        protected object RowObject { get; private set; }

        internal void PrepareCell(TreeListView listView, ListViewItem item, OLVColumn column)
        {
            ListView = listView;
            ListItem = item;
            Column = column;
            RowObject = item.Tag;
        }

        protected bool IsItemSelected
        {
            get { return ListItem.Selected; }
        }

        public Font Font
        {
            get { return ListItem.Font ?? ListView.Font; }
        }

        /// <summary>
        /// A new format on each call: the caller disposes it.
        /// </summary>
        public StringFormat StringFormatForGdiPlus
        {
            get
            {
                return new StringFormat(StringFormatFlags.NoWrap)
                {
                    LineAlignment = StringAlignment.Center,
                    Trimming = StringTrimming.EllipsisCharacter
                };
            }
        }

        public string GetText()
        {
            return Column.GetStringValue(RowObject);
        }

        public virtual void Render(Graphics g, Rectangle r)
        {
            DrawBackground(g, r);
            DrawAlignedImageAndText(g, r);
        }

        protected void DrawBackground(Graphics g, Rectangle r)
        {
            var color = IsItemSelected ? SystemColors.Highlight : ListItem.BackColor;
            using (var brush = new SolidBrush(color))
                g.FillRectangle(brush, r);
        }

        /// <summary>
        /// The column's image (from the list's SmallImageList) at the left, then the text.
        /// </summary>
        protected void DrawAlignedImageAndText(Graphics g, Rectangle r)
        {
            var imageIndex = Column.GetImageIndex(RowObject);
            var images = ListView.SmallImageList;
            if (images != null && imageIndex >= 0 && imageIndex < images.Images.Count)
            {
                g.DrawImage(images.Images[imageIndex], r.X + 1, r.Y + (r.Height - images.ImageSize.Height) / 2);
                r = new Rectangle(r.X + images.ImageSize.Width + 2, r.Y, r.Width - images.ImageSize.Width - 2, r.Height);
            }

            var textColor = IsItemSelected ? SystemColors.HighlightText : ListItem.ForeColor;
            using (var brush = new SolidBrush(textColor))
            using (var fmt = StringFormatForGdiPlus)
                g.DrawString(GetText(), Font, brush, r, fmt);
        }
    }
}
