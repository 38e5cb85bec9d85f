/*
 * Implements a scrollable Windows Forms control that lays out its visible InteractionItem objects
 * as a vertical stack of rectangles and paints them with selection, hover and click highlights. An
 * item is visible when its Visible and IsDeleted flags allow it and it matches the trimmed search
 * query, and every index field counts positions in that filtered list, not in Items. Row
 * rectangles are rebuilt from the current item heights on each paint, hit test and scroll.
 * Keyboard, mouse and an internal controller drive selection, deletion, search and the Confirm and
 * Cancel events. Subclasses hook in through the protected virtual methods.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Animation;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Queues.Controllers;
using Caldazo.Sngpc.Interaction.Lib.Utils;
using TalnoZa.Utils;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Queues
{
    public class InteractionQueue : UserControl
    {
        /// <summary>
        /// NONE marks an index that points at no row; at -1 it lies below every valid visible
        /// index.
        /// </summary>
        protected const int NONE = -1;
        /// <summary>
        /// Negative because CreateItemRectangle passes it to Rectangle.Inflate, which then trims 66
        /// pixels from both the left and the right of each row.
        /// </summary>
        protected const int HMARGIN = -66;
        /// <summary>
        /// Gap above the first row; UpdateScrollBar also adds it twice below the last row.
        /// </summary>
        protected const int VMARGIN = 65;

        /// <summary>
        /// Only one state exists, and it is the enum default; ChangeSelectedIndex sets it again
        /// whenever a real index is chosen.
        /// </summary>
        protected enum SelectionStates
        {
            Items
        }

        /// <summary>
        /// The three highlight layers share the system highlight color: the selected row is
        /// lightened eight steps, the pressed row two steps, and the hovered row uses the plain
        /// color.
        /// </summary>
        private readonly SelectionRectangle _activeSelRect =
            new SelectionRectangle(Color.FromKnownColor(KnownColor.Highlight).Lighten(8));

        private readonly SelectionRectangle _clickedSelRect =
            new SelectionRectangle(Color.FromKnownColor(KnownColor.Highlight).Lighten(2));

        private readonly SelectionRectangle _hoverSelRect = new SelectionRectangle(Color.FromKnownColor(KnownColor.Highlight));

        private readonly List<InteractionItem> _items = new List<InteractionItem>();
        private readonly Scene _scene;
        private static readonly Regex SEARCH_KEY_CHAR_REGEX = new Regex(@"[a-zA-Z0-9]");
        private int _activeSelIndex = NONE;
        private InteractionQueue.SelectionStates _selectionState;
        private int _clickedIndex = NONE;
        /// <summary>
        /// Static, so DeleteEnabled set on one queue applies to every InteractionQueue instance and
        /// to every controller they hand out.
        /// </summary>
        private static bool _deleteEnabled = true;
        private int _hoverIndex = NONE;
        private int _selectedIndex = NONE;
        /// <summary>
        /// Subtracted from VMARGIN in CreateQueueRectangles, so a positive value moves every row up
        /// by that many pixels.
        /// </summary>
        private int _topOffset;
        private bool _blockedBehavior;

        public event EventHandler Confirm;
        public event EventHandler Cancel;

        /// <summary>
        /// Re-evaluated on each enumeration, so it reflects the current search query and item
        /// flags.
        /// </summary>
        protected IEnumerable<InteractionItem> VisibleItems
        {
            get { return _items.Where(IsItemVisible); }
        }

        protected Scene Scene
        {
            get { return _scene; }
        }

        /// <summary>
        /// Exposes the live backing list; changes made through it appear at the next paint but do
        /// not call Invalidate themselves.
        /// </summary>
        public List<InteractionItem> Items
        {
            get { return this._items; }            
        }

        public InteractionItem SelectedItem
        {
            get
            {
                // SelectedIndex counts visible items only, so the item is looked up in the
                // filtered list rather than in Items.
                return SelectedIndex != NONE ? GetVisibleItemOnIndex(SelectedIndex) : null;
            }
        }


        /// <summary>
        /// UserPaint with double buffering makes OnPaint draw the whole control off-screen, and
        /// ResizeRedraw repaints on every resize because row widths follow ClientSize.
        /// </summary>
        public InteractionQueue()
        {
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            this._scene = new Scene(this);
            this._queueController = new InternalQueueController(this);
        }

        #region Key handling

        private const int WM_KEYDOWN = 0x0100;

        /// <summary>
        /// Ctrl+Enter is caught here, before child controls handle the key, and raises Confirm
        /// through the controller; returning true marks the message handled. The modifier test is
        /// exact, so Ctrl+Shift+Enter does not match.
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            var keyCode = (Keys)(int)m.WParam;
            if (m.Msg == WM_KEYDOWN && ModifierKeys == Keys.Control && keyCode == Keys.Return)
            {
                this._queueController.Confirm();
                return true;
            }
            return base.ProcessKeyPreview(ref m);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }


        #endregion

        protected bool InhibitInput { get; set; }

        public int SelectedIndex
        {
            // Reading clamps a stale index: if filtering or deletion left fewer visible items, the
            // getter moves the selection to the last row and raises the change hooks. Example:
            // index 4 with three visible items becomes 2; with zero items it becomes -1, which
            // equals NONE.
            get
            {
                var count = GetVisibleItemsCount();
                if (_selectedIndex >= count)
                    ChangeSelectedIndex(count - 1);
                return _selectedIndex;
            }
            set { ChangeSelectedIndex(value); }
        }

        protected SelectionStates SelectionState
        {
            get { return _selectionState; }
        }

        public IInteractionQueueStatusView ControlStatusView { get; set; }

        private Size _oldSize;
        private string _searchQuery;

        public bool BlockedBehavior
        {
            get { return _blockedBehavior; }
            set
            {
                // Setting the same value again does not call BuildBlockedBehavior.
                if (_blockedBehavior != value)
                {
                    _blockedBehavior = value;
                    BuildBlockedBehavior();
                }
            }
        }

        protected virtual void BuildBlockedBehavior()
        {
        }

        protected virtual void ShowInsertItem()
        {
        }

        /// <summary>
        /// Trims the query, then clamps the hover, active and clicked indexes to the new visible
        /// count so that painting stays inside the filtered rows. Example: with two matches a hover
        /// index of 5 becomes 1; with no matches each becomes -1, equal to NONE. The selected index
        /// is clamped later by the SelectedIndex getter.
        /// </summary>
        private void SearchIn(string query)
        {
            _searchQuery = query.Trim();

            var max = VisibleItems.Count();

            _hoverIndex = Math.Min(_hoverIndex, max - 1);
            _activeSelIndex = Math.Min(_activeSelIndex, max - 1);
            _clickedIndex = Math.Min(_clickedIndex, max - 1);

            Invalidate();
        }

        /// <summary>
        /// Inflates the target by 50 pixels on every side so it keeps a margin. It then shifts the
        /// target and a copy of the client area by the display rectangle's location. When the
        /// client area does not contain the target, it moves the display by the gap at the top edge
        /// or at the bottom edge. After scrolling it refreshes the scroll bars, paint and hover
        /// state, because the rows under the cursor have moved.
        /// </summary>
        protected void ScrollTo(Rectangle rect)
        {
            rect.Inflate(50, 50);

            var dispRect = DisplayRectangle;

            var maskRect = ClientRectangle;
            var rectClient = ClientRectangle;

            maskRect.Offset(dispRect.Location);
            rect.Offset(dispRect.Location);

            if (!rectClient.Contains(rect))
            {
                var downMove = -(rect.Bottom - maskRect.Bottom);
                var upMove = -(rect.Top - maskRect.Top);

                SetDisplayRectLocation(rect.X, rect.Y < rectClient.Y ? upMove : downMove);

                AdjustFormScrollbars(true);
                Invalidate();
                UpdateMouseHover();
            }
        }

        /// <summary>
        /// Works out the row under the cursor from the current screen position, so it also works
        /// after scrolling when no mouse event arrived. The cursor becomes a hand over a row and
        /// the default arrow elsewhere, and while InhibitInput is set it is reset to the default.
        /// </summary>
        private void UpdateMouseHover()
        {
            var loc = Cursor.Position;
            var mouseLocation = PointToClient(loc);

            ConvertMousePosition(ref mouseLocation);

            var rectangles = CreateQueueRectangles();

            var overRect = rectangles.Where(x => x.IsPointOver(mouseLocation)).FirstOrDefault();

            _hoverIndex = rectangles.IndexOfOrDefault(x => x.IsPointOver(mouseLocation)) ?? NONE;

            // FirstOrDefault on Rectangle gives Rectangle.Empty when no row is hit, so Empty means
            // the cursor is over no row; the control repaints only when the hovered rectangle
            // changes.
            if (!overRect.Equals(_hoverSelRect.Bounds))
            {
                _hoverSelRect.Bounds = overRect;
                Invalidate();

                if (!InhibitInput)
                {
                    Cursor = overRect.Equals(Rectangle.Empty) ? Cursors.Default : Cursors.Hand;
                }
            }

            if (InhibitInput)
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// AutoScrollPosition is zero or negative while scrolled, so subtracting it moves the point
        /// into the unscrolled layout used by CreateQueueRectangles. Example: scrolled 120 pixels
        /// down, the position Y is -120 and a click at Y 10 becomes 130.
        /// </summary>
        private void ConvertMousePosition(ref Point point)
        {
            var scrollPos = AutoScrollPosition;

            point.X -= scrollPos.X;
            point.Y -= scrollPos.Y;
        }

        /// <summary>
        /// Up and Down move one row, and PageUp and PageDown move five. While InhibitInput is set
        /// no key here is acted on, but the base handler still runs.
        /// </summary>
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            if (!InhibitInput)
            {
                switch (e.KeyCode)
                {
                    case Keys.Home:
                        break;
                    case Keys.End:
                        break;
                    case Keys.Left:
                        break;
                    case Keys.Up:
                        SelectPrevItem(1);
                        break;
                    case Keys.Right:
                        break;
                    case Keys.Down:
                        SelectNextItem(1);
                        break;
                    case Keys.PageUp:
                        SelectPrevItem(5);
                        break;
                    case Keys.PageDown:
                        SelectNextItem(5);
                        break;
                    case Keys.Return:
                        // Ctrl+Enter confirms; plain Enter activates the selected item.
                        if (e.Modifiers == Keys.Control)
                        {
                            _queueController.Confirm();
                        }
                        else if (SelectionState == SelectionStates.Items)
                        {
                            InvokeOnItemActivated();
                        }
                        break;
                    case Keys.Back:
                        break;
                    case Keys.Delete:
                        // The Delete key follows the shared DeleteEnabled switch and acts only
                        // while a row is selected.
                        if (_deleteEnabled && SelectedIndex != NONE)
                        {
                            RemoveItemOnIndex(SelectedIndex);
                        }
                        break;
                }
            }

            base.OnPreviewKeyDown(e);
        }

        protected virtual bool CanDelete(InteractionItem visibleItem)
        {
            return true;
        }

        /// <summary>
        /// Deletion needs both the item's own CanDelete flag and the overridable CanDelete check.
        /// Once the item reports IsDeleted it drops out of the visible list, so the selection is
        /// clamped to the new count before OnItemDeleted receives the old visible index. Example:
        /// deleting the last of three rows at index 2 moves the selection to 1.
        /// </summary>
        private void RemoveItemOnIndex(int index)
        {
            var item = GetVisibleItemOnIndex(index);

            if (item != null && item.CanDelete)
            {
                if (!CanDelete(item))
                    return;

                item.Delete();
                var newMaxIndex = GetVisibleItemsCount();
                ChangeSelectedIndex(Math.Min(SelectedIndex, newMaxIndex - 1));

                OnItemDeleted(index, item);

                UpdateButtons();
                Invalidate();
            }
        }

        protected virtual void OnItemDeleted(int index, InteractionItem item)
        {
        }

        /// <summary>
        /// On the first click OnMouseDown has already selected the row under the pointer, so the
        /// double-click activates that row, or nothing if no row was hit.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            InvokeOnItemActivated();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            UpdateMouseHover();
        }

        /// <summary>
        /// Hit-tests a zero-size rectangle at the converted pointer position. The row under it is
        /// selected and marked pressed; if no row is hit, the selection is cleared. Clicking an
        /// item that reports IsEmpty activates it at once, without a double-click.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            var rectangles = CreateQueueRectangles();
            var mouseLocation = e.Location;

            ConvertMousePosition(ref mouseLocation);

            var rect = rectangles.Select((r, index) => new { rect = r, index })
                                 .SingleOrDefault(x => x.rect.IntersectsWith(new Rectangle(mouseLocation, Size.Empty)));

            ChangeSelectedIndex(rect == null ? NONE : rect.index);
            _clickedSelRect.Bounds = rect != null ? rect.rect : Rectangle.Empty;

            _clickedIndex = rectangles.IndexOfOrDefault(x => x.IsPointOver(mouseLocation)) ?? NONE;

            if (rect != null)
            {
                var item = GetVisibleItemOnIndex(rect.index);
                if (item != null && item.IsEmpty)
                {
                    ChangeSelectedIndex(rect.index);
                    InvokeOnItemActivated();
                }
            }
            Invalidate();
        }

        /// <summary>
        /// Releasing the button clears only the pressed highlight; the selection stays.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _clickedSelRect.Bounds = Rectangle.Empty;
            _clickedIndex = NONE;

            Point mouseLocation = e.Location;

            ConvertMousePosition(ref mouseLocation);

            Invalidate();
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            // Scrolling moves rows under a cursor that has not moved, so the hover row is worked
            // out again before repainting.
            UpdateMouseHover();
            Invalidate(true);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // The wheel scrolls the rows just as the scroll bar does, so hover is recalculated
            // here too.
            UpdateMouseHover();
            Invalidate(true);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            Invalidate(true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Paints in three layers: highlight fills behind the rows, then each row that meets the
        /// clip area, then highlight outlines on top. Highlight indexes are clamped to the last
        /// row, so a stale index left by filtering still lands on a real row.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.InterpolationMode = InterpolationMode.Default;
            e.Graphics.CompositingQuality = CompositingQuality.HighSpeed;
            e.Graphics.PixelOffsetMode = PixelOffsetMode.None;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;

            var rects = CreateQueueRectangles();

            if (!InhibitInput)
            {
                _activeSelRect.Bounds = _activeSelIndex == NONE || rects.Length == 0 ? Rectangle.Empty : rects[Math.Min(_activeSelIndex, rects.Length - 1)];
                _hoverSelRect.Bounds = _hoverIndex == NONE || rects.Length == 0 ? Rectangle.Empty : rects[Math.Min(_hoverIndex, rects.Length - 1)];
                _clickedSelRect.Bounds = _clickedIndex == NONE || rects.Length == 0 ? Rectangle.Empty : rects[Math.Min(_clickedIndex, rects.Length - 1)];

                _activeSelRect.PaintBackground(e.Graphics);
                _hoverSelRect.PaintBackground(e.Graphics);
                _clickedSelRect.PaintBackground(e.Graphics);
            }

            var items = GetVisibleItems();

            for (var i = 0; i < items.Length; i++)
            {
                // Rows outside the invalidated area are skipped and keep their previous bounds.
                // rects and items come from the same filtered list, so index i matches in both.
                if (((RectangleF)rects[i]).IntersectsWith(e.Graphics.VisibleClipBounds))
                {

                    items[i].SetBounds(rects[i]);
                    var state = GetItemState(i);
                    items[i].Paint(e.Graphics, Font, state);
                }
            }

            if (!InhibitInput)
            {
                _activeSelRect.PaintForeground(e.Graphics);
                _hoverSelRect.PaintForeground(e.Graphics);
                _clickedSelRect.PaintForeground(e.Graphics);
            }

            PaintControlBar(e.Graphics, rects);

            // Scroll extents are refreshed on each paint because item heights or visibility may
            // have changed since the last one.
            UpdateScrollBar();

            var focused = Focused;
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            Invalidate();

            // Entering with nothing selected selects the first visible row, which gives keyboard
            // navigation a starting point.
            if (SelectedIndex == NONE && VisibleItems.Any())
                ChangeSelectedIndex(0);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            Invalidate();
        }

        /// <summary>
        /// Keeps the status view's remove button in step with the selection: enabled only when the
        /// selected visible item reports CanDelete. It does not consult DeleteEnabled or the
        /// overridable CanDelete check.
        /// </summary>
        private void UpdateButtons()
        {
            if (ControlStatusView != null)
            {
                if (SelectedIndex != NONE)
                {
                    var item = GetVisibleItemOnIndex(SelectedIndex);
                    if (item != null)
                    {
                        ControlStatusView.SetRemoveButtonEnabled(item.CanDelete);
                    }
                    else
                    {
                        ControlStatusView.SetRemoveButtonEnabled(false);
                    }
                }
                else
                {
                    ControlStatusView.SetRemoveButtonEnabled(false);
                }
            }
        }

        /// <summary>
        /// Sets AutoScrollMinSize to a fixed width of 300 and a height reaching the last row's
        /// bottom plus twice VMARGIN. Example: rows ending at 265 give 395. The value is assigned
        /// only when the height differs from the last one, since this runs on every paint.
        /// </summary>
        private void UpdateScrollBar()
        {
            var rectangles = CreateQueueRectangles();

            var newSize = new Size(300, rectangles.Any() ? rectangles.Last().Bottom + (VMARGIN * 2) : 0);

            if (_oldSize.Height != newSize.Height)
            {
                _oldSize = newSize;
                AutoScrollMinSize = newSize;
            }
        }

        /// <summary>
        /// The left edge and width come from the topmost row, and the height runs from that row's
        /// top to the lowest bottom. With no rows both lookups give Rectangle.Empty, and the result
        /// is empty.
        /// </summary>
        protected Rectangle GetWholeRectangle()
        {
            var result = new Rectangle();

            var rectangles = CreateQueueRectangles();

            var small = rectangles.OrderBy(x => x.Top).FirstOrDefault();
            var big = rectangles.OrderByDescending(x => x.Bottom).FirstOrDefault();

            result.Y = small.Y;
            result.X = small.X;
            result.Width = small.Width;
            result.Height = big.Bottom - small.Y;

            return result;
        }

        /// <summary>
        /// Builds a 30-pixel-high row 15 pixels below the last item rectangle; with no rows
        /// LastOrDefault gives an empty rectangle, so Y becomes 15.
        /// </summary>
        private void PaintControlBar(Graphics g, Rectangle[] rects)
        {
            const int controlBarHeight = 30;

            var r = CreateItemRectangle(controlBarHeight);
            r.Y = rects.LastOrDefault().Bottom + 15;            
        }

        private void InvokeOnItemActivated()
        {
            if (SelectedIndex != NONE)
                OnItemActivated(GetVisibleItemOnIndex(SelectedIndex));
        }

        /// <summary>
        /// The flags combine, so a row can be selected, hovered and clicked at once. It reads the
        /// field directly, which skips the clamping in the SelectedIndex getter.
        /// </summary>
        private ItemStates GetItemState(int index)
        {
            var state = ItemStates.None;
            if (_selectedIndex == index)
                state |= ItemStates.Selected;
            if (_hoverIndex == index)
                state |= ItemStates.Hovered;
            if (_clickedIndex == index)
                state |= ItemStates.Clicked;
            return state;
        }

        /// <summary>
        /// At the first row, or with nothing selected, moving up opens the status view's search
        /// instead. Otherwise the index moves back by offset and stops at 0. Example: PageUp from 3
        /// lands on 0.
        /// </summary>
        protected void SelectPrevItem(int offset)
        {
            var selIndex = SelectedIndex;
            var count = GetVisibleItemsCount();

            switch (SelectionState)
            {
                case SelectionStates.Items:
                    if (selIndex <= 0)
                    {
                        ControlStatusView?.ShowSearch();
                        return;
                    }
                    MoveCursor(ref selIndex, count, x => x - offset, i =>
                    {
                        ChangeSelectedIndex(i);                        
                    }
                   );
                    break;
            }
        }

        /// <summary>
        /// Moves forward while at least one more row exists and stops at the last row. Example:
        /// PageDown from 6 with 9 rows lands on 8, and Down with nothing selected (-1) selects row
        /// 0. From the last row, focus passes to the next control on the form, posted with
        /// BeginInvoke so it runs after the current key handling.
        /// </summary>
        protected void SelectNextItem(int offset)
        {
            var selIndex = SelectedIndex;

            switch (SelectionState)
            {
                case SelectionStates.Items:
                    {
                        var count = GetVisibleItemsCount();
                        if (selIndex <= count - 2)
                        {
                            MoveCursor(ref selIndex, count, x => x + offset, i => 
                            {
                               ChangeSelectedIndex(i);
                            });
                        }
                        else
                        {                            
                            BeginInvoke(new Action(() =>
                            {
                                var form = FindForm();

                                form?.SelectNextControl(this, true, true, true, false);
                            }));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Applies func to value, clamps the result to 0..length-1 (or NONE when length is 0) and
        /// writes it back. Only on a real change does it run actionOnChange, scroll the new row
        /// into view and repaint.
        /// </summary>
        private void MoveCursor(ref int value, int length, Func<int, int> func, Action<int> actionOnChange = null)
        {
            var originalPosition = value;

            var newPosition = func(value);

            LimitIndex(ref newPosition, 0, length, NONE);

            value = newPosition;

            if (originalPosition != newPosition)
            {
                if (actionOnChange != null) 
                    actionOnChange(newPosition);

                var items = CreateQueueRectangles();
                ScrollTo(items[(int)value]);

                Invalidate();
            }
        }

        /// <summary>
        /// max is an exclusive count, so value is clamped to min..max-1, and a zero count forces
        /// the default instead. Example: 12 with max 9 becomes 8, and -4 with min 0 becomes 0.
        /// </summary>
        private void LimitIndex(ref int value, int min, int max, int @default)
        {
            if (max == 0)
            {
                value = @default;
                return;
            }
            if (value < min) value = min;
            if (value >= max) value = max - 1;
        }

        /// <summary>
        /// The hook and the frame move run only when the index actually changes, but the status
        /// view's buttons are refreshed on every call.
        /// </summary>
        protected void ChangeSelectedIndex(int newIndex)
        {
            if (_selectedIndex != newIndex)
            {
                _selectedIndex = newIndex;
                OnSelectedIndexChanged();
                MoveSelectionFrame(newIndex);
                if (newIndex != NONE)
                {
                    _selectionState = SelectionStates.Items;
                }
            }
            UpdateButtons();
        }

        /// <summary>
        /// Sets the frame bounds without changing _activeSelIndex; unless InhibitInput is set, the
        /// next paint recalculates the bounds from the index.
        /// </summary>
        protected void MoveSelectionFrame(Rectangle newRect)
        {
            _activeSelRect.Bounds = newRect;
        }

        public bool DeleteEnabled
        {
            get { return _deleteEnabled; }
            set { _deleteEnabled = value; }
        }

        /// <summary>
        /// Records the active index and places the frame on that row; newIndex must be NONE or
        /// below the visible count, because the rectangle array is indexed directly.
        /// </summary>
        protected void MoveSelectionFrame(int newIndex)
        {
            if (_activeSelIndex != newIndex)
            {
                _activeSelIndex = newIndex;
            }
            var rectangles = CreateQueueRectangles();

            _activeSelRect.Bounds = newIndex == NONE ? Rectangle.Empty : rectangles[newIndex]; 

            Invalidate();
        }

        /// <summary>
        /// Stacks one rectangle per visible item from top to bottom, each as tall as the item's
        /// Size.Height, starting at VMARGIN. Example: heights 40 and 60 give rows at Y 65 and Y
        /// 105; with a client width of 443, each row is 311 wide at X 66.
        /// </summary>
        private Rectangle[] CreateQueueRectangles()
        {
            var vPos = VMARGIN - _topOffset;
            var count = GetVisibleItemsCount();
            var items = GetVisibleItems();

            var rectangles = new Rectangle[count];

            for (var i = 0; i < count; i++)
            {
                var height = items[i].Size.Height;
                rectangles[i] = CreateItemRectangle(height);
                rectangles[i].Y = vPos;
                vPos = vPos + height;
            }
            return rectangles;
        }

        private Rectangle CreateItemRectangle(int height)
        {
            var rect = new Rectangle(0, 0, ClientSize.Width, height);
            rect.Inflate(HMARGIN, 0);
            return rect;
        }

        protected InteractionItem GetVisibleItemOnIndex(int index)
        {
            // index counts visible items only; NONE returns null, and any other value outside the
            // visible range makes ElementAt throw.
            if (index == NONE) return null;
            return _items.Where(IsItemVisible).ElementAt(index);
        }

        protected InteractionItem[] GetVisibleItems()
        {
            return _items.Where(IsItemVisible).ToArray();
        }

        protected int GetVisibleItemsCount()
        {
            return _items.Count(IsItemVisible);
        }

        /// <summary>
        /// An item must be shown and not deleted. When a search query is set, it must also pass
        /// TestForSearch, unless it sets IgnoreSearch.
        /// </summary>
        public bool IsItemVisible(InteractionItem item)
        {
            if (!item.Visible) return false;
            if (item.IsDeleted) return false;
            if (!_searchQuery.IsEmpty() && !item.IgnoreSearch)
            {
                if (!item.TestForSearch(_searchQuery)) return false;
            }
            return true;
        }

        protected virtual void OnSelectedIndexChanged()
        {
        }

        protected virtual void OnItemActivated(InteractionItem item)
        {
        }

        public virtual void ResetItems()
        {
        }

        /// <summary>
        /// Used by the control's own key handling; GetController returns a separate instance bound
        /// to the same owner, so outside callers act on the same queue state.
        /// </summary>
        private readonly IInteractionQueueController _queueController;

        public IInteractionQueueController GetController()
        {
            return new InternalQueueController(this);
        }

        /// <summary>
        /// Forwards commands to the owning queue; Confirm and Cancel raise the owner's events with
        /// the controller, not the queue, as sender.
        /// </summary>
        private class InternalQueueController : IInteractionQueueController
        {
            private readonly InteractionQueue _owner;

            public InternalQueueController(InteractionQueue owner)
            {
                if (owner == null)
                    throw new ArgumentNullException("owner");
                this._owner = owner;
            }

            public void RemoveSelectedItem()
            {
                // Uses the same DeleteEnabled and selection checks as the Delete key.
                if (_deleteEnabled && _owner.SelectedIndex != NONE)
                {
                    _owner.RemoveItemOnIndex(_owner.SelectedIndex);
                }
            }

            public void InsertItem()
            {
                _owner.ShowInsertItem();
            }

            public void Cancel()
            {
                if (_owner.Cancel != null)
                    _owner.Cancel(this, EventArgs.Empty);
            }

            public void Search(string searchQuery)
            {
                _owner.SearchIn(searchQuery);
            }

            public void Confirm()
            {
                if (_owner.Confirm != null)
                    _owner.Confirm(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// One highlight layer: a fill in its own color and an opaque outline at 90 percent of each
        /// RGB channel. Example: a channel of 200 becomes 180.
        /// </summary>
        private class SelectionRectangle
        {
            private readonly Color _backgroundColor;

            public Rectangle Bounds { get; set; }

            public SelectionRectangle(Color color)
            {
                this._backgroundColor = color;
            }

            public void PaintBackground(System.Drawing.Graphics g)
            {
                var selRect = GetRectangle();
                g.FillRectangle(new SolidBrush(_backgroundColor), selRect);
            }

            public void PaintForeground(System.Drawing.Graphics g)
            {
                var selRect = GetRectangle();
                g.DrawRectangle(new Pen(this.DarkenColor(_backgroundColor, 0.9f)), selRect);
            }

            private Color DarkenColor(Color baseColor, float perc)
            {
                byte r = (byte)(baseColor.R * perc);
                byte g = (byte)(baseColor.G * perc);
                byte b = (byte)(baseColor.B * perc);
                return Color.FromArgb(r, g, b);
            }



            private Rectangle GetRectangle()
            {
                return Bounds;
            }
        }

        #region Component code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // InteractionQueue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Name = "InteractionQueue";
            this.Size = new System.Drawing.Size(443, 290);
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

    }

}
