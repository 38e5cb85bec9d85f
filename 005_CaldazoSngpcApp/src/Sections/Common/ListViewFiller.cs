/*
 * Fills a WinForms ListView from arbitrary objects by reflecting over their public properties and
 * the Grid* attributes on them. Fill takes a snapshot of the sequence into _items. Fill and
 * Refresh both wrap FillItems in BeginUpdate/EndUpdate. FillItems clears the rows, adds any
 * missing columns based on the first item, then builds one row per item and keeps the source
 * object in Tag. Selected and AllSelected read those Tags back, cast to the caller's type, and
 * HasItems raises HasItemsChanged only when emptiness changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Extensions;
using Caldazo.Sngpc.App.Sections.Common.Attributes;
using Caldazo.Sngpc.App.Utils.Extensions;

namespace Caldazo.Sngpc.App.Sections.Common
{
    public class ListViewFiller
    {
        private readonly ListView _listView;
        private bool _hasItems;
        /// <summary>
        /// Stays null until the first Fill, so a Refresh before that leaves the list untouched.
        /// </summary>
        private object[] _items;

        public ListViewFiller(ListView listView)
        {
            if (listView == null)
            {
                throw new ArgumentNullException("listView");
            }
            _listView = listView;
        }

        public event EventHandler HasItemsChanged;

        public bool HasItems
        {
            get { return _hasItems; }
            private set
            {
                // Raises the event only on a real transition; for example, two fills that both
                // have items raise it once.
                if (_hasItems != value)
                {
                    _hasItems = value;
                    EventHandler handler = HasItemsChanged;
                    handler.InvokeIfNotNull(this, EventArgs.Empty);
                }
            }
        }

        public T Selected<T>() where T : class
        {
            // Takes the first entry of SelectedItems, or null when nothing is selected; a Tag of
            // another type makes the cast throw.
            ListViewItem item = (from ListViewItem selectedItem in _listView.SelectedItems
                                 select selectedItem).FirstOrDefault();
            return item == null ? null : (T)item.Tag;
        }

        public IEnumerable<T> AllSelected<T>() where T : class
        {
            // ToArray materializes the selection now, so the result is an empty array when nothing
            // is selected and does not follow later selection changes.
            return (from ListViewItem item in _listView.SelectedItems
                    select (T)item.Tag).ToArray();
        }

        public void Fill(IEnumerable<object> items)
        {
            try
            {
                _listView.BeginUpdate();
                // The snapshot is what Refresh reuses; a null sequence throws here, and the
                // finally block still calls EndUpdate.
                _items = items.ToArray();
                FillItems();
            }
            finally
            {
                _listView.EndUpdate();
            }
        }

        private void FillItems()
        {
            if (_items != null)
            {
                // Only rows are cleared; existing columns stay and CreateColumns adds only those
                // missing by name.
                _listView.Items.Clear();
                CreateColumns(_items);

                foreach (object item in _items)
                {
                    CreateAndAddItem(item);
                }

                HasItems = _items.Any();
            }
        }

        private void CreateAndAddItem(object item)
        {
            // A null element throws partway through, leaving the rows already added and HasItems
            // unchanged.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Properties are read from each item's own runtime type, while columns come only from
            // the first item.
            var type = item.GetType();
            var listItem = new ListViewItem();
            int subItemIndex = 0;

            listItem.Tag = item;

            // Cell order follows the GetProperties order, which is the same sequence CreateColumns
            // walks, so each cell lines up with its column.
            foreach (PropertyInfo propInfo in type.GetProperties())
            {
                GridVisibleAttribute visible = propInfo.GetFirstAttribute<GridVisibleAttribute>();
                GridFormatAttribute gridFormatAttribute = propInfo.GetFirstAttribute<GridFormatAttribute>();
                GridBackgroundColorAttribute backgroundColorAttribute = propInfo.GetFirstAttribute<GridBackgroundColorAttribute>();
                GridImageAttribute imageAttribute = propInfo.GetFirstAttribute<GridImageAttribute>();
                GridFontStrikeoutAttribute strikeoutAttribute = propInfo.GetFirstAttribute<GridFontStrikeoutAttribute>();
                
                if (imageAttribute != null)
                {
                    // A value that is not an int leaves the default ImageIndex in place.
                    var imageIndex = propInfo.GetValue(item, null) as int?;
                    if (imageIndex != null)
                    {
                        listItem.ImageIndex = imageIndex.Value;
                    }
                }

                if (backgroundColorAttribute != null)
                {
                    var color = propInfo.GetValue(item, null) as System.Drawing.Color?;
                    if (color != null)
                    {
                        listItem.BackColor = color.Value;
                    }
                }

                if (strikeoutAttribute != null)
                {
                    var strikeout = propInfo.GetValue(item, null) as Boolean?;
                    if (strikeout != null)
                    {
                        // The new font replaces the whole style with Strikeout or Regular, so
                        // false clears any other style on the item font.
                        var fontStyle = strikeout.Value
                            ? System.Drawing.FontStyle.Strikeout
                            : System.Drawing.FontStyle.Regular;
                        listItem.Font = new System.Drawing.Font(listItem.Font, fontStyle);
                    }
                }
                
                // The first visible property fills Text, which is the first column; each later one
                // appends a sub-item in order.
                if (visible != null)
                {
                    object value = propInfo.GetValue(item, null);
                    // A null property value yields an empty string.
                    string text = Convert.ToString(value);

                    if (gridFormatAttribute != null)
                    {
                        text = gridFormatAttribute.GetFormattedText(value);
                    }

                    if (subItemIndex == 0)
                    {
                        listItem.Text = text;
                    }
                    else
                    {
                        listItem.SubItems.Add(text);
                    }
                    subItemIndex++;
                }
            }
            _listView.Items.Add(listItem);
        }

        private void CreateColumns(IEnumerable<object> items)
        {
            // Columns come from the first item only; an empty sequence or a null first element
            // adds none.
            object item = items.FirstOrDefault();
            if (item != null)
            {
                foreach (PropertyInfo propInfo in item.GetType().GetProperties())
                {
                    GridVisibleAttribute visible = propInfo.GetFirstAttribute<GridVisibleAttribute>();
                    GridTitleAttribute titleAttribute = propInfo.GetFirstAttribute<GridTitleAttribute>();
                    GridWidthAttribute widthAttribute = propInfo.GetFirstAttribute<GridWidthAttribute>();

                    if (visible != null)
                    {
                        string title = propInfo.Name;
                        // Default width in pixels when no GridWidthAttribute is present.
                        int width = 80;

                        if (titleAttribute != null)
                        {
                            title = titleAttribute.Title;
                        }

                        if (widthAttribute != null)
                        {
                            width = widthAttribute.Width;
                        }

                        var column = new ColumnHeader();
                        column.Text = title;
                        column.Name = propInfo.Name;
                        column.Width = width;

                        // Skipping names already present keeps repeated fills from duplicating
                        // columns; an existing column keeps its earlier title and width.
                        if (_listView.Columns[propInfo.Name] == null)
                        {
                            _listView.Columns.Add(column);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the rows from the stored snapshot, so changed property values show up but newly
        /// added source items do not.
        /// </summary>
        public void Refresh()
        {
            try
            {
                _listView.BeginUpdate();

                FillItems();
            }
            finally
            {
                _listView.EndUpdate();
            }
        }
    }
}
