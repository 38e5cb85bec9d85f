/*
 * Draws a notice bar with an icon, message text, clickable inline links and a close button, and
 * slides it up into place when it becomes visible. Setting Message strips the tags from the text;
 * each link tag is replaced by its text attribute and recorded with its position. Each paint
 * measures those positions to store each link's bounds. The mouse handlers use the stored bounds
 * to find the link under the cursor and raise LinkClicked, and they hide the control from the
 * close button or the context menu. A timer moves the drawing offset mintYPos toward zero in
 * shrinking steps.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TalnoZa.Security;

namespace TalnoZa.Messages
{
    public partial class MessageControl : UserControl
    {
        #region Message Parser

        /// <summary>
        /// One link: its name and text from the tag, the start and length of its text in the
        /// stripped message, and the bounds set by the last paint.
        /// </summary>
        class LinkDescriptor
        {
            string mstrName;
            string mstrText;
            int mintIndex;
            int mintLength;

            public LinkDescriptor(string name, string text, int index, int length)
            {
                mstrText = text;
                mstrName = name;
                mintIndex = index;
                mintLength = length;
            }

            /// <summary>
            /// Stays empty until DrawMessage runs, so FindLinkDescriptor finds no link before the
            /// first paint.
            /// </summary>
            RectangleF mobjBounds = RectangleF.Empty;
            public RectangleF Bounds
            {
                get { return mobjBounds; }
                set { mobjBounds = value; }
            }

            public string Name
            {
                get { return mstrName; }
            }

            public string Text
            {
                get { return mstrText; }
            }

            public int Index
            {
                get { return mintIndex; }
            }

            public int Length
            {
                get { return mintLength; }
            }
        }

        /// <summary>
        /// Matches a tag such as &lt;link name=a text='b'&gt;: a name of letters and digits
        /// followed by at least one more character before the closing bracket. Closing tags like
        /// &lt;/link&gt; never match, because the slash cannot follow the opening bracket.
        /// </summary>
        static Regex mobjTagRegex = new Regex(@"\<[\s]*(?<tagName>[a-zA-Z0-9]+)(?<tagContent>[^\>]+)\>",
          RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Reads key=value pairs whose value is double-quoted, single-quoted, or a bare run ending
        /// at whitespace or a closing bracket.
        /// </summary>
        static Regex mobjKeyValueRegex = new Regex(@"[\s]*(?<key>[a-zA-Z0-9]+)[\s]*=[\s]*(?:""(?<value>[^""]*)""|'(?<value>[^']*)'|(?<value>[^\s\>]+))",
          RegexOptions.IgnoreCase | RegexOptions.Compiled);
        #endregion

        public enum EnumMessageTypes
        {
            Error,
            Warning,
            Info
        }

        #region Events

        public event LinkEventHandler LinkClicked;
        #endregion
        /// <summary>
        /// Filled only by the Message setter; each paint updates the Bounds of its entries.
        /// </summary>
        List<LinkDescriptor> mobjLinkList = new List<LinkDescriptor>();
        /// <summary>
        /// The message with every tag removed and link text spliced in. This is the text that gets
        /// drawn, and link indexes point into it.
        /// </summary>
        string mstrInternalMessage = string.Empty;
        string mstrMessage = string.Empty;
        public MessageControl()
        {
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        #region Properties

        Image mobjImage = null;

        public Image MsgImage
        {
            get { return mobjImage; }
            set
            {
                mobjImage = value;
                Invalidate();
            }
        }

        public string Message
        {
            get { return mstrMessage; }
            set
            {
                // The guard compares the new value with the stripped text. Reassigning an
                // unchanged message that contains tags therefore parses it again, while an
                // unchanged plain message is skipped.
                if (mstrInternalMessage != value)
                {
                    mstrMessage = value;
                    mstrInternalMessage = value;

                    mobjLinkList.Clear();

                    Match mobjCurrMatch = null;

                    // Each pass matches the first tag left in the text and removes it, so the loop
                    // ends once no tag remains. Example: "Click <link name=go text='here'> now"
                    // becomes "Click here now", with a link at index 6 of length 4.
                    while ((mobjCurrMatch = mobjTagRegex.Match(mstrInternalMessage)).Success)
                    {
                        string tagName = mobjCurrMatch.Groups["tagName"].Value;
                        string tagContent = mobjCurrMatch.Groups["tagContent"].Value;

                        mstrInternalMessage = mstrInternalMessage.Remove(mobjCurrMatch.Index, mobjCurrMatch.Length);

                        // Tags with any other name are removed and nothing is put in their place.
                        if (tagName.ToLower() == "link")
                        {
                            NameValueCollection objCol = new NameValueCollection();

                            foreach (Match mobjCurrKeyMatch in mobjKeyValueRegex.Matches(tagContent))
                            {
                                string key = mobjCurrKeyMatch.Groups["key"].Value;
                                string val = mobjCurrKeyMatch.Groups["value"].Value;

                                // NameValueCollection keys compare case-insensitively, and a
                                // repeated key keeps its last value.
                                objCol[key] = val;
                            }

                            string strLinkText = objCol["text"] ?? string.Empty;
                            // Without a name attribute the name stays null, and LinkArgs then
                            // carries null.
                            string strLinkName = objCol["name"];

                            mstrInternalMessage = mstrInternalMessage.Insert(mobjCurrMatch.Index, strLinkText);
                            LinkDescriptor objDesc = new LinkDescriptor(strLinkName, strLinkText, mobjCurrMatch.Index, strLinkText.Length);

                            mobjLinkList.Add(objDesc);
                        }

                    }

                    Invalidate();
                }

            }
        }

        public EnumMessageTypes MsgType { get; set; }
        #endregion

        #region Private functions

        /// <summary>
        /// The background is the full control size moved down by mintYPos; the animation shrinks
        /// that offset to zero.
        /// </summary>
        Rectangle GetBackRect()
        {
            return new Rectangle(new Point(0, mintYPos), Size);
        }

        /// <summary>
        /// Leaves 22 pixels on the left for the image and 20 on the right for the close button.
        /// Example: at 504 by 70 the message rectangle starts at x 22 and is 504 - 22 - 20 = 462
        /// wide.
        /// </summary>
        Rectangle GetMsgRect(Rectangle backRect)
        {
            Rectangle objFinalRectangle = backRect;
            objFinalRectangle.Offset(22, 0);
            objFinalRectangle.Intersect(backRect);
            objFinalRectangle.Width -= 20;

            return objFinalRectangle;
        }

        Rectangle GetImgRect(Rectangle backRect)
        {
            Rectangle objRect = backRect;
            objRect.Width = 20;
            return objRect;
        }

        Rectangle GetCloseBtnRect(Rectangle backRect)
        {
            return new Rectangle(backRect.Right - 20, backRect.Top + 4, 16, 16);
        }

        StringFormat CreateStringFormat()
        {
            return new StringFormat()
              {
                  LineAlignment = StringAlignment.Center,
                  Trimming = StringTrimming.EllipsisCharacter
              };
        }

        /// <summary>
        /// Tests the cursor position, in client coordinates, against the bounds from the last
        /// paint; the first link containing it wins.
        /// </summary>
        LinkDescriptor FindLinkDescriptor()
        {
            foreach (LinkDescriptor objCurrDesc in mobjLinkList)
            {
                if (objCurrDesc.Bounds.Contains(PointToClient(Cursor.Position)))
                {
                    return objCurrDesc;
                }
            }

            return null;
        }
        #endregion

        #region Overridden OnPaint

        void DrawImage(Graphics g, Rectangle rect)
        {

            if (mobjImage != null)
            {
                // Centres the image in the 20-pixel strip. A 16 by 16 image in a 20 by 70 strip at
                // y 0 lands at (2, 27).
                Rectangle objImgRect = new Rectangle(new Point(rect.Left + (rect.Width - mobjImage.Size.Width) / 2,
                  rect.Top + (rect.Height - mobjImage.Size.Height) / 2),
                  mobjImage.Size);

                g.DrawImage(mobjImage, objImgRect);
            }

        }

        void DrawMessage(Graphics g, Rectangle rect)
        {
            StringFormat objStrFormat = CreateStringFormat();

            RectangleF finalRect = rect.ToRectangleF();
            Color strTextColor = Color.FromKnownColor(KnownColor.InfoText);

            // The whole text is drawn first, then each link is painted over its own range.
            g.DrawString(mstrInternalMessage, Font, new SolidBrush(strTextColor), finalRect, objStrFormat);

            foreach (LinkDescriptor objCurrDesc in mobjLinkList)
            {
                CharacterRange[] arrRanges = { new CharacterRange(objCurrDesc.Index, objCurrDesc.Length) };

                objStrFormat.SetMeasurableCharacterRanges(arrRanges);
                // Measures only this link's range, using the same rectangle and format as the full
                // text, so the box lines up with the characters already drawn.
                RectangleF objRect = g.MeasureCharacterRanges(mstrInternalMessage, Font, finalRect, objStrFormat)[0].GetBounds(g);
                KnownColor strLinkBgColor = KnownColor.Info;

                if (MsgType == EnumMessageTypes.Error)
                {
                    strLinkBgColor = KnownColor.MistyRose;
                }

                // The box grows 4 pixels sideways and 2 vertically and is filled with the
                // background colour, covering the plain text underneath. It is then kept as the
                // link's hit area.
                objRect.Inflate(4, 2);
                g.FillRectangle(new SolidBrush(Color.FromKnownColor(strLinkBgColor)), objRect);

                objCurrDesc.Bounds = objRect;

                Color strLinkForeColor = Color.Blue;

                // The link is drawn purple while the left button is held over it, and blue
                // otherwise.
                if (mblnIsMousePressed && objRect.Contains(PointToClient(Cursor.Position)))
                {
                    strLinkForeColor = Color.Purple;
                }

                g.DrawString(objCurrDesc.Text, new Font(Font, FontStyle.Underline), new SolidBrush(strLinkForeColor), objRect, objStrFormat);

            }
        }

        /// <summary>
        /// Error messages use MistyRose; Warning and Info both use the Info system colour.
        /// </summary>
        void DrawBackground(Graphics g, Rectangle rect)
        {
            Color strBgColor = Color.FromKnownColor(KnownColor.Info);

            if (MsgType == EnumMessageTypes.Error)
            {
                strBgColor = Color.FromKnownColor(KnownColor.MistyRose);
            }
            g.FillRectangle(new SolidBrush(strBgColor), rect);

            ControlPaint.DrawBorder3D(g, rect, Border3DStyle.Raised, Border3DSide.Top);
        }

        void DrawCloseButton(Graphics g, Rectangle rect)
        {
            Rectangle objRect = rect;

            ButtonState objBtnState = ButtonState.Flat;

            // Drawn pushed only while the left button is down and the cursor is over the button.
            if (objRect.Contains(PointToClient(Cursor.Position)) && mblnIsMousePressed)
            {
                objBtnState |= ButtonState.Pushed;
            }

            ControlPaint.DrawCaptionButton(g, rect, CaptionButton.Close, objBtnState);
        }
        #endregion

        /// <summary>
        /// By default the control hides itself. Hiding also resets the slide, so the next show
        /// animates from the bottom.
        /// </summary>
        protected virtual void OnCloseButtonClicked()
        {
            Hide();
        }


        #region User Interaction

        int mintStep;
        int mintYPos;
        /// <summary>
        /// The fraction of the remaining step removed on each tick.
        /// </summary>
        private const double GROWN_TAX = 0.5;

        protected override void OnPaint(PaintEventArgs e)
        {
            // Outside the designer, painting throws unless Registration.Instance.IsValid is true.
            if (!DesignMode && !Registration.Instance.IsValid)
                throw new InvalidProgramException();

            base.OnPaint(e);

            Rectangle backRect = GetBackRect();

            // Drawing order matters: the background comes first, then the text and links, with the
            // image and close button on top.
            DrawBackground(e.Graphics, backRect);
            DrawMessage(e.Graphics, GetMsgRect(backRect));
            DrawImage(e.Graphics, GetImgRect(backRect));
            DrawCloseButton(e.Graphics, GetCloseBtnRect(backRect));
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Becoming visible starts the slide. Hiding stops the timer and moves the content one
            // full height down, with mintStep reset to Height. Before the first hide both values
            // are 0, so the first tick stops the timer without moving anything.
            if (Visible)
            {
                tmrMotion.Start();
            }
            else
            {
                ResetMotion();
                mintYPos = Height;
            }
        }

        bool mblnIsMousePressed = false;

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (FindLinkDescriptor() != null)
            {
                Cursor = Cursors.Hand;
            }
            else
            {
                Cursor = Cursors.Default;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                // The pressed state changes how links and the close button are drawn, so each
                // change repaints.
                mblnIsMousePressed = true;
                Invalidate();
            }

            if (e.Button == MouseButtons.Right)
            {
                // A right click opens the context menu, whose single item closes the bar like the
                // close button.
                ctxMenu.Show(Cursor.Position.X, Cursor.Position.Y);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Left)
            {
                mblnIsMousePressed = false;
                Invalidate();
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // Link clicks and close-button clicks are checked independently of each other.
            LinkDescriptor objDesc = FindLinkDescriptor();

            if (objDesc != null)
            {
                if (LinkClicked != null)
                {
                    LinkClicked(this, new LinkArgs(objDesc.Name, objDesc.Text));
                }
            }


            if (GetCloseBtnRect(GetBackRect()).Contains(PointToClient(Cursor.Position)))
            {
                OnCloseButtonClicked();
            }

        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            Cursor = Cursors.Default;
            Invalidate();
        }

        void ResetMotion()
        {
            tmrMotion.Stop();
            mintStep = Height;
        }

        /// <summary>
        /// Each tick removes half of the remaining step and moves the offset up by what is left.
        /// With Height 70 after a hide, the steps run 35, 18, 9, 5 and 3, reaching offset 0 on the
        /// fifth tick. Later ticks hold it at 0 until the increment rounds to 0 and ResetMotion
        /// stops the timer.
        /// </summary>
        private void tmrMotion_Tick(object sender, EventArgs e)
        {
            int increment = (int)(GROWN_TAX * mintStep);

            mintStep -= increment;
            mintYPos -= mintStep;

            if (mintYPos < 0)
            {
                mintYPos = 0;
            }

            if (increment == 0)
            {
                ResetMotion();
            }

            Invalidate();
        }

        private void fecharToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OnCloseButtonClicked();
        }
        #endregion

    }


    /// <summary>
    /// Event data for LinkClicked: the link's name attribute and its display text.
    /// </summary>
    public class LinkArgs : EventArgs
    {
        string mstrLinkName;
        string mstrLinkText;

        public LinkArgs(string linkName, string linkText)
        {
            mstrLinkName = linkName;
            mstrLinkText = linkText;
        }

        public string LinkText
        {
            get { return mstrLinkText; }
            set { mstrLinkText = value; }
        }

        public string LinkName
        {
            get { return mstrLinkName; }
        }
    }
}
