/*
 * Populates an ObjectListView TreeListView from a typed model sequence, configured by Grid*
 * attributes on TModel's public properties. The constructor installs a tree renderer for the tree
 * column. Fill hands the search pattern to both renderers, takes a snapshot of the items, builds
 * columns whose getters read properties by reflection, then sets the roots and the expanded rows
 * and rebuilds. Marked properties supply children, expandability, the row image and the background
 * color. SubItemRenderer draws a cell normally and then highlights matches of the search regex.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BrightIdeasSoftware;
using Caldazo.Sngpc.App.Sections.Common.Attributes;
using Caldazo.Sngpc.App.Utils.Extensions;

namespace Caldazo.Sngpc.App.Sections.Common
{
    public class TreeListViewFiller
    {
        private readonly BrightIdeasSoftware.TreeListView _listView;
        private readonly TreeListView.TreeRenderer _treeRenderer;
        private readonly SubItemRenderer _subItemRenderer;

        public TreeListViewFiller(TreeListView listView)
        {
            if (listView == null)
            {
                throw new ArgumentNullException("listView");
            }

            _listView = listView;
            _treeRenderer = new TreeListView.TreeRenderer();
            // Both renderers draw text with GDI+ rather than GDI.
            _treeRenderer.UseGdiTextRendering = false;
            _subItemRenderer = new SubItemRenderer();
            _subItemRenderer.UseGdiTextRendering = false;
            _listView.TreeColumnRenderer = _treeRenderer;
        }

        public void Fill<TModel>(IEnumerable<TModel> items, string searchPattern = null)
        {
            if (items != null)
            {
                // Passing null or a blank pattern turns highlighting off in the sub-item renderer.
                _treeRenderer.SearchPattern = searchPattern;
                _subItemRenderer.SearchPattern = searchPattern;
                // Arrays are reused as is; other sequences are enumerated once so roots and
                // expanded rows see the same objects.
                items = items as TModel[] ?? items.ToArray();

                // Columns and getters are set up before roots are assigned, and RebuildAll runs
                // last, once roots and expanded rows are in place.
                CreateColumns<TModel>();
                _listView.Roots = items;
                ConfigureRows(items);
                _listView.RebuildAll(true);
            }
        }

        private void ConfigureRows<TModel>(IEnumerable<TModel> rows)
        {
            if (rows == null)
            {
                return;
            }

            var type = typeof (TModel);
            TModel[] expandedRows = null;
            // Only the first property carrying GridExpandedFlagAttribute is used as the expansion
            // flag.
            PropertyInfo expandedFlagPropInfo = type.GetProperties()
                .FirstOrDefault(x => x.HasAttribute<GridExpandedFlagAttribute>());

            if (expandedFlagPropInfo != null)
            {
                var hasExpandedAttribute = expandedFlagPropInfo.HasAttribute<GridExpandedFlagAttribute>();
                // Keeps root rows whose flag converts to true through To<bool>; only roots are
                // checked, not children.
                expandedRows = rows.Where(x => hasExpandedAttribute && expandedFlagPropInfo.GetValue(x, null).To<bool>())
                    .ToArray();
            }

            // Null when the model has no flag property.
            _listView.ExpandedObjects = expandedRows;
        }

        private void CreateColumns<TModel>()
        {
            var type = typeof (TModel);
            PropertyInfo imagePropertyInfo = null;
            PropertyInfo colorPropertyInfo = null;

            // When several properties carry the same marker, the last one wins for children,
            // expandability, image and color.
            foreach (PropertyInfo propInfo in type.GetProperties())
            {
                var visible = propInfo.GetFirstAttribute<GridVisibleAttribute>();
                var titleAttribute = propInfo.GetFirstAttribute<GridTitleAttribute>();
                var widhtAttribute = propInfo.GetFirstAttribute<GridWidthAttribute>();
                var gridFormatAttribute = propInfo.GetFirstAttribute<GridFormatAttribute>();
                var childrenVerificatorAttribute = propInfo.GetFirstAttribute<GridChildrenVerificatorAttribute>();
                var childrenAttribute = propInfo.GetFirstAttribute<GridChildrenAttribute>();
                var groupAttribute = propInfo.GetFirstAttribute<GridGroupAttribute>();
                var contentWidthAttribute = propInfo.GetFirstAttribute<GridContentWidthAttribute>();
                var imageAttribute = propInfo.GetFirstAttribute<GridImageAttribute>();
                var backgroundColorAttribute = propInfo.GetFirstAttribute<GridBackgroundColorAttribute>();
                var renderAttribute = propInfo.GetFirstAttribute<GridRenderAttribute>();
                var showSearchPatternAttribute = propInfo.HasAttribute<GridShowSearchPatternAttribute>();
                // The local copy gives each lambda its own property; the getters run later, long
                // after the loop ends.
                PropertyInfo innerPropInfo = propInfo;

                if (childrenVerificatorAttribute != null)
                {
                    // The marked property must return a bool; any other value makes the cast throw
                    // when the tree asks.
                    _listView.CanExpandGetter = o => (bool) innerPropInfo.GetValue(o, null);
                }

                if (childrenAttribute != null)
                {
                    // The marked property must return an IEnumerable (or null), since the getter
                    // casts directly.
                    _listView.ChildrenGetter = o => (System.Collections.IEnumerable) innerPropInfo.GetValue(o, null);
                }

                if (imageAttribute != null)
                {
                    imagePropertyInfo = propInfo;
                }

                if (backgroundColorAttribute != null)
                {
                    colorPropertyInfo = propInfo;
                }

                if (visible != null)
                {
                    string title = innerPropInfo.Name;
                    int width = 80;

                    if (titleAttribute != null)
                    {
                        title = titleAttribute.Title;
                    }

                    if (widhtAttribute != null)
                    {
                        width = widhtAttribute.Width;
                    }

                    var column = new OLVColumn();
                    column.Text = title;
                    column.Name = innerPropInfo.Name;
                    column.Width = width;
                    // -1 means the header shows no image.
                    column.ImageIndex = -1;

                    if (renderAttribute != null)
                    {
                        string methodName = renderAttribute.RenderMethodName;
                        // The model type must declare a non-public instance method with this name
                        // (case ignored) that takes args, graphics and rectangle and returns bool;
                        // it is invoked on the row object.
                        MethodInfo renderMethodInfo = type.GetMethod(methodName,
                            BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic);
                        column.RendererDelegate = (args, graphics, rectangle, rowObject)
                            => (bool) renderMethodInfo.Invoke(rowObject, new object[]
                            {
                                args,
                                graphics,
                                rectangle
                            });
                    }

                    if (showSearchPatternAttribute)
                    {
                        // Only columns marked for search display get the highlighting renderer.
                        column.Renderer = _subItemRenderer;
                    }

                    // Reads the property on every call, so cell text reflects the model's current
                    // value; a format attribute overrides plain conversion.
                    column.AspectGetter = o =>
                    {
                        object value = innerPropInfo.GetValue(o, null);
                        string text = Convert.ToString(value);

                        if (gridFormatAttribute != null)
                        {
                            text = gridFormatAttribute.GetFormattedText(value);
                        }

                        return text;
                    };

                    if (contentWidthAttribute != null)
                    {
                        // Sizes to content at creation time, before the new roots are assigned.
                        column.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                    }

                    // A column is added to both Columns and AllColumns only when its name is new,
                    // so repeated fills add no duplicates.
                    if (_listView.Columns[innerPropInfo.Name] == null)
                    {
                        _listView.Columns.Add(column);
                        _listView.AllColumns.Add(column);
                    }
                }
            }

            if (imagePropertyInfo != null && _listView.AllColumns.Any())
            {
                // The row image goes on the first column, using the marked property converted to
                // int as the image index.
                _listView.AllColumns.First().ImageGetter = o => imagePropertyInfo.GetValue(o, null).To<int>();
            }

            var lastColumn = _listView.AllColumns.LastOrDefault();
            if (lastColumn != null)
            {
                // The last column stretches to take the remaining width.
                lastColumn.FillsFreeSpace = true;
            }

            // Every Fill subscribes another handler, each holding the color property found at that
            // time.
            _listView.FormatRow += (sender, args) =>
            {
                if (colorPropertyInfo != null)
                {
                    object colorValue = colorPropertyInfo.GetValue(args.Model, null);
                    if (colorValue is Color)
                    {
                        var color = (Color)colorValue;
                        // Transparent leaves the row's default background, so it acts as "no
                        // color".
                        if (color != Color.Transparent)
                        {
                            args.Item.BackColor = color;
                        }
                    }
                }
            };
        }
    }

    /// <summary>
    /// Cell renderer that draws background, image and text, then marks matches of its search regex
    /// on top.
    /// </summary>
    internal class SubItemRenderer : BaseRenderer
    {
        /// <summary>
        /// Rebuilt only when SearchPattern changes, and null when there is no search.
        /// </summary>
        private Regex _searchRegex;

        private string _searchPattern;

        public string SearchPattern
        {
            get
            {
                return _searchPattern;
            }
            set
            {
                if (_searchPattern != value)
                {
                    _searchPattern = value;

                    // A whitespace-only pattern counts as no search; an invalid pattern makes the
                    // Regex constructor throw after _searchPattern has already taken the new
                    // value.
                    if (_searchPattern != null && !string.IsNullOrEmpty(_searchPattern.Trim()))
                    {
                        // The pattern is treated as a regular expression, not literal text, and
                        // matching ignores case.
                        _searchRegex = new Regex(_searchPattern, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                    }
                    else
                    {
                        _searchRegex = null;
                    }
                }
            }
        }

        public override void Render(Graphics g, Rectangle r)
        {
            // The using block disposes the StringFormat once drawing ends.
            using (StringFormat fmt = this.StringFormatForGdiPlus)
            {
                TreeListView.TreeRenderer.RendererUtils.PrepareGraphics(g);

                // Order matters: background first, then image and text, and the search highlight
                // last so it sits on top.
                this.DrawBackground(g, r);
                this.DrawAlignedImageAndText(g, r);
                TreeListView.TreeRenderer.RendererUtils.DrawSearchPaternsBlock(g, r, this.GetText(), this.Font, new Point(0, -2),
                    this._searchRegex, fmt);
            }
        }
    }
}
