/*
 * Provides a hidden helper form that lives on an AsynchronousAction's STA thread and turns each
 * Execute into one worker-thread run. Execute posts the start of a new thread to this form's
 * message loop. That thread calls the action's Func, then posts Return, followed by clearing Busy,
 * to the Owner control or to the manager's MainForm. Terminate waits for the current worker, then
 * posts Close, which ends the Application.Run hosting this form.
 */
namespace TalnoZa.Asynchronous
{
    using System;
    using System.Threading;
    using System.Windows.Forms;

    public class AsyncronousForm : Form
    {
        private readonly ManualResetEvent _manualResetEvent;
        /// <summary>
        /// The action last passed to Execute; AsyncProcess reads its Func, Return, Owner and flags.
        /// </summary>
        private AsynchronousAction _asyncAction;
        private Thread _thread;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The reset event is only stored here; the action sets it from HandleCreated. A 1x1 size,
        /// zero opacity and no taskbar entry keep the form out of sight.
        /// </summary>
        public AsyncronousForm(ManualResetEvent manualResetEvent)
        {
            InitializeComponent();
            Text = string.Empty;
            Application.DoEvents();
            ShowInTaskbar = false;
            this.Visible = false;
            Opacity = 0;
            Width = 1;
            Height = 1;

            _manualResetEvent = manualResetEvent;
        }

        private void AsyncProcess()
        {
            // IsRunning is checked before and after Func so a terminated action delivers nothing;
            // in that case Busy is left set.
            if (!_asyncAction.IsRunning) return;

            object ret = null;
            try
            {
                ret = _asyncAction.Func();

                if (!_asyncAction.IsRunning) return;

                // With no Return callback, the else branch clears Busy at once on this worker
                // thread.
                if (_asyncAction.Return != null)
                {
                    Application.DoEvents();

                    if (_asyncAction.Owner == null)
                    {
                        // Busy is cleared only after Return runs on the UI thread, so the manager
                        // cannot hand this action out again mid-callback.
                        _asyncAction.Manager.MainForm.BeginInvoke(new Action(() =>
                        {
                            _asyncAction.Return(ret);
                            _asyncAction.Busy = false;
                        }));
                    }
                    else
                    {
                        _asyncAction.Owner.BeginInvoke(new Action(() =>
                        {
                            _asyncAction.Return(ret);
                            _asyncAction.Busy = false;
                        }));
                    }
                }
                else
                {
                    _asyncAction.Busy = false;
                }
            }
            catch (Exception)
            {
                // Return is posted to the target UI thread, and nothing is delivered once the
                // action has been terminated. ret is still null if func itself threw.
                try
                {
                    if (_asyncAction.IsRunning && _asyncAction.Return != null)
                    {
                        Action deliver = () =>
                        {
                            _asyncAction.Return(ret);
                            _asyncAction.Busy = false;
                        };
                        if (_asyncAction.Owner == null)
                            _asyncAction.Manager.MainForm.BeginInvoke(deliver);
                        else
                            _asyncAction.Owner.BeginInvoke(deliver);
                        return;
                    }
                }
                catch (Exception)
                {
                }
                // Reached when no delivery was posted or posting itself failed; clearing Busy
                // makes the action reusable.
                _asyncAction.Busy = false;
            }
        }

        public void Execute(AsynchronousAction asyncAction)
        {
            _asyncAction = asyncAction;
            // Each call gets a fresh thread, kept so Terminate can join the most recent one.
            _thread = new Thread(AsyncProcess);

            try
            {
                Application.DoEvents();
                // BeginInvoke throws if this form has no handle; the catch then reports null to
                // Return on the caller's thread, ignoring its exceptions, and clears Busy.
                BeginInvoke(new Action(() => _thread.Start()));
            }
            catch (Exception)
            {
                try
                {
                    try
                    {
                        _asyncAction.Return(null);
                    }
                    catch (Exception)
                    {
                    }
                }
                finally
                {
                    _asyncAction.Busy = false;
                }
            }
        }

        /// <summary>
        /// Reapplies the hidden state when the form loads under Application.Run.
        /// </summary>
        private void AsyncronousForm_Load(object sender, EventArgs e)
        {
            Application.DoEvents();
            this.Visible = false;
            Opacity = 0;
            Width = 1;
            Height = 1;
        }

        internal void Terminate()
        {
            if (_thread != null && _thread.IsAlive)
            {
                // Waits up to 5 seconds for the worker, then aborts it.
                if (!_thread.Join(TimeSpan.FromSeconds(5)))
                {
                    _thread.Abort();
                }
            }

            // Terminate runs on another thread, so Close is posted to the form's own thread;
            // closing it ends Application.Run and lets the STA thread exit.
            BeginInvoke(new Action(Close));
        }

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // AsyncronousForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1, 1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AsyncronousForm";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "AsyncronousForm";
            this.Load += new System.EventHandler(this.AsyncronousForm_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
