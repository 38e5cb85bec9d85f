/*
 * Draws a row of overlapping rounded tabs along the bottom edge, one per item in Items, and tracks
 * a hover index and a selected index. GetIndexesHeap orders items from farthest to nearest the
 * selection, and CreateRectangles uses that order to raise nearer tabs higher. OnPaint draws in
 * the same order so the selected tab lands on top, and GetItemIndexOverMouse keeps the last hit so
 * the topmost tab wins. Collection changes and clicks update SelectedIndex, which repaints and
 * raises SelectedIndexChanged, and shortcut calls are forwarded to visible item tags that
 * implement IShortcutControl.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using TalnoZa.Security;

namespace TalnoZa
{
	public class TabExControl : Control, TalnoZa.Shortcuts.IShortcutControl
	{
		#region Class constants
		private const int IMAGE_Y_OFFSET = 10;
		private const int TITLE_Y_SIZE = 20;
		/// <summary>
		/// Tab width and height; CreateRectangles overlaps neighbors by 20 pixels.
		/// </summary>
		private const int HORIZONTAL_SIZE = 130;
		private const int VERTICAL_SIZE = 40;
		/// <summary>
		/// Means no tab, for both hover and selection.
		/// </summary>
		private const int NO_ITEM = -1;
		/// <summary>
		/// Corner radius used by FillRoundRectangle; ROUND_K is the corner diameter.
		/// </summary>
		private const int ROUND_RADIO = 10;
		private const int ROUND_K = ROUND_RADIO * 2;
		#endregion

		#region Events methods
		/// <summary>
		/// this event is called when the selected index has changed
		/// </summary>
		public event EventHandler SelectedIndexChanged;
		#endregion

		#region Class members
		/// <summary>
		/// Its change event, wired in the constructor, keeps SelectedIndex in range.
		/// </summary>
		readonly Collection<TabExItem>  mobjItemCollection = new Collection<TabExItem>();
		/// <summary>
		/// Tab currently under the pointer, or NO_ITEM.
		/// </summary>
		int miHoverIndex = NO_ITEM;
		int miSelectedIndex = NO_ITEM;
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Class constructors
		public TabExControl()
		{
			// Throws InvalidProgramException unless in design mode or
			// Registration.Instance.IsValid is true; OnPaint repeats the check.
			if (!this.DesignMode && !Registration.Instance.IsValid)
				throw new InvalidProgramException();

			InitializeComponent();
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			mobjItemCollection.OnCollectionChanged +=
				new TalnoZa.Collection<TabExItem>.ColectionChangedHandler(
					(e, g, m, o) =>
					{	
						Invalidate();

						// After any change, selects item 0 when nothing was selected, pulls a
						// selection past the end back to the last item, and clears it when the
						// list is empty; each of these raises SelectedIndexChanged if the value
						// changes.
						if (mobjItemCollection.Count > 0)
						{
							if (SelectedIndex == NO_ITEM)
								SelectedIndex = 0;
							else if (SelectedIndex >= mobjItemCollection.Count)
								SelectedIndex = mobjItemCollection.Count - 1;
						}
						else
						{
							SelectedIndex = NO_ITEM;
						}
					}
			);
		}
		#endregion

		#region Class properties
		/// <summary>
		/// this property allows you to get the collection of Tabs
		/// </summary>
		[Category("Behavior"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Collection<TabExItem> Items
		{
			get
			{
				return mobjItemCollection;
			}
		}

		/// <summary>
		/// this property allows you to get the current selected index
		/// </summary>
		[Browsable(true)]
		public int SelectedIndex
		{
			get
			{
				return miSelectedIndex;
			}
			set
			{
				// No range check: OnPaint indexes the tab rectangles with this value, so it must
				// be NO_ITEM or a valid item index when painted. The event fires only on an actual
				// change.
				if (miSelectedIndex != value)
				{
					miSelectedIndex = value;
					Invalidate();

					if (SelectedIndexChanged != null)
						SelectedIndexChanged(this, EventArgs.Empty);
				}
			}
		}
		#endregion

		#region IShortcutControl
		/// <summary>
		/// Forwards to each item whose Tag implements IShortcutControl and, cast to Control, is
		/// visible; such a Tag must also be a Control or the cast throws.
		/// </summary>
		public void SolveShortcut(object sender, KeyEventArgs e)
		{
			foreach (TabExItem item in Items)
			{
				if (item.Tag is TalnoZa.Shortcuts.IShortcutControl)
				{
					if (((Control)item.Tag).Visible)
					{
						((TalnoZa.Shortcuts.IShortcutControl)item.Tag).SolveShortcut(sender, e);
					}
				}
			}
		}

		/// <summary>
		/// Same filtering as SolveShortcut.
		/// </summary>
		public void ShowShortcuts()
		{
			foreach (TabExItem item in Items)
			{
				if (item.Tag is TalnoZa.Shortcuts.IShortcutControl)
				{
					if (((Control)item.Tag).Visible)
					{
						((TalnoZa.Shortcuts.IShortcutControl)item.Tag).ShowShortcuts();
					}
				}
			}
		}

		/// <summary>
		/// Same filtering as SolveShortcut.
		/// </summary>
		public void HideShortcuts()
		{
			foreach (TabExItem item in Items)
			{
				if (item.Tag is TalnoZa.Shortcuts.IShortcutControl)
				{
					if (((Control)item.Tag).Visible)
					{
						((TalnoZa.Shortcuts.IShortcutControl)item.Tag).HideShortcuts();
					}
				}
			}
		}
		#endregion

		#region Utils methods
		/// <summary>
		/// this method create the desired round rectangle with desired color and given gragiks object
		/// </summary>
		/// <param name="g"></param>
		/// <param name="rect"></param>
		/// <param name="brush">The brush used to fill the round rectangle</param>
		private void FillRoundRectangle(Graphics g, Rectangle rect, Brush brush)
		{
			// Quarter pies of diameter ROUND_K fill the four corners, starting at top-left (-180)
			// and going clockwise in 90-degree turns.
			g.FillPie(brush, rect.Left, rect.Top, ROUND_K, ROUND_K, -180, 90);
			g.FillPie(brush, rect.Right - ROUND_K, rect.Top, ROUND_K, ROUND_K, -90, 90);
			g.FillPie(brush, rect.Right - ROUND_K, rect.Bottom - ROUND_K, ROUND_K, ROUND_K, 0, 90);
			g.FillPie(brush, rect.Left, rect.Bottom - ROUND_K, ROUND_K, ROUND_K, 90, 90);
		
			// The rectangle inset by the radius fills the middle, then four edge strips close the
			// gaps between corners; for 130 x 40 the middle is 110 x 20 and the top strip 110 x
			// 10.
			Rectangle newRect = new Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
			newRect.Inflate(-ROUND_RADIO, -ROUND_RADIO);
			g.FillRectangle(brush, newRect);

			g.FillRectangle(brush, rect.Left + ROUND_RADIO, rect.Top, rect.Width - ROUND_K, ROUND_RADIO);
			g.FillRectangle(brush, rect.Left, rect.Top + ROUND_RADIO, ROUND_RADIO, rect.Height - ROUND_K);
			g.FillRectangle(brush, rect.Left + ROUND_RADIO, rect.Bottom - ROUND_RADIO, rect.Width - ROUND_K, ROUND_RADIO);
			g.FillRectangle(brush, rect.Right - ROUND_RADIO, rect.Top + ROUND_RADIO, ROUND_RADIO, rect.Height - ROUND_K);
		}

		/// <summary>
		/// this methods calculates the rects associated with the tabs
		/// </summary>
		/// <returns>Returns the array of rectangles</returns>
		private Rectangle[] CreateRectangles()
		{
			// Tabs step 110 pixels (130 - 20) from x = 20, and the bound Count * 110 yields
			// exactly Count rectangles: for 3 items x is 20, 130 and 240, and 350 exceeds 330.
			// Rectangle i belongs to item i.
			List<Rectangle> objRectList = new List<Rectangle>();

			const int MAX_OFFSET = 20;
			int[] aindexes = GetIndexesHeap();
			int i = 0;
			for (int j = MAX_OFFSET; j <= mobjItemCollection.Count * (HORIZONTAL_SIZE - MAX_OFFSET); j += (HORIZONTAL_SIZE - MAX_OFFSET))
			{
				Rectangle rect = new Rectangle();
				rect.Width = HORIZONTAL_SIZE;
				rect.Height = VERTICAL_SIZE;
				rect.X = j;
				int ioffset = Array.IndexOf(aindexes, i);
				// Y is Height - 20 - 3 * position in heap order, so each step closer to the
				// selection lifts a tab 3 pixels. With Height 89 and item 1 selected among three,
				// items 2, 0, 1 get y 69, 66, 63, and the 40-high tabs extend past the bottom
				// edge.
				rect.Y = Height - (VERTICAL_SIZE - (MAX_OFFSET - ioffset * 3));

				objRectList.Add(rect);

				i++;
			}

			return objRectList.ToArray();

		}

		/// <summary>
		/// Use this method to detect is the mouse is over given rectangle
		/// </summary>
		/// <param name="rect">The rectangle to check<</param>
		/// <returns>Returns true if the point is in the rectangle</returns>
		private bool HitTest(Rectangle rect)
		{
			// Reads the current cursor position, not event coordinates; all four edges count as
			// inside.
			Point objPoint = PointToClient(Cursor.Position);
			if (
				(objPoint.X >= rect.X) &&
				(objPoint.Y >= rect.Y) &&
				(objPoint.X <= rect.Right) &&
				(objPoint.Y <= rect.Bottom)
			)
				return true;
			else
				return false;
		}

		/// <summary>
		/// this method allows to get the title under mouse
		/// </summary>
		/// <returns>Returns the index of the item else -1.</returns>
		private int GetItemIndexOverMouse()
		{
			// Tests in heap order and keeps the last hit, which is the tab drawn on top where tabs
			// overlap; NO_ITEM when nothing is hit.
			int[] aintIndexes = GetIndexesHeap();
			Rectangle[] aobjRects = CreateRectangles();

			int iItem = NO_ITEM;

			foreach (int iIndex in aintIndexes)
			{
				if (HitTest(aobjRects[iIndex]))
					iItem = iIndex;
			}

			return iItem;
		}

		private void DrawItem(Graphics g, Rectangle objRect, int iIndex)
		{
			DrawSelectionLayer(g, objRect, iIndex);
			DrawTitleLayer(g, objRect, iIndex);
		}

		private void DrawTitleLayer(Graphics g, Rectangle objRect, int iIndex)
		{
			// Title strip is 20 high and starts 35 above the tab bottom, i.e. 5 below its top,
			// with the text centered horizontally.
			Rectangle objFinalRect = new Rectangle(objRect.X, objRect.Bottom - 35, objRect.Width, TITLE_Y_SIZE);

			StringFormat objStringFormat = new StringFormat();
			objStringFormat.Alignment = StringAlignment.Center;

			TabExItem objItem = mobjItemCollection[iIndex];

			g.DrawString(objItem.Title, Font, new SolidBrush(Color.Black), objFinalRect, objStringFormat);
		}

		private void DrawSelectionLayer(Graphics g, Rectangle objRect, int iIndex)
		{
			Rectangle objFrontRect = new Rectangle(objRect.X, objRect.Y, objRect.Width, objRect.Height);
			// Shadow sits 3 left and 2 down from the tab and is 10 wider, so it shows on both
			// sides and below.
			Rectangle objRearRect = new Rectangle(objRect.X - 3, objRect.Y + 2, objRect.Width + 10, objRect.Height);

			DrawShadow(g, objRearRect, Color.Gray);
			// Grey rounded border first, then the face inset by 1 pixel on top of it.
			FillRoundRectangle(g, objFrontRect, new SolidBrush(Color.FromArgb(200, 200, 200)));
			objFrontRect.Inflate(-1, -1);

			Color objBackColor = Color.Empty;

			// Selected uses the system Control color; hovered uses AliceBlue while a button is
			// down and a light blue-grey otherwise; the rest use WhiteSmoke.
			if (miSelectedIndex == iIndex)
				objBackColor = Color.FromKnownColor(KnownColor.Control);
			else
			{
				if (miHoverIndex == iIndex)
				{
					if (mblnIsMouseDown)
						objBackColor = Color.AliceBlue;
					else
						objBackColor = Color.FromArgb(255, 221, 230, 237);
				}
				else
					objBackColor = Color.WhiteSmoke;
			}

			FillRoundRectangle(g, objFrontRect, new SolidBrush(objBackColor));
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int iIndex = GetItemIndexOverMouse();

			// An index beyond the items clears hover without repainting or changing the cursor.
			if (iIndex >= mobjItemCollection.Count)
			{
				miHoverIndex = NO_ITEM;
				return;
			}

			// Repaints only when the hovered tab changes.
			if (iIndex != miHoverIndex)
			{
				miHoverIndex = iIndex;
				Invalidate();
			}

			if (iIndex != NO_ITEM)
			{
				if (Cursor != Cursors.Hand)
					Cursor = Cursors.Hand;
			}
			else
			{
				if (Cursor != Cursors.Arrow)
					Cursor = Cursors.Arrow;
			}
		}

		/// <summary>
		/// True between a mouse down and up anywhere on the control; it only changes the fill of
		/// the hovered tab.
		/// </summary>
		private bool mblnIsMouseDown;
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			mblnIsMouseDown = true;
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			mblnIsMouseDown = false;
			Invalidate();
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			// Clicking empty space leaves the selection unchanged.
			int iItem = GetItemIndexOverMouse();
			if (iItem != NO_ITEM)
			{
				if (iItem >= mobjItemCollection.Count)
					return;

				SelectedIndex = iItem;
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			// Drops the hover highlight once the pointer leaves.
			miHoverIndex = NO_ITEM;
			Invalidate();
		}
		#endregion

		#region Sort methods
		/// <summary>
		/// allows to get the heap of to sort item
		/// <example>3 items and select 1, then the index heap will be 2 0 1</example>
		/// <example>3 items and select 0, then the index heap will be 2 1 0</example>
		/// </summary>
		/// <returns></returns>
		private int[] GetIndexesHeap()
		{
			List<int> aindexes = new List<int>();

			if (mobjItemCollection.Count > 0)
			{
				// Starts from the selected index, or from the last item when no valid selection
				// exists, then adds neighbors at growing distance, the lower one first at each
				// distance, and finally reverses the list. For 4 items with 1 selected the build
				// order is 1, 0, 2, 3 and the result 3, 2, 0, 1; an empty collection gives an
				// empty array.
				int value = miSelectedIndex;
				if (value < 0 || value >= mobjItemCollection.Count)
					value = mobjItemCollection.Count - 1;
				int offset = 1;
				aindexes.Add(value);
				int indexUp = value + offset;
				int indexDown = value - offset;
				while ((indexUp < mobjItemCollection.Count) || (indexDown >= 0))
				{
					if (indexDown >= 0)
						aindexes.Add(indexDown);
					if (indexUp < mobjItemCollection.Count)
						aindexes.Add(indexUp);
					offset++;
					indexUp = value + offset;
					indexDown = value - offset;
				}
			}

			int[] a = aindexes.ToArray();
			Array.Reverse(a);

			return a;

		}

		#endregion

		#region paint methods
		private void DrawShadow(Graphics g, Rectangle rect, Color color)
		{
			// Seven nested rounded fills, each 1 pixel smaller, with alpha 20, 30 and so on up to
			// 80; the overlaps stack, so the shadow is darkest in the middle and fades at its
			// edges.
			Rectangle objCurRect = rect;
			int alpha = 20;
			const int NB_LOOPS = 7;
			for (int i = 0; i < NB_LOOPS; i++)
			{
				Color clrTransparency = Color.FromArgb(alpha, color);
				FillRoundRectangle(g, objCurRect, new SolidBrush(clrTransparency));
				alpha += 10;
				if (alpha > 255)
					alpha = 255;
				objCurRect.Inflate(-1, -1);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// Same registration check as the constructor.
			if (!DesignMode && !Registration.Instance.IsValid)
				throw new InvalidProgramException();

			base.OnPaint(e);
			e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

			Graphics g = e.Graphics;

			// Rectangles are indexed by item, while drawing follows heap order, so farther tabs go
			// first and the selected tab last.
			Rectangle[] aobjRects = CreateRectangles();
			int[] aindexes = GetIndexesHeap();

			int j = 0;
			foreach (int i in aindexes)
			{
				if (i >= mobjItemCollection.Count)
					break;
				
				// An exception while drawing one tab is written to the console, and the loop moves
				// on to the next tab.
				try
				{
					DrawItem(g, aobjRects[i], i);
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}

				j++;

			}

			// Baseline on the bottom row on both sides of the selected tab, leaving a gap under
			// it.
			if (miSelectedIndex != NO_ITEM)
			{
				g.DrawLine(new Pen(Color.FromArgb(200, 200, 200)), 0, Height - 1, aobjRects[miSelectedIndex].Left, Height - 1);
				g.DrawLine(new Pen(Color.FromArgb(200, 200, 200)), aobjRects[miSelectedIndex].Right, Height - 1, Width, Height - 1);

			}
		}
		#endregion

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// White background, default size 350 x 89.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// TabExControl
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Name = "TabExControl";
			this.Size = new System.Drawing.Size(350, 89);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
