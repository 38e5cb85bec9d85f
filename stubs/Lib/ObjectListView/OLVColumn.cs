// Stand-in for ObjectListView (BrightIdeasSoftware; the maker used a fork, and neither is served by any
// registry here): OLVColumn and the delegates that 005's TreeListViewFiller sets on it.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrightIdeasSoftware
{
    /// <summary>
    /// The text of a cell for a row's model.
    /// </summary>
    public delegate object AspectGetterDelegate(object rowObject);

    /// <summary>
    /// The image of a cell for a row's model: an index in the list's SmallImageList.
    /// </summary>
    public delegate object ImageGetterDelegate(object rowObject);

    /// <summary>
    /// Draws a cell; true when it is fully drawn, false to let the list draw it as usual.
    /// </summary>
    public delegate bool RenderDelegate(EventArgs e, Graphics g, Rectangle r, object rowObject);

    /// <summary>
    /// A column of a TreeListView: its cells come from AspectGetter and ImageGetter, and are drawn by
    /// RendererDelegate or Renderer when one is set.
    /// </summary>
    public class OLVColumn : ColumnHeader
    {
        public AspectGetterDelegate AspectGetter { get; set; }

        public ImageGetterDelegate ImageGetter { get; set; }

        public RenderDelegate RendererDelegate { get; set; }

        public BaseRenderer Renderer { get; set; }

        /// <summary>
        /// The column widens to take the width the other columns leave free.
        /// </summary>
        public bool FillsFreeSpace { get; set; }

        internal string GetStringValue(object rowObject)
        {
            return AspectGetter == null ? string.Empty : Convert.ToString(AspectGetter(rowObject));
        }

        internal int GetImageIndex(object rowObject)
        {
            var value = ImageGetter == null ? null : ImageGetter(rowObject);
            return value is int ? (int) value : -1;
        }
    }
}
