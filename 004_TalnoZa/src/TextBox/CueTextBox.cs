/*
 * Extends the WinForms text box to draw a placeholder ("cue") when its text is empty or
 * whitespace, and turns Enter in a single-line box into a move to the next control. A standard
 * text box does not route its drawing through OnPaint, so WndProc calls OnPaint after each
 * WM_PAINT. PaintCue then draws the cue into an off-screen buffer sized to the client area and
 * copies it onto the control. The buffer is rebuilt when the client size or the cue text changes,
 * and released on dispose.
 */
namespace TalnoZa.TextBox
{
    using System.Drawing;
    using System.Windows.Forms;

    using TalnoZa.Extensions;

    /// <summary>
    /// CueTextBox class
    /// </summary>
    public class CueTextBox : System.Windows.Forms.TextBox
    {
        /// <summary>
        /// Defines the default Windows message for the paint process
        /// </summary>
        private const int _WM_PAINT = 15;

        /// <summary>
        /// Holds the text for the Cue
        /// </summary>
        private string _cue;

        /// <summary>
        /// Holds the old rectangle and is used for testing the size change
        /// </summary>
        private Rectangle _oldRect;

        /// <summary>
        /// Holds the buffered graphics
        /// </summary>
        private BufferedGraphics _bufferedGraphics;

        /// <summary>
        /// CueTextBox Constructor
        /// </summary>
        public CueTextBox()
            : base()
        {
            // Enforces painting of the client region when the
            // control is resized
            this.SetStyle(ControlStyles.ResizeRedraw, true);
        }

        /// <summary>
        /// Defines the default Cue text
        /// </summary>
        /// <value>the cue text</value>
        public string Cue
        {
            get
            {
                return _cue;
            }

            set
            {
                if (_cue != value)
                {
                    _cue = value;
                    // Dropping the buffer forces the next paint to allocate a fresh, cleared one,
                    // so no trace of the old cue remains.
                    DisposeBufferedGraphics();
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Disposes the buffered graphics
        /// </summary>
        private void DisposeBufferedGraphics()
        {
            if (_bufferedGraphics != null)
            {
                _bufferedGraphics.Dispose();
                _bufferedGraphics = null;
            }
        }

        /// <summary>
        /// Paints the cue using the specified graphics and the 
        /// rectangle.
        /// </summary>
        /// <param name="g">graphics object</param>
        /// <param name="rect">rectangle object</param>
        private void PaintCue(Graphics g, Rectangle rect)
        {
            // Check if the control is not containing any text
            if (IsEmpty(Text) && _cue != null)
            {
                // Allocation happens only here, so the buffer exists only after the first paint
                // with empty text and a non-null cue.
                UpdateBufferedGraphics(g);
                // The cue is always drawn at 8 points in the control's font family, whatever the
                // control's own font size.
                Font _font = new Font(Font.FontFamily, 8,
                 FontStyle.Regular, GraphicsUnit.Point);
                StringFormat _stringFormat = new StringFormat();
                // Single-line boxes center the cue vertically in the layout rectangle; multiline
                // boxes leave it at the top.
                if (!Multiline) _stringFormat.LineAlignment = StringAlignment.Center;
                // One range spanning the whole cue makes MeasureCharacterRanges return the region
                // covered by the cue's glyphs.
                _stringFormat.SetMeasurableCharacterRanges(
                    new CharacterRange[] 
                     {new CharacterRange(0,_cue.Length)});

                // Define the color of the cue string
                Color _color = Focused ? 
                    Color.FromKnownColor(KnownColor.Highlight) :
                    Color.DimGray;

                // Loop through all the regions and create the new 
                // background
                foreach (Region _rgn in g.MeasureCharacterRanges(_cue,
                    _font, rect, _stringFormat))
                {
                    // Draw the modified background for the Cue
                    _bufferedGraphics.Graphics.FillRegion(
                        new SolidBrush(BackColor), _rgn);
                }

                // Draw the string
                _bufferedGraphics.Graphics.DrawString(_cue, _font,
                    new SolidBrush(_color), rect, _stringFormat);
                // Render copies the whole buffer onto the control, including the background
                // cleared at allocation.
                _bufferedGraphics.Render(g);
            }
        }

        /// <summary>
        /// Updates the buffered graphics
        /// </summary>
        /// <param name="g">graphics object</param>
        private void UpdateBufferedGraphics(Graphics g)
        {
            // ClientRectangle is compared with the one recorded at allocation, so a resize
            // produces a new buffer, and ResizeRedraw, set in the constructor, triggers the
            // repaint.
            if (_oldRect != ClientRectangle || _bufferedGraphics == null)
            {
                DisposeBufferedGraphics();
                _bufferedGraphics =
                 BufferedGraphicsManager.Current.Allocate(
                    g, ClientRectangle);
                _bufferedGraphics.Graphics.PrepareHQGraphics();
                _bufferedGraphics.Graphics.Clear(BackColor);
                _oldRect = ClientRectangle;
            }
        }

        /// <summary>
        /// Checks if a text is empty
        /// </summary>
        /// <param name="text">text string</param>
        /// <returns>true, if empty, else otherwise</returns>
        private bool IsEmpty(string text)
        {
            // IsNullOrWhiteSpace already covers null and empty, so whitespace-only text such as "
            // " also shows the cue.
            if (string.IsNullOrEmpty(text) ||
                string.IsNullOrWhiteSpace(text))
                return true;
            return false;
        }

        /// <summary>
        /// Paints the cue when resized
        /// </summary>
        /// <param name="e">paint event args</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // When called from WndProc the clip rectangle is the whole client area, so the cue is
            // laid out across the full box.
            Rectangle rect = e.ClipRectangle;
            PaintCue(g, rect);
        }

        protected override void OnEnter(System.EventArgs e)
        {
            base.OnEnter(e);
            // Selecting everything on entry lets typing replace the existing value in single-line
            // boxes.
            if (!this.Multiline)
                this.SelectAll();
        }

        /// <summary>
        /// Disposes the buffered graphics if active
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The buffer is released after the base class, and whether disposing is true or false.
            DisposeBufferedGraphics();
        }

        /// <summary>
        /// Processes Windows messages. 
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // WM_PAINT only occurs when the text in the edit control
            // is drawn or redrawn, the method PaintCue draw
            // the cue string additionally only when the text in the
            // edit control is empty

            if (!this.ReadOnly)
            {
                // Read-only boxes skip the Enter handling and pass every message to the base
                // class.
                switch ((Win32.WindowMessages)m.Msg)
                {
                    case Win32.WindowMessages.WM_KEYDOWN:
                        Keys ledown = (Keys)m.WParam;
                        // Returning here keeps the Enter key-down message from reaching the base
                        // class.
                        if (ledown == Keys.Return)
                        {
                            if (!this.Multiline)
                            {
                                // BeginInvoke defers the focus move until the current message has
                                // been handled. SelectNextControl moves forward among tab stops,
                                // including nested controls, without wrapping past the last one.
                                this.BeginInvoke(new System.Action(() =>
                                {
                                    var form = this.FindForm();
                                    if (form != null)
                                        form.SelectNextControl(this, true, true, true, false);
                                }));
                            }

                            return;
                        }

                        break;

                    case Win32.WindowMessages.WM_CHAR:
                        Keys le = (Keys)m.WParam;
                        // For WM_CHAR the WParam is the character code, and a carriage return has
                        // the same value as Keys.Return, so single-line boxes never receive the
                        // Enter character.
                        if (le == Keys.Return && !this.Multiline)
                            return;
                        break;
                }
            }

            base.WndProc(ref m);
            // The base class paints the text first; the cue is then drawn over it with a Graphics
            // for the window that is disposed straight after.
            if (m.Msg == _WM_PAINT)
                using (Graphics g = Graphics.FromHwnd(m.HWnd))
                    OnPaint(new PaintEventArgs(g, ClientRectangle));
        }
    }
}
