/*
 * A masked text box that shows a drop-down of suggestions for what has been typed. Keystrokes are
 * handled in WndProc: each accepted character stops a one-second timer, and a check queued on
 * key-down restarts it while text is present. When the timer fires, the current text goes to a
 * thread-pool search against the model, and results are posted back to the UI thread with
 * BeginInvoke. Each new search marks the previous SearchController cancelled, so stale results are
 * dropped. Events of the owner form, hooked on the first Enter, keep the pop-down placed under the
 * box and hide or restore it as activation moves between windows.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TalnoZa.IntelliText.Hyper;

namespace TalnoZa.IntelliText.Hyper
{
    public class HyperTextBoxEx : MaskedTextBox
    {
        /// <summary>
        /// When true, WM_CHAR drops every character that is neither a digit nor a control
        /// character.
        /// </summary>
        bool mblnAcceptOnlyNumbers;
        HyperTextExPopDown mobjPopDown = new HyperTextExPopDown();
        /// <summary>
        /// SearchAsync queries this model from a pool thread.
        /// </summary>
        IntelliTextModel mobjIntelliTextModel = new IntelliTextModelTest();
        /// <summary>
        /// Found on the first Enter; its Activated, Deactivate and Move events are subscribed there
        /// once.
        /// </summary>
        Form mobjOwnerForm;
        /// <summary>
        /// True between OnEnter and OnLeave; the owner-activated handler reshows the pop-down only
        /// while it is set.
        /// </summary>
        bool mblnIsEntered;
        /// <summary>
        /// Set when the owner form lost activation while this box or the pop-down had focus; the
        /// Activated handler reshows the pop-down only in that case.
        /// </summary>
        bool mblnPopDownDeactivated;
        /// <summary>
        /// Whether ShowPopDown has shown the pop-down, so Show and Hide run once per change.
        /// </summary>
        bool mblnIsPopDown;
        /// <summary>
        /// Follows the pop-down's own Activated and Deactivate events, telling the owner-deactivate
        /// handler that focus moved into the pop-down rather than elsewhere.
        /// </summary>
        bool mblnIsPopDownActive;

        /// <summary>
        /// The latest search; each timer tick flags it cancelled before replacing it.
        /// </summary>
        SearchController mobjSearchController;
        /// <summary>
        /// A one-shot timer for the pause after typing: started by the queued key-down check and
        /// stopped by characters, Delete and its own tick.
        /// </summary>
        Timer mobjWaitTypingTimer;
        System.ComponentModel.IContainer components;

        int SEARCH_ITEMS_LENGTH = 50;// maximal number of values to show
        /// <summary>
        /// This property hides the base MaxLength, so the limit is enforced only by the WM_CHAR
        /// check in WndProc; int.MaxValue leaves typing unlimited.
        /// </summary>
        int miMaxLength = int.MaxValue;

        [System.ComponentModel.Browsable(true)]
        public int MaxLength
        {
            get { return miMaxLength; }
            set { miMaxLength = value; }
        }

        [System.ComponentModel.Browsable(true)]
        public bool AcceptOnlyNumbers
        {
            get { return mblnAcceptOnlyNumbers; }
            set { mblnAcceptOnlyNumbers = value; }
        }

        /// <summary>
        /// The timer is created stopped with a 1000 ms interval; only WndProc starts it.
        /// </summary>
        public HyperTextBoxEx()
        {
            InitializeComponent();

            mobjWaitTypingTimer = new Timer();
            mobjWaitTypingTimer.Tick += new EventHandler(mobjWaitTypingTimer_Tick);
            mobjWaitTypingTimer.Interval = 1000;

            mobjPopDown.Activated += new EventHandler(mobjPopDown_Activated);
            mobjPopDown.Deactivate += new EventHandler(mobjPopDown_Deactivate);
        }

        void mobjPopDown_Activated(object sender, EventArgs e)
        {
            mblnIsPopDownActive = true;
        }

        void mobjPopDown_Deactivate(object sender, EventArgs e)
        {
            mblnIsPopDownActive = false;
        }

        /// <summary>
        /// Runs on the UI thread. Example: type "ab", pause one second, then type "c" and pause
        /// again; the second tick cancels the "ab" controller, so if its results arrive late they
        /// are not shown.
        /// </summary>
        void mobjWaitTypingTimer_Tick(object sender, EventArgs e)
        {
            mobjPopDown.State = PopDownStates.WaitForSearch;
            mobjWaitTypingTimer.Stop();

            if (mobjSearchController != null)
            {
                mobjSearchController.Cancelled = true;
            }

            // Text is read here on the UI thread because SearchAsync runs on a pool thread.
            string strSearchText = Text;

            mobjSearchController = new SearchController(strSearchText);
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(SearchAsync), mobjSearchController);
        }

        /// <summary>
        /// Runs on a thread-pool thread; the first check skips the model query when a newer tick
        /// has already cancelled this search.
        /// </summary>
        void SearchAsync(object state)
        {
            SearchController search = (SearchController)state;
            if(search.Cancelled)
            {
                return;
            }

            // Example: typing "Mi" queries the model with offset 0, count 50 and "Mi".
            IntelliTextResult result = mobjIntelliTextModel.Select(0, SEARCH_ITEMS_LENGTH, search.SearchText);

            search.SearchResult = result;
            // Results are posted only if this search was not cancelled meanwhile; BeginInvoke
            // throws InvalidOperationException when the control has no handle.
            lock (search)
            {
                if (!search.Cancelled)
                {
                    try
                    {
                        BeginInvoke(new System.Threading.WaitCallback(ShowSearchResults), search);
                    }
                    catch (InvalidOperationException)
                    {
                        // The control was disposed or lost its handle; the result is no longer needed.
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke from SearchAsync.
        /// </summary>
        void ShowSearchResults(object state)
        {
            SearchController search = (SearchController)state;
            mobjPopDown.ShowResults(search.SearchResult);
        }

        /// <summary>
        /// Places the pop-down just below the box, same width, in screen coordinates; only while
        /// shown. Example: a 120×20 box gives a pop-down 120 wide and 120 tall, since its height is
        /// Height + 100.
        /// </summary>
        void UpdatePopDownPosition()
        {
            if (mblnIsPopDown)
            {
                Rectangle rectClient = RectangleToScreen(new Rectangle(0, Height, Width, Height + 100));

                mobjPopDown.SetBounds(rectClient.X, rectClient.Y, rectClient.Width, rectClient.Height, BoundsSpecified.All);
            }
        }

        /// <summary>
        /// Deactivate is unhooked around Show and Focus so the activation changes these calls cause
        /// do not run the owner-deactivate logic and hide the new pop-down; resetState false keeps
        /// the pop-down's current state.
        /// </summary>
        void ShowPopDown(bool resetState)
        {
            if (!mblnIsPopDown)
            {
                if(mobjOwnerForm != null)
                {
                    mobjOwnerForm.Deactivate -= new EventHandler(mobjOwnerForm_Deactivate);
                }
                if (resetState)
                {
                    mobjPopDown.State = PopDownStates.None;
				}

                mobjPopDown.Show();

                // Make sure to update position _after_ Show, so Handle is created
                try
                {
                    BeginInvoke((MethodInvoker)delegate
                    {
                        UpdatePopDownPosition();
                    });
                }
                catch
                { }

                // Takes keyboard focus back from the newly shown pop-down so typing continues in
                // this box.
                Focus();
                if (mobjOwnerForm != null)
                {
                    mobjOwnerForm.Deactivate += new EventHandler(mobjOwnerForm_Deactivate);
                }

                mblnIsPopDown = true;
            }
        }

        void HidePopDown()
        {
            if (mblnIsPopDown)
            {
                mobjPopDown.Hide();
                mblnIsPopDown = false;
            }
        }

        /// <summary>
        /// Because mobjOwnerForm stays set after the first Enter, the owner form's handlers are
        /// added only once.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            mblnIsEntered = true;
            if (mobjOwnerForm == null)
            {
                mobjOwnerForm = FindForm();

                mobjOwnerForm.Activated += new EventHandler(mobjOwnerForm_Activated);
                mobjOwnerForm.Deactivate += new EventHandler(mobjOwnerForm_Deactivate);
                mobjOwnerForm.Move += new EventHandler(mobjOwnerForm_Move);
            }
        }

        void mobjOwnerForm_Move(object sender, EventArgs e)
        {
            UpdatePopDownPosition();
        }

        /// <summary>
        /// Records where focus was, then defers the decision with BeginInvoke until the pop-down's
        /// own Activated event has had a chance to set mblnIsPopDownActive: focus returns to this
        /// box if the pop-down took activation, otherwise the pop-down is hidden.
        /// </summary>
        void mobjOwnerForm_Deactivate(object sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                try
                {
                    mblnPopDownDeactivated = false;
                    if (Focused || mobjPopDown.Focused)
                    {
                        mblnPopDownDeactivated = true;
                    }

                    BeginInvoke((MethodInvoker)delegate
                    {
                        if (!IsDisposed)
                        {
                            if (mblnIsPopDownActive)
                            {
                                // Problem: Wenn ich im DropDown auf den Scrollbar gehe und dort auf der Maus runterdrücke,
                                //             wird ein Deactivate auf das MainForm ausgelöst, was ich ständig wieder aktiv setzen muss.
                                Focus();
                            }
                            else
                            {
                                HidePopDown();
                            }
                        }
                    }, this, EventArgs.Empty);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// On re-activation of the owner form, the pop-down reappears without resetting its state,
        /// but only if focus was on the box or pop-down when the form lost activation, the box is
        /// editable and still entered.
        /// </summary>
        void mobjOwnerForm_Activated(object sender, EventArgs e)
        {
            if (!IsDisposed)
            {
                try
                {
                    BeginInvoke((MethodInvoker)delegate
                    {
                        if (!IsDisposed)
                        {
                            if (mblnPopDownDeactivated && !ReadOnly && mblnIsEntered)
                            {
                                ShowPopDown(false);
                            }
                        }
                    }, this, EventArgs.Empty);
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Leaving the box always hides the pop-down and stops the Activated handler from reshowing
        /// it.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            mblnIsEntered = false;
            HidePopDown();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        /// <summary>
        /// A positive delta scrolls the pop-down up; zero or negative scrolls it down.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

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
        /// Intercepts raw key messages before base processing; each early return swallows the
        /// message so the base text box never sees it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            Win32.WindowMessages wm = (Win32.WindowMessages)m.Msg;
            switch (wm)
            {
                // The first switch decides whether the pop-down is shown; the second handles
                // navigation keys.
                case Win32.WindowMessages.WM_KEYDOWN:

                    switch ((Keys)m.WParam)
                    {
                        case Keys.Escape:
                            HidePopDown();
                            break;

                        // Delete produces no WM_CHAR, so the state reset that WM_CHAR does is done
                        // here.
                        case Keys.Delete:
                            mobjPopDown.State = PopDownStates.WaitForTyping;
                            mobjWaitTypingTimer.Stop();
                            break;

                        // Back and Return do not show the pop-down; Back still reaches WM_CHAR
                        // later.
                        case Keys.Back:
                            break;

                        case Keys.Return:
                            break;

                        // Any other key, including arrows and Tab, shows the pop-down with its
                        // state reset; the queued check runs after the key is processed and hides
                        // it again if the text is blank.
                        default:
                            BeginInvoke((MethodInvoker)delegate
                            {
                                if (string.IsNullOrEmpty(Text.Trim()))
                                {
                                    HidePopDown();
                                }
                            });
                            ShowPopDown(true);
                            break;
                    }

                    // Navigation keys act on the pop-down after the message is handled and return,
                    // so the caret does not move with Up, Down, Page Up or Page Down.
                    switch ((Keys)m.WParam)
                    {
                        case Keys.Up:
                            BeginInvoke((MethodInvoker)delegate
                            {
                                if (Enabled && !ReadOnly && mobjPopDown.Visible)
                                {
                                    mobjPopDown.SelectionUp();
                                }
                            });
                            return;

                        case Keys.Down:
                            BeginInvoke((MethodInvoker)delegate
                            {
                                if (Enabled && !ReadOnly && mobjPopDown.Visible)
                                {
                                    mobjPopDown.SelectionDown();
                                }
                            });
                            return;

                        case Keys.Prior:
                            BeginInvoke((MethodInvoker)delegate
                            {
                                if (Enabled && !ReadOnly && mobjPopDown.Visible)
                                {
                                    mobjPopDown.PageUp();
                                }
                            });
                            return;

                        case Keys.Next:
                            BeginInvoke((MethodInvoker)delegate
                            {
                                if (Enabled && !ReadOnly && mobjPopDown.Visible)
                                {
                                    mobjPopDown.PageDown();
                                }
                            });
                            return;

                        case Keys.Tab:
                        case Keys.Return:
                            // Springe zwei Eingabefelder vorwärts - da er durch den Wndproc nach hinten weggesprungen ist.
                            Parent.SelectNextControl(this, true, true, true, true);
                            Parent.SelectNextControl(this, true, true, true, true);
                            return;
                    }
                    // Runs after the key has changed the text: starts the timer when text exists
                    // and the pop-down waits for typing, or hides the pop-down when the box is
                    // empty.
                    BeginInvoke((MethodInvoker)delegate
                    {
                        if (this.TextLength > 0)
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
                    });

                    break;

                case Win32.WindowMessages.WM_CHAR:
                    if ((Keys)m.WParam == Keys.Return)
                    {
                        // no "blink" so skip
                        return;
                    }

                    // Only printable characters count against the limit. Example: with MaxLength 5
                    // and five characters typed, a letter is dropped but Backspace passes.
                    if (!char.IsControl((char)m.WParam))
                    {
                        if (this.TextLength >= miMaxLength)
                        {
                            // Cancel char add
                            return;
                        }
                    }

                    if (mblnAcceptOnlyNumbers)
                    {
                        // Control characters such as Back pass, so deleting still works in
                        // numbers-only mode.
                        if (!char.IsNumber((char)m.WParam) && !char.IsControl((char)m.WParam))
                        {
                            // Cancel char add
                            return;
                        }
                    }

                    // An accepted character stops the timer so no search runs mid-word; the queued
                    // key-down check restarts it.
                    mobjPopDown.State = PopDownStates.WaitForTyping;
                    mobjWaitTypingTimer.Stop();
                    break;
            }

            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Passes the text snapshot, the result and the cancel flag between the UI thread and the
        /// pool thread, and also serves as the lock object.
        /// </summary>
        sealed class SearchController
        {
            bool mblnCancelled;
            IntelliTextResult mobjSearchResult;
            string msSearchText = String.Empty;

            public SearchController(string searchText)
            {
                msSearchText = searchText;
            }

            public IntelliTextResult SearchResult
            {
                get { return mobjSearchResult; }
                set { mobjSearchResult = value; }
            }

            public string SearchText
            {
                get { return msSearchText; }
            }

            public bool Cancelled
            {
                get { return mblnCancelled; }
                set { mblnCancelled = value; }
            }
        }
    }
}
