/*
 * Draws a horizontal row of captioned image buttons, centred in the control, that grow under the
 * mouse, and raises ButtonClick on left-button releases. Each button is paired by index with a
 * GrowAnimateHelper holding its current square size, between 32 and 64 pixels. Any change to the
 * Buttons collection re-syncs the helper count. Mouse movement tells the hovered helper to grow
 * and the others to shrink, and starts a 30 ms timer. Each tick steps every helper and repaints,
 * and the timer stops once all have settled. Painting and hit testing share the centred layout
 * from GetRectangles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TalnoZa.Buttons
{
    /// <summary>
    /// Signature for ButtonClick, whose arguments carry the clicked button.
    /// </summary>
    public delegate void LengthenButtonEventHandler(object sender, LengthenButtonEventArgs e);

    public class LengthenButtonBar : UserControl
    {
        #region Constants

        /// <summary>
        /// Horizontal gap in pixels between neighbouring button rectangles.
        /// </summary>
        private const int BUTTON_SPACE = 20;

        /// <summary>
        /// Index returned when a point lies over no button.
        /// </summary>
        private const int NONE = -1;

        #endregion

        #region Private Fields

        private Collection<LengthenButton> mobjButtons = new Collection<LengthenButton>();

        /// <summary>
        /// Helper i belongs to button i; only the count is kept in step, so helpers are matched by
        /// position, not by button.
        /// </summary>
        private List<GrowAnimateHelper> mobjAnimationHelperList = new List<GrowAnimateHelper>();

        #endregion

        #region Controls

        private System.Windows.Forms.Timer tmrAnimation;

        private System.ComponentModel.IContainer components;

        #endregion

        #region Public Fields

        public event LengthenButtonEventHandler ButtonClick;

        #endregion

        #region Contructors

        public LengthenButtonBar()
        {
            InitializeComponent();

            // Double-buffered user painting avoids flicker from the 30 ms repaints, and
            // ResizeRedraw re-centres the row whenever the control is resized.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            // All five collection notifications lead to the same re-sync, so whichever one the
            // collection raises keeps the two lists aligned.
            mobjButtons.OnClearCompleteEvent += new Collection<LengthenButton>.ClearHandler(
                mobjButtons_OnClearCompleteEvent);
            mobjButtons.OnCollectionChanged += new Collection<LengthenButton>.ColectionChangedHandler(
                mobjButtons_OnCollectionChanged);
            mobjButtons.OnInsertCompleteEvent += new Collection<LengthenButton>.InsertHandler(
                mobjButtons_OnInsertCompleteEvent);
            mobjButtons.OnRemoveCompleteEvent += new Collection<LengthenButton>.RemoveHandler(
                mobjButtons_OnRemoveCompleteEvent);
            mobjButtons.OnSetCompleteEvent += new Collection<LengthenButton>.SetHandler(
                mobjButtons_OnSetCompleteEvent);
        }

        private void mobjButtons_OnSetCompleteEvent(int index, object oldValue, object newValue)
        {
            this.UpdateAnimationHelperList();
        }

        private void mobjButtons_OnRemoveCompleteEvent(int index, object value)
        {
            this.UpdateAnimationHelperList();
        }

        private void mobjButtons_OnInsertCompleteEvent(int index, object value)
        {
            this.UpdateAnimationHelperList();
        }

        private void mobjButtons_OnCollectionChanged(Collection<LengthenButton>.CollectionEvents colEv, int index,
                                                     object oldValue, object newValue)
        {
            this.UpdateAnimationHelperList();
        }

        private void mobjButtons_OnClearCompleteEvent()
        {
            this.UpdateAnimationHelperList();
        }

        #endregion

        #region Public Properties

        public Collection<LengthenButton> Buttons
        {
            get { return mobjButtons; }
        }

        #endregion

        /// <summary>
        /// Adds fresh 32-pixel helpers or drops helpers from the end until the counts match; with 3
        /// helpers and 5 buttons it adds 2, and with 5 and 2 it removes the last 3. Removing a
        /// middle button therefore drops the last helper, and each later button takes over its
        /// previous neighbour's size.
        /// </summary>
        private void UpdateAnimationHelperList()
        {
            while (mobjAnimationHelperList.Count != mobjButtons.Count)
            {
                if (mobjAnimationHelperList.Count > mobjButtons.Count)
                {
                    mobjAnimationHelperList.RemoveAt(mobjAnimationHelperList.Count - 1);
                }
                else if (mobjAnimationHelperList.Count < mobjButtons.Count)
                {
                    mobjAnimationHelperList.Add(new GrowAnimateHelper());
                }
            }

            this.Invalidate();
        }

        /// <summary>
        /// Lays the helpers' squares out left to right, centred. Sizes 32 and 64 in a 440-pixel bar
        /// give a total of 32+20+64 = 116 and a start X of (440-116)/2 = 162, so the X values are
        /// 162 and 214; Y stays at the helpers' 0. With no buttons an empty array is returned.
        /// </summary>
        private Rectangle[] GetRectangles()
        {
            List<Rectangle> lobjRectangleList = new List<Rectangle>();

            int lintWidth = 0;

            // Calculate Size
            foreach (GrowAnimateHelper lobjHelper in mobjAnimationHelperList)
            {
                lobjRectangleList.Add(lobjHelper.ClientRectangle);

                lintWidth += lobjHelper.ClientRectangle.Width + BUTTON_SPACE;
            }

            // Removes the gap added after the last button.
            lintWidth -= BUTTON_SPACE;

            // Offset X
            int lintLocationX = (this.Width - lintWidth)/2;

            for (int lintInd = 0; lintInd < lobjRectangleList.Count; lintInd++)
            {
                Rectangle lobjRect = lobjRectangleList[lintInd];
                lobjRect.X = lintLocationX;
                // Rectangle is a struct, so the adjusted copy must be stored back into the list.
                lobjRectangleList[lintInd] = lobjRect;
                lintLocationX += lobjRect.Width + BUTTON_SPACE;
            }

            return lobjRectangleList.ToArray();
        }

        /// <summary>
        /// The caption box starts at the image rectangle's bottom, has the same height and is
        /// widened 10 pixels per side. NoClip lets longer text spill past it. The font is bold only
        /// once the helper is fully grown, not while it is growing.
        /// </summary>
        private void DrawButtonText(GrowAnimateHelper animateHelper, LengthenButton lengthenButton, Graphics g,
                                    Rectangle rect)
        {
            Rectangle lobjRect = rect;
            lobjRect.Y = rect.Bottom;

            lobjRect.Inflate(10, 0);

            StringFormat lobjStringFormat = new StringFormat();
            lobjStringFormat.Alignment = StringAlignment.Center;
            lobjStringFormat.LineAlignment = StringAlignment.Near;
            lobjStringFormat.Trimming = StringTrimming.None;
            lobjStringFormat.FormatFlags = StringFormatFlags.NoClip;

            Font lobjFont = null;
            if (animateHelper.IsGrowed)
            {
                lobjFont = new Font(this.Font, FontStyle.Bold);
            }
            else
            {
                lobjFont = this.Font;
            }

            g.DrawString(lengthenButton.Text,
                         lobjFont,
                         new SolidBrush(Color.Black),
                         lobjRect.Rectangle2RectangleF(),
                         lobjStringFormat);
        }

        /// <summary>
        /// Fits the picture inside rect, keeping its aspect ratio, then centres it. A 100x50
        /// picture in a 64x64 square has width ratio 2, so its height becomes 64*0.5 = 32 and Y is
        /// offset by (64-32)/2 = 16. A 50x100 picture gets width 32 instead, and a square one fills
        /// the square. Picture must be set.
        /// </summary>
        private void DrawButtonImage(LengthenButton lengthenButton, Graphics g, Rectangle rect)
        {
            float lblnImageWidth = ((float) lengthenButton.Picture.Width/(float) lengthenButton.Picture.Height);
            float lblnImageHeight = ((float) lengthenButton.Picture.Height/(float) lengthenButton.Picture.Width);

            // Adjust Proportion
            Rectangle lobjDestRect = rect;
            if (lblnImageWidth <= 1)
            {
                lobjDestRect.Width = (int) (rect.Height*lblnImageWidth);
            }
            else if (lblnImageHeight <= 1)
            {
                lobjDestRect.Height = (int) (rect.Width*lblnImageHeight);
            }

            // Center Image
            lobjDestRect.X = rect.X + ((rect.Width - lobjDestRect.Width)/2);
            lobjDestRect.Y = rect.Y + ((rect.Height - lobjDestRect.Height)/2);

            g.DrawImage(lengthenButton.Picture,
                        lobjDestRect,
                        0, 0,
                        lengthenButton.Picture.Width, lengthenButton.Picture.Height,
                        GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Returns the index of the first button whose laid-out rectangle contains location, or
        /// NONE; it relies on the helper list having one rectangle per button.
        /// </summary>
        private int GetLengthenButtonOverLocation(Point location)
        {
            Rectangle[] larrRectangles = GetRectangles();

            for (int lintInd = 0; lintInd < mobjButtons.Count; lintInd++)
            {
                if (location.HitTest(larrRectangles[lintInd]))
                {
                    return lintInd;
                }
            }

            return NONE;
        }

        #region Eventos

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            e.Graphics.FillRectangle(new SolidBrush(this.BackColor), this.ClientRectangle);
            Rectangle[] larrRecs = GetRectangles();

            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

            // Loops by button count and indexes both arrays, which stay the same length after
            // UpdateAnimationHelperList.
            for (int lintInd = 0; lintInd < mobjButtons.Count; lintInd++)
            {
                Rectangle lobjRec = larrRecs[lintInd];

                DrawButtonImage(mobjButtons[lintInd], e.Graphics, lobjRec);
                DrawButtonText(mobjAnimationHelperList[lintInd], mobjButtons[lintInd], e.Graphics, lobjRec);
            }
        }

        /// <summary>
        /// On every move, each helper is set to grow or shrink by whether the cursor is inside its
        /// current rectangle, and the timer is restarted; Grow and Shrink ignore calls that change
        /// nothing.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            Rectangle[] larrRecs = GetRectangles();

            for (int lintInd = 0; lintInd < larrRecs.Length; lintInd++)
            {
                if (e.Location.HitTest(larrRecs[lintInd]))
                {
                    mobjAnimationHelperList[lintInd].Grow();
                }
                else
                {
                    mobjAnimationHelperList[lintInd].Shrink();
                }
            }

            tmrAnimation.Start();
        }

        /// <summary>
        /// Leaving the control shrinks every button back toward 32 pixels.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            foreach (GrowAnimateHelper lobjHelper in mobjAnimationHelperList)
            {
                lobjHelper.Shrink();
            }

            tmrAnimation.Start();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Only a left-button release over a button raises ButtonClick; other mouse buttons and
            // empty space do nothing.
            switch (e.Button)
            {
                case MouseButtons.Left:
                    int lintIndexClick = this.GetLengthenButtonOverLocation(e.Location);

                    if (lintIndexClick != NONE)
                    {
                        LengthenButton lobjButton = mobjButtons[lintIndexClick];
                        if (ButtonClick != null)
                        {
                            ButtonClick(this, new LengthenButtonEventArgs(lobjButton));
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Steps every helper once per 30 ms tick; the timer stops when none is still animating,
        /// and the final Invalidate paints the settled sizes.
        /// </summary>
        private void tmrAnimation_Tick(object sender, EventArgs e)
        {
            bool lblnAnimating = false;
            foreach (GrowAnimateHelper lobjHelper in mobjAnimationHelperList)
            {
                lobjHelper.UpdateAnimation();
                if (lobjHelper.IsAnimating)
                {
                    lblnAnimating = true;
                }
            }

            if (!lblnAnimating)
            {
                tmrAnimation.Stop();
            }

            this.Invalidate();
        }

        #endregion

        #region Class GrowAnimateHelper

        /// <summary>
        /// Per-button size state machine: Shrinked and Growed are at rest, while Growing and
        /// Shrinking change the size geometrically on each UpdateAnimation call.
        /// </summary>
        private class GrowAnimateHelper
        {
            #region Constants

            private const float MIN_DIMENSION_SIZE = 32f;
            private const float MAX_DIMENSION_SIZE = 64f;
            /// <summary>
            /// Per-tick multipliers. Growing from 32 gives 38.4, 46.08 and 55.3, then 66.4 clamped
            /// to 64. Shrinking from 64 gives 51.2, 40.96 and 32.8, then 26.2 clamped to 32. Either
            /// direction settles after 4 ticks, about 120 ms at 30 ms per tick.
            /// </summary>
            private const float GROW_PROGRESSION = 1.2f;
            private const float SHRINK_PROGRESSION = 0.8f;

            #endregion

            #region Private Type

            private enum GrowStates
            {
                Shrinked,
                Growing,
                Growed,
                Shrinking
            }

            #endregion

            #region Private Fields

            /// <summary>
            /// Starts as Shrinked, the enum's first value, matching the 32-pixel starting
            /// dimension.
            /// </summary>
            private GrowStates mobjAnimateState;
            private Rectangle mobjRectangle = Rectangle.Empty;
            private float mfltDimension = MIN_DIMENSION_SIZE;

            #endregion

            #region Constructor

            public GrowAnimateHelper()
            {
                UpdateRectangle();
            }

            #endregion

            #region Public Properties

            public bool IsAnimating
            {
                get
                {
                    switch (mobjAnimateState)
                    {
                        case GrowStates.Shrinked:
                        case GrowStates.Growed:
                            return false;
                        default:
                            return true;
                    }
                }
            }

            public bool IsGrowed
            {
                get { return (mobjAnimateState == GrowStates.Growed); }
            }

            public bool IsShrinked
            {
                get { return (mobjAnimateState == GrowStates.Shrinked); }
            }

            public Rectangle ClientRectangle
            {
                get { return mobjRectangle; }
            }

            #endregion

            #region Private Methods

            private void UpdateRectangle()
            {
                // The size is truncated to whole pixels, so 38.4 becomes 38; the position stays
                // 0,0 and the bar moves copies of it.
                mobjRectangle = new Rectangle(0, 0, (int) mfltDimension, (int) mfltDimension);
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Only starts growing from Shrinked or Shrinking; calls while Growing or Growed change
            /// nothing.
            /// </summary>
            public void Grow()
            {
                switch (mobjAnimateState)
                {
                    case GrowStates.Shrinked:
                    case GrowStates.Shrinking:
                        mobjAnimateState = GrowStates.Growing;
                        break;
                }
            }

            /// <summary>
            /// A Shrinked helper stays Shrinked, so moving over empty space does not restart the
            /// animation.
            /// </summary>
            public void Shrink()
            {
                switch (mobjAnimateState)
                {
                    case GrowStates.Growing:
                    case GrowStates.Growed:
                    case GrowStates.Shrinking:
                        mobjAnimateState = GrowStates.Shrinking;
                        break;
                }
            }

            /// <summary>
            /// Does nothing in the two resting states.
            /// </summary>
            public void UpdateAnimation()
            {
                switch (mobjAnimateState)
                {
                    case GrowStates.Growing:
                        mfltDimension *= GROW_PROGRESSION;
                        if (mfltDimension >= MAX_DIMENSION_SIZE)
                        {
                            mfltDimension = MAX_DIMENSION_SIZE;
                            mobjAnimateState = GrowStates.Growed;
                        }
                        UpdateRectangle();
                        break;

                    case GrowStates.Shrinking:
                        mfltDimension *= SHRINK_PROGRESSION;
                        if (mfltDimension <= MIN_DIMENSION_SIZE)
                        {
                            mfltDimension = MIN_DIMENSION_SIZE;
                            mobjAnimateState = GrowStates.Shrinked;
                        }
                        UpdateRectangle();
                        break;
                }
            }

            #endregion
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes the animation timer created in it.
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
            this.components = new System.ComponentModel.Container();
            this.tmrAnimation = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // tmrAnimation
            // 
            this.tmrAnimation.Interval = 30;
            this.tmrAnimation.Tick += new System.EventHandler(this.tmrAnimation_Tick);
            // 
            // LengthenButtonBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LengthenButtonBar";
            this.Size = new System.Drawing.Size(440, 67);
            this.ResumeLayout(false);
        }

        #endregion
    }

    public class LengthenButtonEventArgs : EventArgs
    {
        private LengthenButton mobjButton;

        public LengthenButtonEventArgs(LengthenButton button)
        {
            // A null button is rejected, so Button is never null.
            if (button == null) throw new ArgumentNullException("button");
            mobjButton = button;
        }

        #region Public Properties

        public LengthenButton Button
        {
            get { return mobjButton; }
        }

        #endregion
    }
}
