/*
 * Draws an owner-painted grid of an IntelliTextResult's rows under a header of resizable columns,
 * with regex matches in search columns boxed behind the cell text. Setting Result resets
 * scrolling, hover and preselection, and sizes the vertical scroll bar, whose value is the index
 * of the first visible item. In ShowResults, OnPaint draws the header, then the selection
 * highlights, then the cells; each layer recomputes its rectangles from the client size,
 * ITEM_HEIGHT and the column width list. Mouse handlers switch between row tracking and column
 * resizing, and the public Move, Selection, Page and Scroll methods let a host drive navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Text.RegularExpressions;

namespace TalnoZa.MeldelixText.IntelliText.Meldelix
{
    public class MeldelixTextExList : UserControl
    {
        #region MouseDynamicStates enum

        /// <summary>
        /// Mouse mode: ResizeColumn lasts from a left press on a header resize grip until any
        /// button is released or the pointer leaves the control.
        /// </summary>
        private enum MouseDynamicStates
        {
            None,
            ResizeColumn
        }

        #endregion

        private MouseDynamicStates mobjMouseDynState;

        /// <summary>
        /// Marker for no column or row in every index field and lookup helper;
        /// LineIndex2RectangleIndex maps it to no visible row, because the offset it subtracts is
        /// never negative.
        /// </summary>
        private const int NONE = -1;

        /// <summary>
        /// Height in pixels of the header and of every row; rows start below the header at
        /// ITEM_HEIGHT + RECTANGLE_MARGIN, which is Y 22.
        /// </summary>
        private int ITEM_HEIGHT = 20;
        private int RECTANGLE_MARGIN = 2;

        /// <summary>
        /// Index of the first item shown in the top row; vScroll_ValueChanged keeps it equal to
        /// vScroll.Value, and MoveUp and MoveDown also set it to 0 directly.
        /// </summary>
        private int mintOffsetIndex;
        /// <summary>
        /// Column widths by position. GetColumnRectangles pads this list with DEFAULT_COLUMN_WIDTH
        /// and nothing clears it, so a new Result reuses the widths already stored at the same
        /// column positions.
        /// </summary>
        private List<int> mobjColumnWidthList = new List<int>();
        private int DEFAULT_COLUMN_WIDTH = 100;
        private const int MIN_COL_WIDTH = 15;
        private int mintColToResizeIndex = NONE;
        private bool mblnMousePressed;
        /// <summary>
        /// Hover and preselection hold absolute item indices, not visible row positions.
        /// </summary>
        private int mintLineIndexOverMouse = NONE;
        private int mintLineIndexPreSelected = NONE;
        private int mintLineIndexSelected = NONE;
        private IntelliTextResult mobjResult;
        private PopDownStates mobjState;
        private Font mobjDefaultFont;

        private IContainer components;
        private VScrollBar vScroll;

        public MeldelixTextExList()
        {
            InitializeComponent();

            // UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer send all drawing through
            // OnPaint into a back buffer; ResizeRedraw repaints on every size change; Selectable
            // lets the control take focus.
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            // One font instance is reused for drawing and for measuring, so cell text, match boxes
            // and auto-sized widths agree.
            mobjDefaultFont = new Font("Tahoma", 8);
        }

        [Browsable(true)]
        public PopDownStates State
        {
            get { return mobjState; }
            set
            {
                // Repaints only on a real change.
                if (mobjState != value)
                {
                    ChangeState(value);
                }
            }
        }

        private void ChangeState(PopDownStates newState)
        {
            mobjState = newState;
            Invalidate(false);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // The visible row count depends on the height, so the scroll range follows it.
            if (vScroll != null)
            {
                ProcessVScroll();
            }
        }

        private void ProcessVScroll()
        {
            if (HasResult())
            {
                int max = CalculateScrollMaximum(mobjResult.ResultItems.Length);

                // Maximum is the highest offset that still fills the view. With LargeChange 1, the
                // highest value a user can reach (Maximum - LargeChange + 1) equals Maximum, so
                // the last item can be scrolled into the bottom row.
                vScroll.LargeChange = 1;
                vScroll.Maximum = max;
                // The bar is hidden when every item fits, that is when max is 0.
                vScroll.Visible = max > 0;
            }
            else
            {
                vScroll.Maximum = 0;
                vScroll.Visible = false;
            }

        }

        /// <summary>
        /// Example: 50 items and 6 visible rows give 44, so offsets 0 to 44 can bring item 49 into
        /// the bottom row; a negative difference is clamped to 0.
        /// </summary>
        private int CalculateScrollMaximum(int itemsCount)
        {
            int linesOnClient = GetLineRectangles().Length;
            int max = itemsCount - linesOnClient;

            if (max < 0) max = 0;

            return max;
        }

        /// <summary>
        /// This setter and the two below it repaint only when the value changes, so repeated mouse
        /// moves over the same row cause no repaint.
        /// </summary>
        private void ChangeOffsetIndex(int newOffsetIndex)
        {
            if (mintOffsetIndex != newOffsetIndex)
            {
                mintOffsetIndex = newOffsetIndex;

                Invalidate();
            }
        }

        private void ChangeLineIndexOverMouse(int newLineIndexOverMouse)
        {
            if (mintLineIndexOverMouse != newLineIndexOverMouse)
            {
                mintLineIndexOverMouse = newLineIndexOverMouse;

                Invalidate();
            }
        }

        private void ChangeLineIndexPreSelected(int newLineIndexPreSelected)
        {
            if (mintLineIndexPreSelected != newLineIndexPreSelected)
            {
                mintLineIndexPreSelected = newLineIndexPreSelected;

                Invalidate();
            }
        }


        public IntelliTextResult Result
        {
            get { return mobjResult; }
            set
            {
                mobjResult = value;

                // Setting State repaints only if the state changes. Every index into the old items
                // is reset, so no stale row or column index carries over to the new result.
                State = PopDownStates.ShowResults;
                mintColToResizeIndex = NONE;
                mintLineIndexOverMouse = NONE;
                mintLineIndexPreSelected = NONE;
                mintOffsetIndex = 0;
                // Zeroing the bar raises ValueChanged, which finds the offset already at 0; the
                // range is then recomputed for the new item count.
                vScroll.Value = 0;

                ProcessVScroll();

                Invalidate();
            }
        }

        /// <summary>
        /// Shared by text drawing and by match measuring, so both lay the text out the same way:
        /// left aligned, vertically centred, on one line, cut with an ellipsis.
        /// </summary>
        private StringFormat CreateDefaultStringFormat()
        {
            StringFormat format = new StringFormat();

            format.Alignment = StringAlignment.Near;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            format.FormatFlags = StringFormatFlags.NoWrap;

            return format;
        }

        private Font CreateDefaultFont()
        {
            return mobjDefaultFont;
        }

        private void DrawColumn(Graphics g, Rectangle rect, string columnText)
        {
            StringFormat format = CreateDefaultStringFormat();


            Rectangle textRect = rect;
            // Header text sits 2 pixels inside the column; the grey separator is drawn on the
            // right edge, 4 pixels short of the top and the bottom.
            textRect.Inflate(-2, -2);

            Font font = CreateDefaultFont();
            g.DrawString(columnText, font, new SolidBrush(Color.Black), textRect, format);
            g.DrawLine(new Pen(Color.FromArgb(255, 187, 187, 187), 1), rect.Right, rect.Top + 4, rect.Right, rect.Bottom - 4);
        }

        /// <summary>
        /// Each regex match is measured as a character range in the same rectangle and format that
        /// DrawCellTextLayer uses, then its bounds are filled and outlined. The caller draws this
        /// layer before the text, so the text lands on top. Example: a match with Index 3 and
        /// Length 2 boxes the fourth and fifth characters.
        /// </summary>
        private void DrawCellFilterLayer(Graphics g, Rectangle rect, string text, MatchCollection matches)
        {
            StringFormat format = CreateDefaultStringFormat();

            RectangleF rectF = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
            Font font = CreateDefaultFont();
            
            foreach (Match match in matches)
            {
                CharacterRange[] characterRanges = new CharacterRange[]{ new CharacterRange(match.Index, match.Length) };
                // Holds one range per pass, since the same format object is reused for each match.
                format.SetMeasurableCharacterRanges(characterRanges);

                foreach (Region region in g.MeasureCharacterRanges(text, font, rectF, format))
                {
                    RectangleF rangeBound = region.GetBounds(g);

                    g.FillRectangle(new SolidBrush(Color.LightSteelBlue), new Rectangle((int)rangeBound.Left, (int)rangeBound.Top, (int)rangeBound.Width, (int)rangeBound.Height));
                    g.DrawRectangle(new Pen(Color.SteelBlue), new Rectangle((int)rangeBound.Left, (int)rangeBound.Top, (int)rangeBound.Width, (int)rangeBound.Height));
                }

            }

        }

        private void DrawCellTextLayer(Graphics g, Rectangle rect, string text)
        {
            StringFormat format = CreateDefaultStringFormat();
            Font font = CreateDefaultFont();

            g.DrawString(text, font, new SolidBrush(Color.Black), rect, format);
        }

        /// <summary>
        /// A column's header hit zone stops 4 pixels short of its right edge. Those last 4 pixels
        /// belong to the resize grip: X 196 to 200 for a column at X 100 with width 100.
        /// </summary>
        private bool IsLocationOverColumn(Point location, Rectangle columnRect)
        {
            if (location.X >= columnRect.X && location.X <= columnRect.Right - 4 &&
                location.Y >= columnRect.Y && location.Y <= columnRect.Bottom)
            {
                return true;
            }

            return false;
        }
        private bool IsLocationToOverResizeColumn(Point location, Rectangle columnRect)
        {
            if (location.X >= columnRect.X + columnRect.Width - 4 && location.X <= columnRect.Right &&
                location.Y >= columnRect.Y && location.Y <= columnRect.Bottom)
            {
                return true;
            }

            return false;
        }

        private bool IsLocationOverLine(Point location, Rectangle lineRect)
        {
            if (location.X >= lineRect.X && location.X <= lineRect.Right &&
                location.Y >= lineRect.Top && location.Y <= lineRect.Bottom)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// False for a null result or zero items. Every geometry and drawing helper checks it
        /// first, so code after the check may index ResultItems[0].
        /// </summary>
        private bool HasResult()
        {
            if (mobjResult != null && mobjResult.ResultItems.Length > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds cell rectangles column by column. X starts at RECTANGLE_MARGIN and advances by
        /// each stored width; rows start below the header and stop before reaching the client
        /// bottom; each cell is narrowed by the margin on both sides. Every column yields the same
        /// row count, which sets the second dimension. Returns null without a result.
        /// </summary>
        Rectangle[,] GetGridRectangles()
        {
            if (HasResult())
            {
                int cols = mobjResult.ColumnNames.Length;
                int lines = 0;

                List<Rectangle>[] colRects = new List<Rectangle>[cols];

                Rectangle clientRect = ClientRectangle;

                int x = RECTANGLE_MARGIN;
                for (int c = 0; c < cols; c++)
                {
                    int y = ITEM_HEIGHT + RECTANGLE_MARGIN;
                    colRects[c] = new List<Rectangle>();

                    for (int i = 0; i < mobjResult.ResultItems.Length; i++)
                    {
                        Rectangle rect = new Rectangle();
                        rect.X = x;
                        rect.Y = y;
                        // Indexes mobjColumnWidthList by column, so GetColumnRectangles must
                        // already have padded it; OnPaint calls DrawHeaderColumns, which does
                        // that, before DrawItemsList.
                        rect.Width = mobjColumnWidthList[c] - (2 * RECTANGLE_MARGIN);
                        rect.Height = ITEM_HEIGHT;

                        // Example: with a client height of 150, rows start at Y 22, 42, 62, 82,
                        // 102 and 122; a row at 142 would end at 162, past 150, so 6 rows fit.
                        if (rect.Bottom >= clientRect.Bottom)
                            break;

                        colRects[c].Add(rect);
                        y += ITEM_HEIGHT;
                    }

                    x += mobjColumnWidthList[c];
                    lines = colRects[c].Count;
                }

                Rectangle[,] all = new Rectangle[cols,lines];

                for (int c = 0; c < cols; c++)
                    for (int l = 0; l < lines; l++)
                        all[c, l] = colRects[c][l];

                return all;
            }

            return null;
        }

        /// <summary>
        /// Header rectangles start at X 0 and sit side by side at the stored widths. Missing widths
        /// are added as DEFAULT_COLUMN_WIDTH, so three new columns start at X 0, 100 and 200.
        /// </summary>
        private Rectangle[] GetColumnRectangles()
        {
            List<Rectangle> list = new List<Rectangle>();

            if (HasResult())
            {
                int x = 0;
                for (int i = 0; i < mobjResult.ColumnNames.Length; i++)
                {
                    if (mobjColumnWidthList.Count <= i)
                    {
                        mobjColumnWidthList.Add(DEFAULT_COLUMN_WIDTH);
                    }

                    int width = mobjColumnWidthList[i];

                    Rectangle rect = new Rectangle(x, 0, width, ITEM_HEIGHT);
                    list.Add(rect);

                    x += width;
                }

            }

            return list.ToArray();
        }
        /// <summary>
        /// Full-width row bands with the same vertical layout as GetGridRectangles. Their count is
        /// the visible row count used for paging, the scroll range, row hit testing and visibility
        /// checks.
        /// </summary>
        private Rectangle[] GetLineRectangles()
        {
            List<Rectangle> list = new List<Rectangle>();

            if (HasResult())
            {
                Rectangle clientRect = ClientRectangle;

                int y = ITEM_HEIGHT + RECTANGLE_MARGIN;
                for (int i = 0; i < mobjResult.ResultItems.Length; i++)
                {
                    
                    Rectangle rect = new Rectangle();
                    rect.X = RECTANGLE_MARGIN;
                    rect.Y = y;
                    rect.Width = clientRect.Width - (2 * RECTANGLE_MARGIN);
                    rect.Height = ITEM_HEIGHT;
                    
                    if (rect.Bottom >= clientRect.Bottom)
                        break;

                    list.Add(rect);
                    y += ITEM_HEIGHT;
                }
            }

            return list.ToArray();
        }

        private void DrawHeaderColumns(Graphics g)
        {
            if (HasResult())
            {
                Rectangle rect = ClientRectangle;
                // The header band is the client area inset by 2 pixels, cut to one row high.
                rect.Inflate(-2, -2);
                rect.Height = ITEM_HEIGHT;

                g.FillRectangle(new SolidBrush(Color.FromArgb(255, 246, 246, 246)), rect);

                int i = 0;

                Rectangle[] rects = GetColumnRectangles();

                // Header text comes from the first item's DataTable columns, while rects comes
                // from ColumnNames, so the two counts must match.
                foreach (DataColumn col in mobjResult.ResultItems[0].Row.Table.Columns)
                {
                    DrawColumn(g, rects[i], col.ColumnName);

                    i++;
                }

            }


        }

        private void DrawHoverSelection(Graphics g, Rectangle rect)
        {

            g.FillRectangle(new SolidBrush(Color.FromKnownColor(KnownColor.HotTrack)), rect);
            ControlPaint.DrawBorder(g, rect, Color.White, ButtonBorderStyle.Dotted);
        }

        private void DrawPreSelection(Graphics g, Rectangle rect)
        {
            g.FillRectangle(new SolidBrush(Color.FromKnownColor(KnownColor.Highlight)), rect);
            ControlPaint.DrawBorder(g, rect, Color.White, ButtonBorderStyle.Dotted);
        }

        /// <summary>
        /// Maps an absolute item index to its visible row, or to NONE when that item is scrolled
        /// out. Example: with offset 10 and 6 visible rows, 12 maps to 2, and 9 or 16 map to NONE.
        /// </summary>
        private int LineIndex2RectangleIndex(int lineIndex)
        {
            int index = lineIndex - mintOffsetIndex;
            int linesAmount = GetLineRectangles().Length;

            if (index < 0)
                return NONE;

            if (index >= linesAmount)
                return NONE;

            return index;
        }

        /// <summary>
        /// Hover is drawn after the preselection, so hover shows when both mark the same row.
        /// OnPaint runs this layer before the cell text, so the fills sit under the text.
        /// </summary>
        private void DrawSelectionLayer(Graphics g)
        {

            if (mintLineIndexOverMouse != NONE || mintLineIndexPreSelected != NONE)
            {
                Rectangle[] rects = GetLineRectangles();
                
                int preSelIndex = LineIndex2RectangleIndex(mintLineIndexPreSelected);
                int overMouseIndex = LineIndex2RectangleIndex(mintLineIndexOverMouse);

                if (preSelIndex != NONE)
                {
                    DrawPreSelection(g, rects[preSelIndex]);
                }

                if (overMouseIndex != NONE)
                {
                    DrawHoverSelection(g, rects[overMouseIndex]);
                }

            }
        }

        private void DrawItemsList(Graphics g)
        {
            Rectangle[,] rects = GetGridRectangles();

            if (rects == null)
                return;

            for (int c = 0; c < rects.GetLength(0); c++ )
            {
                for (int i = 0; i < rects.GetLength(1); i++)
                {
                    // Grid row i shows item offset + i.
                    int itemIndex = mintOffsetIndex + i;

                    Rectangle currRect = rects[c, i];
                    string colName = mobjResult.ResultItems[itemIndex].Row.Table.Columns[c].ColumnName;
                    string cellText = mobjResult.ResultItems[itemIndex].Row[c].ToString();

                    // Match boxes are drawn only for columns in the result's search set, using the
                    // matches this item stores under that column name.
                    if (mobjResult.HasSearchColumn(colName))
                    {
                        DrawCellFilterLayer(g, currRect, cellText, mobjResult.ResultItems[itemIndex].MatchesByMembers[colName]);
                    }

                    DrawCellTextLayer(g, currRect, cellText);
                }

            }

           

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Font font = CreateDefaultFont();

            // Only ShowResults draws the grid; the other handled states write a one-line status
            // text at the top-left corner.
            switch (mobjState)
            {
                case PopDownStates.WaitForTyping:
                    e.Graphics.DrawString("Aguardando Digitação...", font, new SolidBrush(Color.Black), 2, 2);
                    break;
                case PopDownStates.WaitForSearch:
                    e.Graphics.DrawString("Procurando Resultados...", font, new SolidBrush(Color.Black), 2, 2);
                    break;
                case PopDownStates.ShowResults:

                    // Order matters: the header pads the column width list that DrawItemsList
                    // indexes, and the selection fills go under the text.
                    DrawHeaderColumns(e.Graphics);
                    DrawSelectionLayer(e.Graphics);
                    DrawItemsList(e.Graphics);

                    break;
                case PopDownStates.Error:
                    e.Graphics.DrawString("(Erro)", font, new SolidBrush(Color.Black), 2, 2);
                    break;
                default:
                    break;
            }
        }

        #region Mouse Events

        /// <summary>
        /// Hit tests only the header band, Y up to ITEM_HEIGHT, and returns a column index; the
        /// 4-pixel resize grip does not count as part of the column.
        /// </summary>
        private int GetColumnOverMouse(Point mouseLocation)
        {
            if (mouseLocation.Y <= ITEM_HEIGHT)
            {
                Rectangle[] colRects = GetColumnRectangles();
                
                int index = 0;
                foreach (Rectangle colRect in colRects)
                {
                    if (IsLocationOverColumn(mouseLocation, colRect))
                    {
                        return index;
                    }
                    index++;
                }
            }

            return NONE;
        }

        /// <summary>
        /// Tests the same header band, but matches only the 4-pixel grip at a column's right edge.
        /// </summary>
        private int GetColumnToResizeOverLocation(Point location)
        {
            if (location.Y <= ITEM_HEIGHT)
            {
                Rectangle[] colRects = GetColumnRectangles();

                int index = 0;
                foreach (Rectangle colRect in colRects)
                {
                    if (IsLocationToOverResizeColumn(location, colRect))
                    {
                        return index;
                    }
                    index++;
                }
            }

            return NONE;
        }

        /// <summary>
        /// Tests only below the header and returns the absolute item index, visible row plus
        /// offset; with offset 10, the third row gives 12.
        /// </summary>
        private int GetLineOverLocation(Point location)
        {
            if (location.Y > ITEM_HEIGHT)
            {
                Rectangle[] lineRects = GetLineRectangles();

                int index = 0;
                foreach (Rectangle lineRect in lineRects)
                {
                    if (IsLocationOverLine(location, lineRect))
                    {
                        return index + mintOffsetIndex;
                    }
                    index++;
                }
            }

            return NONE;
        }

        /// <summary>
        /// The width is the pointer X minus the widths of the columns to the left, raised to at
        /// least MIN_COL_WIDTH. Example: with widths 100 and 80, resizing column 1 at X 230 gives
        /// 130; at X 105 it gives 5, raised to 15.
        /// </summary>
        private int ConvertMouseXToColumnWidth(int mouseX, int colIndex)
        {
            int dif = mouseX;

            for (int i = 0; i < colIndex; i++)
            {
                dif -= mobjColumnWidthList[i];
            }

            if (dif < MIN_COL_WIDTH)
                dif = MIN_COL_WIDTH;

            return dif;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Set for every button, so OnMouseMove can drag the preselection.
            mblnMousePressed = true;

            switch (mobjMouseDynState)
            {
                case MouseDynamicStates.None:

                    if (e.Button == MouseButtons.Left)
                    {
                        // A left press on a grip starts resizing that column. Anywhere else it
                        // preselects the row under the pointer, or sets the preselection to NONE
                        // when no row is hit.
                        int overLineIndex =  GetColumnToResizeOverLocation(e.Location);
                        if (overLineIndex != NONE)
                        {
                            mobjMouseDynState = MouseDynamicStates.ResizeColumn;
                            mintColToResizeIndex = overLineIndex;
                        }
                        else
                        {
                            ChangeLineIndexPreSelected(GetLineOverLocation(e.Location));
                        }
                        
                    }

                    break;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            switch (mobjMouseDynState)
            {
                case MouseDynamicStates.None:

                    // Over a grip only the cursor changes; hover and preselection keep their
                    // values.
                    if (GetColumnToResizeOverLocation(e.Location) >= 0)
                    {
                        Cursor = Cursors.VSplit;
                    }
                    else
                    {
                        ChangeLineIndexOverMouse(GetLineOverLocation(e.Location));

                        // Dragging with a button held moves the preselection along with the hover.
                        if (mblnMousePressed)
                        {
                            ChangeLineIndexPreSelected(GetLineOverLocation(e.Location));
                        }

                        Cursor = Cursors.Default;
                        
                    }

                    

                    break;
                case MouseDynamicStates.ResizeColumn:

                    // Each move rewrites the width from the pointer X, so the column edge follows
                    // the pointer.
                    int width = ConvertMouseXToColumnWidth(e.X, mintColToResizeIndex);

                    mobjColumnWidthList[mintColToResizeIndex] = width;

                    Invalidate();

                    break;
                default:
                    break;
            }

        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            mblnMousePressed = false;

            switch (mobjMouseDynState)
            {
                case MouseDynamicStates.None:


                    break;
                case MouseDynamicStates.ResizeColumn:

                    // Releasing ends the resize; the width set by the last move stays.
                    mobjMouseDynState = MouseDynamicStates.None;
                    mintColToResizeIndex = NONE;

                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Double-clicking a header column sizes it to its widest cell text plus 10 pixels; a
        /// widest measured text of 87 pixels gives 97.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            int colIndex = GetColumnOverMouse(e.Location);

            // A column index is found only when a result exists, because GetColumnRectangles is
            // empty otherwise, so mobjResult is non-null below.
            if (colIndex >= 0)
            {
                Graphics g = Graphics.FromHwnd(Handle);

                int maxWidth = -1;

                foreach (IntelliTextResultItem item in mobjResult.ResultItems)
                {
                    string text = item.Row[colIndex].ToString();

                    SizeF sizef = g.MeasureString(text, CreateDefaultFont());
                    
                    if ((int)sizef.Width > maxWidth)
                    {
                        maxWidth = (int)sizef.Width;
                    }
                    
                }

                if (maxWidth > -1)
                {
                    mobjColumnWidthList[colIndex] = maxWidth + 10;
                }
                
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Leaving cancels any resize and drops the hover, but keeps the preselection.
            base.OnMouseLeave(e);

            mobjMouseDynState = MouseDynamicStates.None;
            mintColToResizeIndex = NONE;
            mintLineIndexOverMouse = NONE;

            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            
            Trace.WriteLine("MOUSE WHEEL = " + e.Delta);
        }

        #endregion

        /// <summary>
        /// The scroll bar value is the offset. ScrollUp and ScrollDown change only Value, so the
        /// offset follows through this handler.
        /// </summary>
        private void vScroll_ValueChanged(object sender, EventArgs e)
        {
            ChangeOffsetIndex(vScroll.Value);
        }

        /// <summary>
        /// Moves the view one item up, clamped at 0.
        /// </summary>
        public void ScrollUp()
        {
            int newOffsetIndex = vScroll.Value;
            newOffsetIndex = newOffsetIndex - 1;

            if (newOffsetIndex < 0)
                vScroll.Value = 0;
            else
                vScroll.Value = newOffsetIndex;
        }

        public void ScrollDown()
        {
            int newOffsetIndex = vScroll.Value;
            newOffsetIndex = newOffsetIndex + 1;

            // Clamped to Maximum, the last offset that still fills the view.
            if (newOffsetIndex > vScroll.Maximum)
                vScroll.Value = vScroll.Maximum;
            else
                vScroll.Value = newOffsetIndex;
        }

        /// <summary>
        /// With no preselection or no result, selection restarts at item 0 with offset 0; otherwise
        /// it moves up by step, clamped at 0.
        /// </summary>
        public void MoveUp(int step)
        {
            if (mintLineIndexPreSelected != NONE && HasResult())
            {
                int idx = mintLineIndexPreSelected;
                idx = idx - step;
                if (idx < 0)
                {
                    idx = 0;
                }

                mintLineIndexPreSelected = idx;
            }
            else
            {
                mintLineIndexPreSelected = 0;
                mintOffsetIndex = 0;
            }

            // Scrolls one item at a time until the preselected row is visible. It stops once the
            // offset no longer changes, as at a scroll limit or when no row fits, where the loop
            // would otherwise never end.
            while (LineIndex2RectangleIndex(mintLineIndexPreSelected) == NONE)
            {
                int previousOffset = mintOffsetIndex;

                if (mintLineIndexPreSelected < mintOffsetIndex)
                    ScrollUp();
                else
                    ScrollDown();

                if (mintOffsetIndex == previousOffset)
                    break;
            }

            Invalidate();

        }

        /// <summary>
        /// Moves down by step, clamped to the last item: with 50 items, a preselection of 47 and a
        /// step of 6, the result is 49.
        /// </summary>
        public void MoveDown(int step)
        {
            if (mintLineIndexPreSelected != NONE && HasResult())
            {
                int idx = mintLineIndexPreSelected;
                idx = idx + step;
                if (idx >= this.mobjResult.ResultItems.Length)
                {
                    idx = this.mobjResult.ResultItems.Length - 1;
                }

                mintLineIndexPreSelected = idx;
            }
            else
            {
                mintLineIndexPreSelected = 0;
                mintOffsetIndex = 0;
            }

            // Example: at offset 0 with 6 visible rows, a preselection of 6 maps to NONE, so one
            // ScrollDown sets offset 1 and item 6 becomes the bottom visible row.
            while (LineIndex2RectangleIndex(mintLineIndexPreSelected) == NONE)
            {
                int previousOffset = mintOffsetIndex;

                if (mintLineIndexPreSelected < mintOffsetIndex)
                    ScrollUp();
                else
                    ScrollDown();

                if (mintOffsetIndex == previousOffset)
                    break;
            }

            Invalidate();
               
        }

        public void SelectionUp()
        {
            MoveUp(1);
        }

        public void SelectionDown()
        {
            MoveDown(1);
        }

        /// <summary>
        /// A page is the current visible row count.
        /// </summary>
        public void PageUp()
        {
            MoveUp(GetLineRectangles().Length);
        }

        public void PageDown()
        {
            MoveDown(GetLineRectangles().Length);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.vScroll = new System.Windows.Forms.VScrollBar();
            this.SuspendLayout();
            // 
            // vScroll
            // 
            this.vScroll.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScroll.Location = new System.Drawing.Point(133, 0);
            this.vScroll.Name = "vScroll";
            this.vScroll.Size = new System.Drawing.Size(17, 150);
            this.vScroll.TabIndex = 0;
            this.vScroll.ValueChanged += new System.EventHandler(this.vScroll_ValueChanged);
            // 
            // MeldelixTextExList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vScroll);
            this.Name = "MeldelixTextExList";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
