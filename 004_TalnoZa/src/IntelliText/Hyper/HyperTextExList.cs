/*
 * Draws a scrollable, owner-painted grid of search results: a header strip of resizable columns
 * over rows of cell text, with regex matches in search columns boxed behind the text. Layout is
 * recomputed from the client size and the column width list on every paint and hit test, so the
 * same rectangle helpers drive drawing, mouse hit tests, scroll range and paging. The first
 * visible item follows the vertical scroll bar's Value through its ValueChanged handler. Hover and
 * preselection are kept as absolute item indexes and mapped to visible row slots only when drawn.
 * Mouse handlers switch between normal tracking and a column-resize mode entered on a header's
 * right edge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Data;

namespace TalnoZa.IntelliText.Hyper
{
    /// <summary>
    /// While State is None, OnPaint matches no case, so only the background shows.
    /// </summary>
    public class HyperTextExList : UserControl
    {
        #region Atributos

        /// <summary>
        /// Sentinel for no column or no line in every index field and hit-test result;
        /// LineIndex2RectangleIndex also returns it for items outside the visible window.
        /// </summary>
        private const int NONE = -1;
        /// <summary>
        /// Pixel height of the header strip and of each row; header hit tests use Y &lt;=
        /// ITEM_HEIGHT, so the header band covers Y 0 to 20 inclusive.
        /// </summary>
        private int ITEM_HEIGHT = 20;
        /// <summary>
        /// Left inset of rows and cells, and the gap between the header and the first row, so rows
        /// start at Y = 22.
        /// </summary>
        private int RECTANGLE_MARGIN = 2;
        /// <summary>
        /// Width given to a column the first time GetColumnRectangles sees its index; after that
        /// user-set widths persist, also across new Result values.
        /// </summary>
        private int DEFAULT_COLUMN_WIDTH = 100;
        /// <summary>
        /// Lower bound applied by ConvertMouseXToColumnWidth, so dragging can't make a column
        /// narrower than 15 pixels.
        /// </summary>
        private const int MIN_COL_WIDTH =15;

        /// <summary>
        /// ResizeColumn is entered by a left press on a header's resize strip and left on mouse up
        /// or when the pointer leaves the control; in it, mouse moves change a column width instead
        /// of the hover row.
        /// </summary>
        private MouseDynamicStates mobjMouseDynState = MouseDynamicStates.None;
        /// <summary>
        /// Column being resized; meaningful only in ResizeColumn mode.
        /// </summary>
        private int mintColToResizeIndex = NONE;
        /// <summary>
        /// Absolute item index (offset already added) under the pointer, drawn as the hover row;
        /// NONE when the pointer is over no row.
        /// </summary>
        private int mintLineIndexOverMouse = NONE;
        /// <summary>
        /// Absolute item index of the preselection, moved by clicks, by dragging with a button held
        /// and by MoveUp/MoveDown.
        /// </summary>
        private int mintLineIndexPreSelected = NONE;
        private int mintLineIndexSelected = NONE;
        private System.ComponentModel.IContainer components;
        private VScrollBar vScroll;
        /// <summary>
        /// Index of the first visible item; row slot N shows item mintOffsetIndex + N.
        /// </summary>
        private int mintOffsetIndex = 0;
        /// <summary>
        /// True between any mouse button down and up; while set, moving over rows drags the
        /// preselection with the pointer.
        /// </summary>
        private bool mblnMousePressed = false;
        /// <summary>
        /// Column widths by column position, grown only by GetColumnRectangles; GetGridRectangles
        /// and ConvertMouseXToColumnWidth index it directly, so it must be filled before they run.
        /// </summary>
        private List<int> mobjColumnWidthList = new List<int>();
        private IntelliTextResult mobjResult;
        private PopDownStates mobjState;
        /// <summary>
        /// One font shared by all drawing and measuring, handed out by CreateDefaultFont.
        /// </summary>
        private Font mobjDefaultFont;

        #endregion

        #region Enumeradores

        private enum MouseDynamicStates
        {
            None,
            ResizeColumn
        }

        #endregion

        #region Construtores

        public HyperTextExList()
        {
            InitializeComponent();

            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer lets OnPaint draw the
            // whole grid into a buffer without a separate background erase; ResizeRedraw repaints
            // everything on resize because the row count depends on the height.
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            mobjDefaultFont = new Font("Tahoma", 8);
        }

        #endregion

        #region Propriedades
        [System.ComponentModel.Browsable(true)]
        public PopDownStates State
        {
            get { return mobjState; }
            set
            {
                // Repaints only on an actual change.
                if (mobjState != value)
                {
                    ChangeState(value);
                }
            }
        }

        private void ChangeState(PopDownStates newState)
        {
            mobjState = newState;
            // Invalidate(false) repaints this control but not the child scroll bar.
            Invalidate(false);
        }

        /// <summary>
        /// Sizes the scroll range so the last item can land in the last visible row; LargeChange =
        /// 1 makes the highest reachable Value equal to Maximum. Example: 30 items with 6 rows
        /// fitting gives Maximum 24, so offset 24 shows items 24 to 29. With no result, or when all
        /// items fit, the bar is hidden.
        /// </summary>
        private void ProcessVScroll()
        {
            if (HasResult())
            {
                int vscroll_max = CalculateScrollMaximum(mobjResult.ResultItems.Length);

                vScroll.LargeChange = 1;
                vScroll.Maximum = vscroll_max;
                vScroll.Visible = (vscroll_max > 0);
            }
            else
            {
                vScroll.Maximum = 0;
                vScroll.Visible = false;
            }
        }

        /// <summary>
        /// Item count minus visible row slots, floored at 0; GetLineRectangles also stops at the
        /// item count, so a short list yields 0.
        /// </summary>
        private int CalculateScrollMaximum(int itemsCount)
        {
            int rect_line_count = GetLineRectangles().Length;

            int vscroll_max = itemsCount - rect_line_count;
            if (vscroll_max < 0) vscroll_max = 0;

            return vscroll_max;
        }

        /// <summary>
        /// These Change setters repaint only when the value differs, so mouse moves that stay on
        /// the same row or offset don't trigger a repaint.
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
            get
            {
                return mobjResult;
            }
            // Accepts null; HasResult then makes drawing, hit tests and scrolling treat the list
            // as empty. Column widths are not reset, so a new result with the same column layout
            // keeps the user's widths.
            set
            {
                mobjResult = value;

                // Switches to ShowResults even for a null result; that state draws nothing while
                // HasResult is false.
                State = PopDownStates.ShowResults;

                mintColToResizeIndex = NONE;
                mintLineIndexOverMouse = NONE;
                mintLineIndexPreSelected = NONE;

                mintOffsetIndex = 0;
                // Value goes to 0 before ProcessVScroll changes Maximum, so it is already in range
                // when a shorter result lowers Maximum; any ValueChanged raised here finds the
                // offset already 0.
                vScroll.Value = 0;

                ProcessVScroll();

                Invalidate();
            }
        }

        #endregion

        #region Sistema de Formatação

        /// <summary>
        /// A new format per call: left aligned, centered vertically, single line, trimmed with an
        /// ellipsis. The highlight and text layers both use it, so measured match boxes line up
        /// with the drawn glyphs.
        /// </summary>
        private StringFormat CreateDefaultStringFormat()
        {
            StringFormat objStringFormat = new StringFormat();

            objStringFormat.Alignment = StringAlignment.Near;
            objStringFormat.LineAlignment = StringAlignment.Center;
            objStringFormat.Trimming = StringTrimming.EllipsisCharacter;
            objStringFormat.FormatFlags = StringFormatFlags.NoWrap;

            return objStringFormat;
        }

        private Font CreateDefaultFont()
        {
            return mobjDefaultFont;
        }

        #endregion

        #region Draw Layers

        /// <summary>
        /// Header cell: the name is drawn inset 2 px, then a gray separator on the right edge,
        /// shortened by 4 px at top and bottom.
        /// </summary>
        private void DrawColumn(Graphics g, Rectangle rect, string columnText)
        {
            StringFormat objStringFormat = CreateDefaultStringFormat();

            Rectangle text_rect = rect;
            text_rect.Inflate(-2, -2);

            Font objFont=CreateDefaultFont();

            g.DrawString(columnText,
                    objFont,
                    new SolidBrush(Color.Black),
                    text_rect,
                    objStringFormat);

            g.DrawLine(new Pen(Color.FromArgb(255, 187, 187, 187), 1),
                    rect.Right, rect.Top + 4,
                    rect.Right, rect.Bottom - 4);
        }

        /// <summary>
        /// Paints a box behind each regex match in a cell, measured with the same rectangle, font
        /// and format that DrawCellTextLayer draws with, so each box sits under its glyphs. Match
        /// Index and Length must refer to this same text string. It has to run before the text
        /// layer, or the fill would cover the text.
        /// </summary>
        private void DrawCellFilterLayer(Graphics g, Rectangle rect, string text, MatchCollection matches)
        {
            StringFormat objStringFormat = CreateDefaultStringFormat();
            RectangleF rectf = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);

            Font objFont = CreateDefaultFont();

            foreach (Match match in matches)
            {
                // One range per measurement keeps each call within the GDI+ limit on ranges set on
                // a StringFormat.
                CharacterRange[] ranges = new CharacterRange[] { new CharacterRange(match.Index, match.Length) };
                objStringFormat.SetMeasurableCharacterRanges(ranges);

                Region[] matchRegions = g.MeasureCharacterRanges(text, objFont, rectf, objStringFormat);

                foreach (Region matchRegion in matchRegions)
                {
                    // Bounds are truncated to whole pixels for the integer FillRectangle and
                    // DrawRectangle overloads.
                    RectangleF rectRegion = matchRegion.GetBounds(g);
                    g.FillRectangle(new SolidBrush(Color.LightSteelBlue),
                                    new Rectangle((int)rectRegion.Left, (int)rectRegion.Top, (int)rectRegion.Width, (int)rectRegion.Height));

                    g.DrawRectangle(new Pen(Color.SteelBlue),
                                    new Rectangle((int)rectRegion.Left, (int)rectRegion.Top, (int)rectRegion.Width, (int)rectRegion.Height));
                }
            }


        }

        private void DrawCellTextLayer(Graphics g, Rectangle rect, string text)
        {
            StringFormat objStringFormat = CreateDefaultStringFormat();

            Font objFont = CreateDefaultFont();

            g.DrawString(text,
                objFont,
                new SolidBrush(Color.Black),
                rect,
                objStringFormat);
        }

        /// <summary>
        /// True over a header cell except its rightmost 4 px; bounds are inclusive, so X = Right -
        /// 4 also passes the resize test.
        /// </summary>
        private bool IsLocationOverColumn(Point location, Rectangle columnRect)
        {
            if (location.X >= columnRect.X && location.X <= (columnRect.Right - 4))
            {
                if (location.Y >= columnRect.Y && location.Y <= columnRect.Bottom)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True over the rightmost strip, X from Right - 4 to Right inclusive. Example: a 100 px
        /// column at X 0 has its strip at 96 to 100; X = 100 is also the left edge of the next
        /// column, but callers scan left to right and return column 0 first.
        /// </summary>
        private bool IsLocationToOverResizeColumn(Point location, Rectangle columnRect)
        {
            if (location.X >= (columnRect.X + columnRect.Width - 4) && location.X <= columnRect.Right)
            {
                if (location.Y >= columnRect.Y && location.Y <= columnRect.Bottom)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Inclusive on all sides, so a pixel on the boundary between two rows matches the upper
        /// row first in a top-down scan.
        /// </summary>
        private bool IsLocationOverLine(Point location, Rectangle lineRect)
        {
            if (location.X >= lineRect.X && location.X <= lineRect.Right)
            {
                if (location.Y >= lineRect.Top && location.Y <= lineRect.Bottom)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Obter Retângulos de Desenho

        /// <summary>
        /// Guard for the layout and drawing helpers: a null result and an empty ResultItems array
        /// both count as no result.
        /// </summary>
        private bool HasResult()
        {
            if (mobjResult != null)
            {
                if (mobjResult.ResultItems.Length > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds one rectangle per visible cell as [column, visible row]; the outer loop (index
        /// row) walks columns and the inner loop (index col) walks items. Every column uses the
        /// same vertical layout and gets the same row count, so the last column's count sizes the
        /// array. Returns null without a result. Needs mobjColumnWidthList filled, which OnPaint
        /// ensures by drawing the header first.
        /// </summary>
        private Rectangle[,] GetGridRectangles()
        {
            if (HasResult())
            {
                int cols_count = mobjResult.ColumnNames.Length;
                int rect_line_count = 0;

                List<Rectangle>[] buffer_rectangles_lines = new List<Rectangle>[cols_count];

                Rectangle rectControl = this.ClientRectangle;
                int x = RECTANGLE_MARGIN;

                for (int row = 0; row < cols_count; row++)
                {
                    int y = ITEM_HEIGHT + RECTANGLE_MARGIN;

                    buffer_rectangles_lines[row] = new List<Rectangle>();


                    for (int col = 0; col < mobjResult.ResultItems.Length; col++)
                    {
                        Rectangle rectCell = new Rectangle();

                        rectCell.X = x;
                        rectCell.Y = y;

                        // Cells lose the margin on both sides of their column width, e.g. a 100 px
                        // column gives a 96 px cell.
                        rectCell.Width = mobjColumnWidthList[row] - (2 * RECTANGLE_MARGIN);
                        rectCell.Height = ITEM_HEIGHT;

                        // Stops at the first cell reaching the bottom edge: with height 150, rows
                        // at Y 22, 42 up to 122 fit and the one at 142 (bottom 162) ends the loop,
                        // giving 6 rows.
                        if (rectCell.Bottom >= rectControl.Bottom)
                        {
                            break;
                        }

                        buffer_rectangles_lines[row].Add(rectCell);

                        y += ITEM_HEIGHT;
                    }

                    // Advances by the full column width so cells stay under their headers despite
                    // the margin trim.
                    x += mobjColumnWidthList[row];

                    rect_line_count = buffer_rectangles_lines[row].Count;
                }

                Rectangle[,] rectangles = new Rectangle[cols_count, rect_line_count];

                for (int i = 0; i < cols_count; i++)
                {
                    for (int j = 0; j < rect_line_count; j++)
                    {
                        rectangles[i, j] = buffer_rectangles_lines[i][j];
                    }
                }

                return rectangles;

            }

            return null;
        }

        /// <summary>
        /// Header rectangles from X = 0, one per entry in ColumnNames, each ITEM_HEIGHT tall.
        /// Widths missing from mobjColumnWidthList are appended with the default here, which is the
        /// only place the list grows. Example: widths [100, 60] give X 0 to 100 and 100 to 160.
        /// </summary>
        private Rectangle[] GetColumnRectangles()
        {
            List<Rectangle> lstRectangles = new List<Rectangle>();

            if (HasResult())
            {
                int xValue = 0;

                for (int i = 0; i < mobjResult.ColumnNames.Length; i++)
                {
                    if (mobjColumnWidthList.Count <= i)
                    {
                        mobjColumnWidthList.Add(DEFAULT_COLUMN_WIDTH);
                    }

                    int width = mobjColumnWidthList[i];

                    Rectangle rectColumnHeader = new Rectangle(xValue, 0, width, ITEM_HEIGHT);

                    lstRectangles.Add(rectColumnHeader);

                    xValue += width;

                }
            }

            return lstRectangles.ToArray();
        }

        /// <summary>
        /// Full-width row bands with the same vertical layout as GetGridRectangles, capped by both
        /// the item count and the client height. Their count is the number of visible slots used
        /// for the scroll range, slot mapping and page size.
        /// </summary>
        private Rectangle[] GetLineRectangles()
        {
            List<Rectangle> lstRectangles = new List<Rectangle>();

            if (HasResult())
            {
                int y = 0;

                Rectangle rectControl = this.ClientRectangle;
                y = ITEM_HEIGHT + RECTANGLE_MARGIN;

                for (int i = 0; i < mobjResult.ResultItems.Length; i++)
                {

                    Rectangle rectLine = new Rectangle();

                    rectLine.X = RECTANGLE_MARGIN;
                    rectLine.Y = y;

                    rectLine.Width = rectControl.Width - (2 * RECTANGLE_MARGIN);
                    rectLine.Height = ITEM_HEIGHT;

                    if (rectLine.Bottom >= rectControl.Bottom)
                    {
                        break;
                    }

                    lstRectangles.Add(rectLine);

                    y += ITEM_HEIGHT;
                }
            }

            return lstRectangles.ToArray();

        }

        /// <summary>
        /// Fills a light strip across the top, inset 2 px, then draws each column name from the
        /// first item's DataTable. col_rects is indexed by table column position, so the table must
        /// not have more columns than ColumnNames. The GetColumnRectangles call here also fills the
        /// width list that DrawItemsList needs later.
        /// </summary>
        private void DrawHeaderColumns(Graphics g)
        {
            if (HasResult())
            {
                Rectangle rectControl = this.ClientRectangle;
                rectControl.Inflate(-2, -2);
                rectControl.Height = ITEM_HEIGHT;

                g.FillRectangle(new SolidBrush(Color.FromArgb(255, 246, 246, 246)), rectControl);

                int col = 0;
                Rectangle[] col_rects = GetColumnRectangles();

                foreach (DataColumn item in mobjResult.ResultItems[0].Row.Table.Columns)
                {
                    DrawColumn(g, col_rects[col], item.ColumnName);

                    col++;

                }

            }
        }

        /// <summary>
        /// Hover uses the HotTrack system color and preselection uses Highlight, both with a dotted
        /// white border.
        /// </summary>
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
        /// Maps an absolute item index to its visible slot. Example: offset 10 with 6 slots maps 13
        /// to 3, while 9 and 16 map to NONE. NONE itself maps to NONE, since -1 minus a
        /// non-negative offset is negative.
        /// </summary>
        private int LineIndex2RectangleIndex(int lineIndex)
        {
            int diff = lineIndex - mintOffsetIndex;
            int rects_count = GetLineRectangles().Length;

            if (diff < 0)
                return NONE;
            else if (diff >= rects_count)
                return NONE;
            else
                return diff;
        }

        #endregion

        #region Desenhar certos retângulos

        /// <summary>
        /// Row backgrounds go down before the cell text so the text stays on top. Preselection is
        /// drawn first and hover second, so hover shows when both are on the same row.
        /// </summary>
        private void DrawSelectionLayer(Graphics g)
        {
            if (mintLineIndexOverMouse != NONE || mintLineIndexPreSelected != NONE)
            {
                Rectangle[] rects = GetLineRectangles();

                int preSelectedIndex = LineIndex2RectangleIndex(mintLineIndexPreSelected);
                int overMouseIndex = LineIndex2RectangleIndex(mintLineIndexOverMouse);

                if (preSelectedIndex != NONE)
                {
                    DrawPreSelection(g, rects[preSelectedIndex]);
                }

                if (overMouseIndex != NONE)
                {
                    DrawHoverSelection(g, rects[overMouseIndex]);
                }

            }


        }

        /// <summary>
        /// Slot row shows item mintOffsetIndex + row, which stays below the item count as long as
        /// the offset is within the scroll Maximum (items minus slots). For columns accepted by
        /// HasSearchColumn the match boxes are drawn under the text.
        /// </summary>
        private void DrawItemsList(Graphics g)
        {
            Rectangle[,] gridRects = GetGridRectangles();

            if (gridRects == null)
            {
                return;
            }

            for (int col = 0; col < gridRects.GetLength(0); col++)
            {
                for (int row = 0; row < gridRects.GetLength(1); row++)
                {
                    int index = mintOffsetIndex + row;

                    Rectangle rectCell = gridRects[col, row];
                    // Column names come from the DataTable by position, the same order used for
                    // the cell values and the header.
                    string columnName = mobjResult.ResultItems[index].Row.Table.Columns[col].ColumnName;
                    string text = mobjResult.ResultItems[index].Row[col].ToString();

                    if (mobjResult.HasSearchColumn(columnName))
                    {
                        DrawCellFilterLayer(g,
                            rectCell,
                            text,
                            mobjResult.ResultItems[index].MatchesByMembers[columnName]);
                    }

                    DrawCellTextLayer(g, rectCell, text);
                }
            }
        }

        #endregion

        #region Processamento da Msg Paint

        /// <summary>
        /// Status states draw one line of text at (2, 2). In ShowResults the call order matters:
        /// DrawHeaderColumns fills the width list that DrawItemsList indexes, and the selection
        /// layer has to lie under the item text.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Font objFont = CreateDefaultFont();

            switch (mobjState)
            {
                case PopDownStates.WaitForTyping:

                    e.Graphics.DrawString("Aguardando Digitação...", objFont, new SolidBrush(Color.Black), 2, 2);

                    break;

                case PopDownStates.WaitForSearch:

                    e.Graphics.DrawString("Procurando Resultados...", objFont, new SolidBrush(Color.Black), 2, 2);

                    break;

                case PopDownStates.ShowResults:

                    DrawHeaderColumns(e.Graphics);
                    DrawSelectionLayer(e.Graphics);
                    DrawItemsList(e.Graphics);

                    break;

                case PopDownStates.Error:

                    e.Graphics.DrawString("(Erro)", objFont, new SolidBrush(Color.Black), 2, 2);

                    break;
            }
        }

        #endregion

        #region Obter Linha/Coluna sob o Mouse

        /// <summary>
        /// Hit tests only the header band (Y &lt;= 20) and skips each column's resize strip;
        /// returns the column index or NONE.
        /// </summary>
        private int GetColumnOverMouse(Point mouseLocation)
        {
            if (mouseLocation.Y <= ITEM_HEIGHT)
            {
                Rectangle[] rectsCol = GetColumnRectangles();
                int index = 0;

                foreach (Rectangle rectCol in rectsCol)
                {
                    if (IsLocationOverColumn(mouseLocation, rectCol))
                    {
                        return index;
                    }

                    index++;
                }

            }

            return NONE;
        }

        /// <summary>
        /// Same header band, but matches only the 4 px resize strips.
        /// </summary>
        private int GetColumnToResizeOverLocation(Point location)
        {
            if (location.Y <= ITEM_HEIGHT)
            {
                Rectangle[] rectsCol = GetColumnRectangles();
                int index = 0;

                foreach (Rectangle rectCol in rectsCol)
                {
                    if (IsLocationToOverResizeColumn(location, rectCol))
                    {
                        return index;
                    }

                    index++;
                }

            }

            return NONE;
        }

        /// <summary>
        /// Returns the absolute item index (slot plus offset) of the row under the location, or
        /// NONE in the header band, in the 2 px gap below it or past the last row.
        /// </summary>
        private int GetLineOverLocation(Point location)
        {
            if (location.Y > ITEM_HEIGHT)
            {
                Rectangle[] rectsLine = GetLineRectangles();
                int index = 0;

                foreach (Rectangle rectLine in rectsLine)
                {
                    if (IsLocationOverLine(location, rectLine))
                    {
                        return index + mintOffsetIndex;
                    }

                    index++;
                }

            }

            return NONE;
        }

        #endregion

        #region ConvertMouseX2ColumnIndex

        /// <summary>
        /// Turns the pointer X into a width for colIndex by subtracting the widths of the columns
        /// before it, so the column's right edge follows the pointer. Example: widths [100, 60],
        /// resizing column 1 at X = 190 gives 90; at X = 105 the result 5 is raised to 15.
        /// </summary>
        private int ConvertMouseXToColumnWidth(int mouseX, int colIndex)
        {
            int res = mouseX;

            for (int i = 0; i < colIndex; i++)
            {
                res -= mobjColumnWidthList[i];
            }

            if (res < MIN_COL_WIDTH) res = MIN_COL_WIDTH;

            return res;
        }

        #endregion

        #region mouse_events

        /// <summary>
        /// Any button sets the pressed flag; only the left button starts a resize or sets the
        /// preselection, and a click off every row sets the preselection to NONE.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            mblnMousePressed = true;

            if (mobjMouseDynState == MouseDynamicStates.None && e.Button == MouseButtons.Left)
            {
                int colIndex = GetColumnToResizeOverLocation(e.Location);

                if (colIndex != NONE)
                {
                    mobjMouseDynState = MouseDynamicStates.ResizeColumn;

                    mintColToResizeIndex = colIndex;
                }
                else
                {
                    ChangeLineIndexPreSelected(GetLineOverLocation(e.Location));
                }
            }

        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            switch (mobjMouseDynState)
            {
                case MouseDynamicStates.None:

                    // Over a resize strip only the cursor changes; hover and preselection keep
                    // their last values.
                    if (GetColumnToResizeOverLocation(e.Location) != NONE)
                    {
                        Cursor = Cursors.VSplit;

                    }
                    else
                    {
                        ChangeLineIndexOverMouse(GetLineOverLocation(e.Location));

                        // Dragging with a button held moves the preselection along with the hover
                        // row.
                        if (mblnMousePressed)
                        {
                            ChangeLineIndexPreSelected(GetLineOverLocation(e.Location));
                        }

                        Cursor = Cursors.Default;
                    }

                    break;

                case MouseDynamicStates.ResizeColumn:

                    // The width follows the pointer on every move; the scroll range is left alone
                    // because it depends only on the vertical layout.
                    int newColWidth = ConvertMouseXToColumnWidth(e.X, mintColToResizeIndex);
                    mobjColumnWidthList[mintColToResizeIndex] = newColWidth;

                    Invalidate();

                    break;

                default:
                    break;
            }

        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // The pressed flag is cleared in every mode; resize mode ends on any button release.
            mblnMousePressed = false;

            switch (mobjMouseDynState)
            {
                case MouseDynamicStates.None:
                    break;

                case MouseDynamicStates.ResizeColumn:

                    mobjMouseDynState = MouseDynamicStates.None;
                    mintColToResizeIndex = NONE;

                    break;

                default:
                    break;
            }

        }

        /// <summary>
        /// Double-clicking a header outside its resize strip fits that column to its widest cell
        /// text plus 10 px; the header text itself isn't measured. Example: widest text 123.6 px
        /// truncates to 123, giving 133. GetColumnOverMouse returns NONE without a result, so
        /// mobjResult is non-null inside the branch.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            int columnIndex = GetColumnOverMouse(e.Location);

            if (columnIndex != NONE)
            {
                Graphics g = Graphics.FromHwnd(Handle);

                // Starting at NONE lets any measured width, even 0, replace it; without items it
                // stays NONE and the width is kept.
                int maxWidth = NONE;

                foreach (IntelliTextResultItem item in mobjResult.ResultItems)
                {
                    string text = item.Row[columnIndex].ToString();
                    SizeF size = g.MeasureString(text, CreateDefaultFont());

                    if (size.Width > maxWidth)
                    {
                        maxWidth = (int)size.Width;
                    }
                }

                if (maxWidth > NONE)
                {
                    mobjColumnWidthList[columnIndex] = maxWidth + 10;
                }

                Invalidate();
            }

        }

        /// <summary>
        /// Cancels any resize in progress and clears the hover row; the preselection and the
        /// pressed flag are left as they are.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            mobjMouseDynState = MouseDynamicStates.None;

            mintColToResizeIndex = NONE;
            mintLineIndexOverMouse = NONE;

            Invalidate();

        }

        /// <summary>
        /// The wheel delta is only written to trace output; scrolling goes through the scroll bar
        /// and the public Scroll and Move methods.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            System.Diagnostics.Trace.WriteLine("MOUSE WHEEL = " + e.Delta);
        }

        /// <summary>
        /// Height changes the number of row slots, so the scroll range is recomputed and the offset
        /// re-read from the bar. The null check skips a resize raised while vScroll has not been
        /// created yet.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (vScroll != null)
            {
                ProcessVScroll();
                ChangeOffsetIndex(vScroll.Value);
            }
        }

        #endregion

        /// <summary>
        /// Every Value change, by the user or by ScrollUp/ScrollDown, reaches the offset here; the
        /// Move loops rely on this running synchronously within each scroll step.
        /// </summary>
        private void vScroll_ValueChanged(object sender, EventArgs e)
        {
            ChangeOffsetIndex(vScroll.Value);
        }

        /// <summary>
        /// Steps one item up, clamped at 0; the offset follows through ValueChanged.
        /// </summary>
        public void ScrollUp()
        {
            int newVScrollValue = vScroll.Value;
            newVScrollValue--;

            if (newVScrollValue < 0)
            {
                vScroll.Value = 0;
            }
            else
            {
                vScroll.Value = newVScrollValue;
            }
        }

        /// <summary>
        /// Steps one item down, clamped at Maximum, which with LargeChange 1 is the last reachable
        /// offset.
        /// </summary>
        public void ScrollDown()
        {
            int newVScrollValue = vScroll.Value;
            newVScrollValue++;

            if (newVScrollValue > vScroll.Maximum)
            {
                vScroll.Value = vScroll.Maximum;
            }
            else
            {
                vScroll.Value = newVScrollValue;
            }
        }

        /// <summary>
        /// Moves the preselection up by step, clamped at 0; without a preselection or result it
        /// jumps to the first item and resets the scroll. It then scrolls one item at a time while
        /// the preselected item is outside the visible slots. Example: offset 10, preselection 10,
        /// step 1 gives 9, slot -1, so one ScrollUp makes offset 9 and slot 0.
        /// </summary>
        public void MoveUp(int step)
        {
            if (mintLineIndexPreSelected != NONE && HasResult())
            {
                int newPreSelectedIndex = mintLineIndexPreSelected;
                newPreSelectedIndex -= step;

                if (newPreSelectedIndex < 0)
                {
                    newPreSelectedIndex = 0;
                }

                mintLineIndexPreSelected = newPreSelectedIndex;
            }
            else
            {
                mintLineIndexPreSelected = 0;
                mintOffsetIndex = 0;
                vScroll.Value = 0;
            }

            // The slot-count check keeps the loop from running when no row fits in the control.
            while (HasResult() && GetLineRectangles().Length > 0 && LineIndex2RectangleIndex(mintLineIndexPreSelected) == NONE)
            {
                ScrollUp();
            }

            // The index field is assigned directly rather than through ChangeLineIndexPreSelected,
            // so the repaint is requested here.
            Invalidate();
        }

        /// <summary>
        /// Mirror of MoveUp, clamped to the last item. Example: 30 items, 6 slots, offset 0,
        /// preselection 5, step 1 gives 6, which is past the last slot, so one ScrollDown makes
        /// offset 1 and slot 5.
        /// </summary>
        public void MoveDown(int step)
        {
            if (mintLineIndexPreSelected != NONE && HasResult())
            {
                int newPreSelectedIndex = mintLineIndexPreSelected;
                newPreSelectedIndex += step;

                if (newPreSelectedIndex >= mobjResult.ResultItems.Length)
                {
                    newPreSelectedIndex = mobjResult.ResultItems.Length - 1;
                }

                mintLineIndexPreSelected = newPreSelectedIndex;
            }
            else
            {
                mintLineIndexPreSelected = 0;
                mintOffsetIndex = 0;
                vScroll.Value = 0;
            }

            while (HasResult() && GetLineRectangles().Length > 0 && LineIndex2RectangleIndex(mintLineIndexPreSelected) == NONE)
            {
                ScrollDown();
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
        /// A page is the current number of visible row slots, e.g. 6 at a height of 150.
        /// </summary>
        public void PageUp()
        {
            MoveUp(GetLineRectangles().Length);
        }

        public void PageDown()
        {
            MoveDown(GetLineRectangles().Length);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            vScroll = new VScrollBar();
            SuspendLayout();
            // 
            // vScroll
            // 
            vScroll.Dock = DockStyle.Right;
            vScroll.Location = new Point(133, 0);
            vScroll.Name = "vScroll";
            vScroll.Size = new Size(17, 150);
            vScroll.TabIndex = 0;
            vScroll.ValueChanged += new EventHandler(vScroll_ValueChanged);
            // 
            // HyperTextExList
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(vScroll);
            Name = "HyperTextExList";
            ResumeLayout(false);
        }
        #endregion
    }
}
