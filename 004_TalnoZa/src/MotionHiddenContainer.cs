/*
 * A collapsible container that draws a clickable 20-pixel header with an icon and caption, and
 * hosts one inner control in a panel below it. Clicking the header or setting Expanded flips the
 * state and registers the instance with one static timer shared by every container. Each tick
 * calls UpdateMotion on every registered instance, which changes Height by a shrinking step until
 * the step reaches zero, then unregisters it. The inner panel stays hidden while the height
 * animates and is shown at the end only if expanded, and the timer runs only while at least one
 * container is registered.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using TalnoZa.Security;

namespace TalnoZa
{
	public class MotionHiddenContainer : UserControl
	{
		#region Class constants
		/// <summary>
		/// Height of the header strip and the smallest height a collapsing container is clamped to;
		/// the shared timer also uses it as its interval in milliseconds.
		/// </summary>
		private const int MINIMUM_VERTICAL_SIZE = 20;
		/// <summary>
		/// Fraction of the remaining step removed on each tick; UpdateMotion carries a traced
		/// example.
		/// </summary>
		private const double GROWN_TAX = 0.5; // +50% and -50%
		#endregion

		#region Class members
		/// <summary>
		/// Flips when an animation starts, not when it ends, so while the height is still changing
		/// it holds the target state.
		/// </summary>
		private bool mblnIsGrown = false;
		/// <summary>
		/// Set while the pointer is over the header strip; it drives the underlined caption and the
		/// translucent header fill.
		/// </summary>
		private bool mblnIsMouseOver = false;
		private Image mobjImgGrow;
		private Image mobjImgShrink;
		private Control mobjInnerControl = null;
		/// <summary>
		/// Pixels still to add or remove on the next tick; UpdateMotion halves it each tick.
		/// </summary>
		private int mintStep = 0;
		/// <summary>
		/// Value that mintStep is restored to when an animation ends; InnerControl sets it to the
		/// inner control height minus 3.
		/// </summary>
		private int mintVerticalSize = MINIMUM_VERTICAL_SIZE;
		private string mstrText = String.Empty;

		/// <summary>
		/// One timer for all instances, enabled only while mhcTimerActivatedList is non-empty.
		/// </summary>
		private static Timer tmrUniqueTimer;
		/// <summary>
		/// Containers currently animating; ActivateTimer checks before adding, so each appears at
		/// most once.
		/// </summary>
		private static List<MotionHiddenContainer> mhcTimerActivatedList;

		private System.ComponentModel.IContainer components = null;
		private Panel pnlContainer;
		#endregion

		#region Events methods
		/// <summary>
		/// Raised by the Expanded setter after the flag changes but before the animation starts, so
		/// handlers already see the new value.
		/// </summary>
		public event EventHandler ExpandedChanged;
		/// <summary>
		/// Raised by UpdateMotion once the step reaches zero and the panel visibility has been
		/// reset.
		/// </summary>
		public event EventHandler ExpansionTerminated;
		#endregion

		#region Class constructors
		/// <summary>
		/// Creates the shared list and the timer once, before the first instance is used; the timer
		/// starts disabled and ActivateTimer enables it.
		/// </summary>
		static MotionHiddenContainer()
		{
			mhcTimerActivatedList = new List<MotionHiddenContainer>();

			tmrUniqueTimer = new Timer();
			tmrUniqueTimer.Interval = MINIMUM_VERTICAL_SIZE;
			tmrUniqueTimer.Enabled = false;
			tmrUniqueTimer.Tick += new EventHandler(tmrUniqueTimer_Tick);
		}

		public MotionHiddenContainer()
		{
			// Throws InvalidProgramException unless in design mode or
			// Registration.Instance.IsValid is true; OnPaint repeats the same check.
			if (!DesignMode && !Registration.Instance.IsValid)
				throw new InvalidProgramException();

			InitializeComponent();

			// With user painting and double buffering, OnPaint draws everything; ResizeRedraw
			// makes each height change during an animation repaint the whole control.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			LoadImages();
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Copies the given control's height onto the inner control and, when expanded, sets this
		/// container to Padding.Top plus that height, e.g. 30 + 150 = 180 after InnerControl has
		/// set the padding. It needs InnerControl to be non-null.
		/// </summary>
		public void AdjustBounds(Control control)
		{
			mobjInnerControl.Height = control.Height;

			if (Expanded)
			{
				Height = Padding.Top + mobjInnerControl.Height;
				pnlContainer.Height = mobjInnerControl.Height;
			}
		}
		
		/// <summary>
		/// When expanded, resizes at once to 60 (three header heights) plus newHeight. When
		/// collapsed, it only stores newHeight on the inner control, and the Expanded setter later
		/// reads that as the size of the next animation.
		/// </summary>
		public void AdjustBounds(int newHeight)
		{
			if (Expanded)
			{
				Height = (int)(MINIMUM_VERTICAL_SIZE * 3) + newHeight;
			}
			else
			{
				mobjInnerControl.Height = newHeight;
			}
		}
		#endregion
		#region Class

		private void LoadImages()
		{
			mobjImgGrow = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "TalnoZa.res.Icons.MotionHiddenContainer.Grow.gif");
			mobjImgShrink = CaldazoUtils.LoadImageFromResource(this.GetType().Assembly, "TalnoZa.res.Icons.MotionHiddenContainer.Shrink.gif");
			this.ToString();
		}

		/// <summary>
		/// Header area used for hit tests and painting: full width, 20 pixels high, at the top.
		/// </summary>
		private Rectangle CreateRectangle()
		{
			return new Rectangle(0, 0, Width, MINIMUM_VERTICAL_SIZE);
		}
		#endregion

		#region Class properties
		public bool Expanded
		{
			get
			{
				return mblnIsGrown;
			}
			set
			{
				// Does nothing when the value is unchanged or no inner control is set.
				if ((mblnIsGrown != value) && (mobjInnerControl != null))
				{
					// Hides the panel and stops any running animation first, so a change during an
					// animation restarts from the inner control's full height.
					pnlContainer.Visible = false;
					DeactivateTimer(this);

					mintStep = mobjInnerControl.Height;
					mblnIsGrown = value;

					if (ExpandedChanged != null)
						ExpandedChanged(this, EventArgs.Empty);

					// Registration comes after the event, so handlers run before the first tick.
					ActivateTimer(this);
				}
			}
		}

		[Browsable(true)]
		public string Caption
		{
			get
			{
				return mstrText;
			}
			set
			{
				// Repaints only on an actual change.
				if (mstrText != value)
				{
					mstrText = value;
					Invalidate();
				}
			}
		}

		public Control InnerControl
		{
			get
			{
				return mobjInnerControl;
			}
			set
			{
				// A new control clears the panel and sets the top padding to 30 (20 * 1.5) so the
				// panel starts below the header; it also takes the inner control's back color.
				if (mobjInnerControl != value)
				{
					mobjInnerControl = value;


					pnlContainer.Select();

					pnlContainer.SuspendLayout();
					pnlContainer.Controls.Clear();
					Padding = new Padding(0, (int)(MINIMUM_VERTICAL_SIZE * 1.5), 0, 0);
					if (mobjInnerControl != null)
					{
						BackColor = mobjInnerControl.BackColor;
						pnlContainer.Controls.Add(mobjInnerControl);
						pnlContainer.Height = mobjInnerControl.Height;

						mobjInnerControl.Select();
						// Docked to the panel's bottom instead of filling it, so the control keeps
						// its own height.
						mobjInnerControl.Dock = DockStyle.Bottom;
						mobjInnerControl.Select();

						// Both the step and its restore value start at the height minus 3; null
						// sets both to 0. Expanded keeps its current value.
						mintStep = mintVerticalSize = mobjInnerControl.Height - 3;
					}
					else
					{
						mintStep = mintVerticalSize = 0;
					}

					pnlContainer.ResumeLayout();
				}
			}
		}
		#endregion

		#region User input event methods
		/// <summary>
		/// Clears the hover state and restores the default cursor so the header repaints
		/// unhighlighted.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);

			mblnIsMouseOver = false;
			Cursor = Cursors.Default;

			Invalidate();
		}

		/// <summary>
		/// Shows the hand cursor over the header and repaints only when the hover state changes,
		/// not on every move.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			Rectangle rect = CreateRectangle();

			bool blnHit = CaldazoUtils.HitTest(new Point(e.X, e.Y), rect);
			if (blnHit)
			{
				if (Cursor != Cursors.Hand)
					Cursor = Cursors.Hand;
			}
			else
			{
				if (Cursor != Cursors.Default)
					Cursor = Cursors.Default;
			}

			if (mblnIsMouseOver != blnHit)
			{
				mblnIsMouseOver = blnHit;
				Invalidate();
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			Rectangle rect = CreateRectangle();

			if (rect.Contains(e.X, e.Y))
			{
				// Toggles only when no animation is running for this container, so header clicks
				// during an animation are ignored; focus is taken either way.
				if (!IsMyTimerOn(this))
					Expanded = !Expanded;
			}

			Select(true, true);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
		}
		#endregion

		#region Painting methods
		protected override void OnPaint(PaintEventArgs e)
		{
			if (!DesignMode && !Registration.Instance.IsValid)
				throw new InvalidProgramException();

			base.OnPaint(e);
			e.Graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			Rectangle rect = CreateRectangle();
			// Layer order matters: the fill comes first, then the icon and caption drawn over it.
			DrawSelectionLayer(e.Graphics, rect);
			DrawImagesLayer(e.Graphics, rect);
			DrawTitleLayer(e.Graphics, rect);
		}

		/// <summary>
		/// Caption starts 15 pixels in, past the icon, is centered vertically in the header and is
		/// underlined while hovered.
		/// </summary>
		protected void DrawTitleLayer(Graphics g, Rectangle rect)
		{
			Rectangle objFinalRect = new Rectangle(rect.X + 15, rect.Y, rect.Width, rect.Height);

			Font objFont = this.Font;
			if (mblnIsMouseOver)
				objFont = new Font(Font, FontStyle.Underline);

			StringFormat objStringformat = new StringFormat();
			objStringformat.LineAlignment = StringAlignment.Center;
			g.DrawString(mstrText, objFont, new SolidBrush(Color.Black), objFinalRect, objStringformat);
		}

		/// <summary>
		/// Draws a shadow strip just below the header, then fills and outlines the header itself.
		/// </summary>
		protected void DrawSelectionLayer(Graphics g, Rectangle rect)
		{
			Color objColorDyn = Color.Empty;
			if (mblnIsMouseOver)
				objColorDyn = Color.FromArgb(70, Color.LightSteelBlue);
			else
				objColorDyn = Color.WhiteSmoke;


			Color clrcolor1 = Color.Black;
			Color clrColor2 = Color.FromArgb(0, 255, 255, 255);
			Color clrColor = Color.FromArgb(200, 200, 200);
			int intHeight = 6;

			// The strip is 6 pixels high, or 10 when the inner control implements
			// IMotionInnerControl with a non-null FirstColor, which then replaces the transparent
			// white end color.
			if (InnerControl is IMotionInnerControl)
			{
				if (((IMotionInnerControl)InnerControl).FirstColor != null)
				{
					clrColor2 = (((IMotionInnerControl)InnerControl).FirstColor.Value);
					intHeight = 10;
				}
			}
			
			Rectangle objRect = new Rectangle(rect.X, rect.Bottom, rect.Width, intHeight);
			LinearGradientBrush brIt = new LinearGradientBrush(new Rectangle(rect.X, rect.Bottom, rect.Width, intHeight),
				clrcolor1, clrColor2, LinearGradientMode.Vertical);
			// Factor 0 at the top and 0.2 at the bottom, so the strip moves only a fifth of the
			// way from black toward the end color.
			Blend b = new Blend();
			b.Factors = new float[] { 0F, 0.2F };
			b.Positions = new float[] { 0F, 1F };
			brIt.Blend = b;
			g.FillRectangle(brIt, objRect);

			// Header fill is LightSteelBlue at alpha 70 while hovered and WhiteSmoke otherwise,
			// followed by grey lines on its top and bottom edges.
			g.FillRectangle(new SolidBrush(objColorDyn), rect);
			g.DrawLine(new Pen(clrColor), rect.X, rect.Y, rect.Right, rect.Y);
			g.DrawLine(new Pen(Color.FromArgb(200, 200, 200)), rect.X, rect.Bottom, rect.Right, rect.Bottom);
		}

		protected void DrawImagesLayer(Graphics g, Rectangle rect)
		{
			Image img = null;
			if (mblnIsGrown)
				img = mobjImgGrow;
			else
				img = mobjImgShrink;

			// Grow image when expanded, Shrink when collapsed, drawn 5 pixels from the left and
			// centered vertically: a 16-pixel image in the 20-pixel header lands at y = 2.
			g.DrawImage(img, 5, rect.Y + (rect.Height - img.Height) / 2);
		}
		#endregion

		#region Animation control methods
		/// <summary>
		/// Ends an animation: unregisters from the timer, restores mintStep from mintVerticalSize,
		/// and shows the panel only if now expanded.
		/// </summary>
		private void ResetMotion()
		{
			DeactivateTimer(this);
			mintStep = mintVerticalSize;
			pnlContainer.Visible = Expanded;
		}

		/// <summary>
		/// Removes half of mintStep (truncated) and moves Height by what is left, up or down
		/// depending on the state; shrinking never goes below 20. Starting from 100, the height
		/// changes by 50, 25, 13, 7, 4, 2, 1 and a final 1, 103 in total. The tick where the
		/// truncated half is 0 still applies the remainder and then ends the animation.
		/// </summary>
		private void UpdateMotion()
		{
			// Parent layout is suspended around the height change, so the container must have a
			// parent while animating.
			Parent.SuspendLayout();
			int step = (int)(GROWN_TAX * mintStep);
			mintStep -= step;
			if (mblnIsGrown)
			{
				Height += mintStep;
			}
			else
			{
				Height -= mintStep;
				if (Height < MINIMUM_VERTICAL_SIZE)
				{
					Height = MINIMUM_VERTICAL_SIZE;
				}
			}

			// A zero step marks the end: reset, notify, then resume the parent's layout and
			// repaint the children too.
			if (step == 0)
			{
				ResetMotion();
				if (ExpansionTerminated != null)
					ExpansionTerminated(this, EventArgs.Empty);
				Parent.ResumeLayout(true);
				Invalidate(true);
			}
			else
			{
				Parent.ResumeLayout(true);
			}
		}
		#endregion

		#region Timer control methods
		/// <summary>
		/// True while registered, meaning an animation is in progress.
		/// </summary>
		private static bool IsMyTimerOn(MotionHiddenContainer mhcContainer)
		{
			return mhcTimerActivatedList.Contains(mhcContainer);
		}

		/// <summary>
		/// Enables the timer only on the first registration; repeat calls for a registered
		/// container do nothing.
		/// </summary>
		private static void ActivateTimer(MotionHiddenContainer mhcContainer)
		{
			if (!mhcTimerActivatedList.Contains(mhcContainer))
			{
				if (mhcTimerActivatedList.Count == 0)
					tmrUniqueTimer.Enabled = true;
				mhcTimerActivatedList.Add(mhcContainer);
			}
		}

		/// <summary>
		/// Disables the timer once the last container is removed.
		/// </summary>
		private static void DeactivateTimer(MotionHiddenContainer mhcContainer)
		{
			if (mhcTimerActivatedList.Contains(mhcContainer))
			{
				mhcTimerActivatedList.Remove(mhcContainer);
				if (mhcTimerActivatedList.Count == 0)
					tmrUniqueTimer.Enabled = false;
			}
		}

		private static void tmrUniqueTimer_Tick(object sender, EventArgs e)
		{
			// Iterates a copy because UpdateMotion can unregister the container, and removing from
			// the List while enumerating it would throw.
			MotionHiddenContainer[] aobjCopy = mhcTimerActivatedList.ToArray();
			foreach (MotionHiddenContainer mhcContainer in aobjCopy)
			{
				mhcContainer.UpdateMotion();
			}
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Unregisters first, so the static timer stops holding and ticking this instance.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				DeactivateTimer(this);
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The panel fills the area below the 20-pixel top padding and starts hidden; InnerControl
		/// later changes that padding to 30.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlContainer = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// pnlContainer
			// 
			this.pnlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlContainer.Location = new System.Drawing.Point(0, 20);
			this.pnlContainer.Name = "pnlContainer";
			this.pnlContainer.Size = new System.Drawing.Size(462, 182);
			this.pnlContainer.TabIndex = 0;
			this.pnlContainer.Visible = false;
			// 
			// MotionHiddenContainer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pnlContainer);
			this.Name = "MotionHiddenContainer";
			this.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
			this.Size = new System.Drawing.Size(462, 202);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
