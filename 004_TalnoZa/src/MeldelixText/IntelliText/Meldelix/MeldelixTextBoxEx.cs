/*
 * Extends a masked text box with a type-ahead drop-down. Keys arriving through WndProc mark the
 * drop-down as waiting for typing and stop a one-second Windows Forms timer, and a deferred check
 * starts it again while text is present, so a search begins once typing pauses. Each tick hands
 * the text to a new SearchController, flags the previous one cancelled so its late result is
 * dropped, and runs the query on a thread-pool thread whose result is posted back to the UI thread
 * with BeginInvoke. The drop-down opens on ordinary keys and closes on Escape, on leaving the box
 * or when the text is empty. Owner-form events, hooked on first entry, keep it positioned and
 * decide whether to hide or restore it when focus moves between the form and the drop-down.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;

namespace TalnoZa.MeldelixText.IntelliText.Meldelix
{
    public class MeldelixTextBoxEx:MaskedTextBox
    {
        #region Local classes
        /// <summary>
        /// Holds one search's text, its result and a cancel flag; the UI thread sets Cancelled when
        /// a newer search starts, and SearchAsync reads it before querying and again before posting
        /// the result.
        /// </summary>
        private class SearchController
        {
            private bool mblnCancelled = false;
            private IntelliTextResult mobjSearchResult = null;
            private string msSearchText = string.Empty;

            public SearchController(string searchText)
            {
                msSearchText = searchText;
            }

            #region Public properties
            public IntelliTextResult SearchResult
            {
                get { return mobjSearchResult; }
                set { mobjSearchResult = value; }
            }

            public string SearchText
            {
                get { return msSearchText;  }                
            }

            public bool Cancelled
            {
                get { return mblnCancelled; }
                set { mblnCancelled = value; }
            }
            #endregion        
        }
        #endregion
        
        #region Private Members
        /// <summary>
        /// Row count requested per search, passed as the length argument to Select with offset 0.
        /// </summary>
        private int SEARCH_ITEMS_LENGTH = 50;
        private MeldelixTextExPopDown mobjPopDown = new MeldelixTextExPopDown();
        /// <summary>
        /// The model is always this IntelliTextModelTest instance; nothing in this class replaces
        /// it.
        /// </summary>
        private IntelliTextModel mobjIntelliTextModel = new IntelliTextModelTest();
        /// <summary>
        /// Checked only in the WM_CHAR handling of WndProc; int.MaxValue means no limit. It is a
        /// separate field from the base control's own length setting.
        /// </summary>
        private int miMaxLength = int.MaxValue;
        #region Members
        private bool mblnAcceptOnlyNumbers = false;
        /// <summary>
        /// Captured on first OnEnter; its Activated, Deactivate and Move events are hooked once at
        /// that point.
        /// </summary>
        private Form mobjOwnerForm = null;
        private bool mblnIsEntered = false;
        /// <summary>
        /// Set when the owner form deactivates while this box or the drop-down has focus, so the
        /// owner's Activated handler knows to reopen the drop-down.
        /// </summary>
        private bool mblnPopDownDeactivated = false;
        /// <summary>
        /// Tracks whether this control has shown the drop-down, so ShowPopDown and HidePopDown act
        /// only on a real change of state.
        /// </summary>
        private bool mblnIsPopDown = false;
        /// <summary>
        /// Mirrors the drop-down form's own activation, updated by its Activated and Deactivate
        /// events.
        /// </summary>
        private bool mblnIsPopDownActive = false;
        private System.ComponentModel.IContainer components;
        #endregion
       
        #region Searching members
        /// <summary>
        /// The latest search; each tick flags it cancelled before replacing it.
        /// </summary>
        private SearchController mobjSearchController = null;
        private System.Windows.Forms.Timer mobjWaitTypingTimer;
        #endregion
        #endregion
        #region Public Members
        [System.ComponentModel.Browsable(true)]
        public int MaxLength
        {
            get { return miMaxLength; }
            set { miMaxLength = value; }
        }

        [System.ComponentModel.Browsable(true)]
        public bool AcceptOnlyNumbers
        {
            get { return mblnAcceptOnlyNumbers;}
            set { mblnAcceptOnlyNumbers = value;}
        }
        #endregion
        #region Constructors
        public MeldelixTextBoxEx() 
        {
            InitializeComponent();
            // A Windows Forms timer raises Tick on the UI thread; 1000 ms is the pause after
            // typing before a search starts.
            mobjWaitTypingTimer = new System.Windows.Forms.Timer();
            mobjWaitTypingTimer.Tick += new EventHandler(mobjWaitTypingTimer_Tick);
            mobjWaitTypingTimer.Interval = 1000;
            mobjPopDown.Activated += new EventHandler(mobjPopDown_Activated);
            mobjPopDown.Deactivate += new EventHandler(mobjPopDown_Deactivate);
        }
		#endregion
        #region Control events
        private void mobjPopDown_Activated(object sender, EventArgs e)
        {
            mblnIsPopDownActive = true;
        }

        private void mobjPopDown_Deactivate(object sender, EventArgs e)
        {
            mblnIsPopDownActive = false;
        }

        private void mobjWaitTypingTimer_Tick(object sender, EventArgs e)
        {
           
            mobjPopDown.State = PopDownStates.WaitForSearch;
            // Stopped so it fires once per pause; the next key restarts it.
            mobjWaitTypingTimer.Stop();
            
            if (mobjSearchController != null)
            {
                mobjSearchController.Cancelled = true;
            }
            // Text is read here on the UI thread; the worker only sees the copy held in the
            // controller.
            string text = Text;
            mobjSearchController = new SearchController(text);
            ThreadPool.QueueUserWorkItem(new WaitCallback(SearchAsync), mobjSearchController);          
        }

        
        /// <summary>
        /// Runs on a thread-pool thread. Cancellation is checked before the model query and again
        /// afterwards, because a newer tick may cancel this controller while Select runs; only an
        /// uncancelled result for a control that is not disposed is posted back.
        /// </summary>
        private void SearchAsync(object state)
        {
            SearchController sc = (SearchController)state;
            if (sc.Cancelled)
            {
                return;
            }
            IntelliTextResult result = mobjIntelliTextModel.Select(0, SEARCH_ITEMS_LENGTH, sc.SearchText);
            sc.SearchResult = result;
            lock (sc)
            {
                if (!sc.Cancelled && !IsDisposed)
                {
                    try
                    {
                        // BeginInvoke moves the display onto the UI thread; the two catches drop
                        // the post when the control is disposed or its handle is gone between the
                        // check and the call.
                        this.BeginInvoke(new WaitCallback(ShowSearchResults), sc);
                    }
                    catch (ObjectDisposedException) { }
                    catch (InvalidOperationException) { }
                }
            }           
        }
        #endregion

        /// <summary>
        /// Runs on the UI thread, posted by SearchAsync.
        /// </summary>
        private void ShowSearchResults(object state)
        {
            SearchController sc = (SearchController)state;
            
            mobjPopDown.ShowResults(sc.SearchResult);

        }

        private void UpdatePopDownPosition()
        {
            if (mblnIsPopDown)
            {
                // Places the drop-down below the box at the same width and Height + 100 tall in
                // screen coordinates; e.g. a 200×20 box gives a 200×120 drop-down starting at its
                // bottom-left corner.
                Rectangle r = this.RectangleToScreen(new Rectangle(0, this.Height, this.Width, this.Height + 100));
                mobjPopDown.SetBounds(r.X, r.Y, r.Width, r.Height, BoundsSpecified.All);
            }
        }

        /// <summary>
        /// resetState clears the drop-down state to None; key presses pass true, while reactivation
        /// of the owner form passes false to keep the previous state.
        /// </summary>
        private void ShowPopDown(bool resetState)
        {
            if (!mblnIsPopDown)
            {
                if (mobjOwnerForm != null)
                {
                    // The owner's Deactivate handler is detached while the drop-down is shown and
                    // focus is taken back, so a Deactivate raised in that span does not run the
                    // handler that may hide it; it is reattached afterwards.
                    mobjOwnerForm.Deactivate -= new EventHandler(mobjOwnerForm_Deactivate);
                }
                if (resetState)
                {
                    mobjPopDown.State = PopDownStates.None;
                }
                mobjPopDown.Show();
                try
                {
                    // Positioning is deferred until after this method returns, by which time
                    // mblnIsPopDown is already true, as UpdatePopDownPosition requires.
                    this.BeginInvoke(new MethodInvoker(() => UpdatePopDownPosition()));
                }
                catch { }
                // Focus returns to the text box so typing continues here while the drop-down is
                // open.
                this.Focus();
                if (mobjOwnerForm != null)
                {
                    mobjOwnerForm.Deactivate += new EventHandler(mobjOwnerForm_Deactivate);
                }

                mblnIsPopDown = true;
            }
        }

        private void HidePopDown()
        {            
            if (mblnIsPopDown)
            {                
                mobjPopDown.Hide();                
                mblnIsPopDown = false;
            }
        }


        #region Overrided methods
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);           
            mblnIsEntered = true;

            // Owner-form events are subscribed only on the first entry, so they are never attached
            // twice.
            if (mobjOwnerForm == null)
            {
                mobjOwnerForm = this.FindForm();
                mobjOwnerForm.Activated += new EventHandler(mobjOwnerForm_Activated);
                mobjOwnerForm.Deactivate += new EventHandler(mobjOwnerForm_Deactivate);
                mobjOwnerForm.Move += new EventHandler(mobjOwnerForm_Move);
            }
        }

        private void mobjOwnerForm_Move(object sender, EventArgs e)
        {
            UpdatePopDownPosition();
        }

        /// <summary>
        /// Records whether focus was in this box or the drop-down when the owner lost activation.
        /// The final decision is deferred so that, if the drop-down form is the one being
        /// activated, its Activated event has set mblnIsPopDownActive first; then focus stays here,
        /// otherwise the drop-down is hidden.
        /// </summary>
        private void mobjOwnerForm_Deactivate(object sender, EventArgs e)
        {
            if(!IsDisposed)
            {
                try
                {
                    mblnPopDownDeactivated = false;
                    if (Focused || mobjPopDown.Focused)
                    {
                        mblnPopDownDeactivated = true;
                    }
                    this.BeginInvoke(new MethodInvoker(() => 
                    { 
                        if(!IsDisposed)
                        {
                            if (mblnIsPopDownActive)
                            {
                                Focus();
                            }
                            else
                            {
                                HidePopDown();
                            }
                        }
                    }), new Object[] { this, EventArgs.Empty });
                }
                catch { }
            }
        }

        /// <summary>
        /// Reopens the drop-down, keeping its state, only when it was dropped on deactivation, the
        /// box is editable and focus is still inside it.
        /// </summary>
        private void mobjOwnerForm_Activated(object sender, EventArgs e)
        {
            if(!IsDisposed)
            {
                try
                {
                    this.BeginInvoke(new MethodInvoker(() => 
                    { 
                        if(!IsDisposed && mblnPopDownDeactivated && !ReadOnly && mblnIsEntered)
                        {
                            ShowPopDown(false);
                        }
                    }), new Object[] { this, EventArgs.Empty });
                }
                catch { }
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Clearing this flag stops the owner's Activated handler from reopening the drop-down
            // after focus has left.
            mblnIsEntered = false;
            HidePopDown();           
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // A positive Delta scrolls up; zero or negative scrolls down.
            if (e.Delta > 0)
            {
                mobjPopDown.ScrollUp();
            }
            else
            {
                mobjPopDown.ScrollDown();
            }
        }

        /// <summary>
        /// Filters key messages before the base masked box sees them: return swallows a message and
        /// break passes it to base.WndProc. WM_KEYDOWN runs two switches in turn, the first for
        /// drop-down visibility and typing state, the second for navigation keys that are consumed.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            Win32.WindowMessages message = (Win32.WindowMessages)m.Msg;
            switch (message)
            {                
                case Win32.WindowMessages.WM_KEYDOWN:
                    switch (m.WParam.ToInt32())
                    {
                        case (int)Keys.Escape:
                            HidePopDown();
                            break;
                        case (int)Keys.Delete:
                            // Delete marks the drop-down as waiting and stops the timer; the
                            // second switch's default case then restarts it after the edit if text
                            // remains.
                            mobjPopDown.State = PopDownStates.WaitForTyping;
                            mobjWaitTypingTimer.Stop();
                            break;
                        // Backspace and Return neither open nor close the drop-down in this
                        // switch.
                        case (int)Keys.Back:
                                break;
                         case (int)Keys.Return:
                             break;
                        default:
                            // Any other key, arrows included, shows the drop-down at once with a
                            // reset state; the queued check runs after the key is processed and
                            // hides it again if the text is empty or only whitespace.
                            BeginInvoke(new MethodInvoker(() => 
                                { 
                                    if (string.IsNullOrEmpty(Text.Trim()))
                                    {
                                        HidePopDown();
                                    }                                  
                                }));
                            ShowPopDown(true);                              
                            break;
                    }
                    switch (m.WParam.ToInt32())
                    {                        
                        case (int)Keys.Up:
                            // Navigation is deferred and consumed: returning skips base.WndProc so
                            // the caret does not move, and the list moves only when the drop-down
                            // is visible and the box is enabled and editable.
                            BeginInvoke(new MethodInvoker(() => 
                            {                             
                                if (Enabled && !ReadOnly && mobjPopDown.Visible)
                                {
                                    mobjPopDown.SelectionUp();
                                }                                
                            }));
                            return;
                        case (int)Keys.Down:
                            BeginInvoke(new MethodInvoker(() => 
                            { 
                                
                                if (Enabled && !ReadOnly && mobjPopDown.Visible)
                                {
                                    mobjPopDown.SelectionDown();
                                }                              
                            }));
                            return;
                        case (int)Keys.Prior:
                            BeginInvoke(new MethodInvoker(() => 
                            {
                                if (Enabled && !ReadOnly && mobjPopDown.Visible)
                                {
                                    mobjPopDown.PageUp();
                                }                               
                            }));
                            return;
                        case (int)Keys.Next:
                            BeginInvoke(new MethodInvoker(() => 
                            { 
                                if (Enabled && !ReadOnly && mobjPopDown.Visible)
                                {
                                    mobjPopDown.PageDown();
                                }                               
                            }));
                            return;
                        case (int)Keys.Tab:
                        case (int)Keys.Return:
                            // Tab and Return move focus to the next control in tab order, wrapping
                            // and searching nested containers, and the key is not passed to the
                            // base control.
                            Parent.SelectNextControl(this, true, true, true, true);
                            Parent.SelectNextControl(this, true, true, true, true);
                            return;
                        default:
                            // After the key is processed, text present starts the timer only if
                            // the state is WaitForTyping (set by WM_CHAR or Delete); empty text
                            // hides the drop-down.
                            BeginInvoke(new MethodInvoker(() =>
                                {
                                    if (TextLength > 0)
                                    {
                                        if (mobjPopDown.State == PopDownStates.WaitForTyping)
                                        {
                                            mobjWaitTypingTimer.Start();
                                        }
                                    }
                                    else
                                    {
                                        HidePopDown();
                                    }                                    
                                }));
                            break;
                    }
                    break;
                case Win32.WindowMessages.WM_CHAR:
                    // Return is dropped here so the base control never receives it.
                    if (m.WParam.ToInt32() == (int)Keys.Return)
                    {
                        return;
                    }
                    if (!char.IsControl((char)m.WParam.ToInt32()))
                    {
                        // Only printable characters count against the limit, so Backspace still
                        // works at it; e.g. with MaxLength 5 and five characters a sixth letter is
                        // rejected, even when it would replace a selection.
                        if (TextLength >= miMaxLength)
                        {
                            return;
                        }
                    }

                    // char.IsNumber accepts any Unicode numeric character, not only 0 to 9.
                    if (mblnAcceptOnlyNumbers)
                    {
                        // With digits only on, control characters still pass so editing keys keep
                        // working.
                        if (!char.IsControl((char)m.WParam.ToInt32()) && !char.IsNumber((char)m.WParam.ToInt32()))
                        {
                            return;
                        }
                    }

                    // Any character that gets through marks the drop-down as waiting and stops any
                    // pending countdown; only the deferred check queued from WM_KEYDOWN starts the
                    // timer again.
                    mobjPopDown.State = PopDownStates.WaitForTyping;
                    mobjWaitTypingTimer.Stop();                   
                    break;
            }

            base.WndProc(ref m);
        }
        #endregion

        #region Dispose / Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			 this.components = new System.ComponentModel.Container();
		}
		#endregion
		#endregion        
    }
}
