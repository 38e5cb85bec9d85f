/*
 * Runs a borderless, topmost popup without a taskbar entry that hosts a MeldelixTextExList above a
 * bottom panel. Navigation calls and state changes pass straight to the list, and ShowResults
 * hands the list a result to display. A silver frame is painted inside the form's 1-pixel padding.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalnoZa.MeldelixText.IntelliText.Meldelix
{
    public class MeldelixTextExPopDown : Form
    {
        private PopDownStates mobjState;

        private IContainer components;
        private Panel pnlBottom;
        private MeldelixTextExList htExItemsList;

        public PopDownStates State
        {
            get { return mobjState; }
            set
            {
                if (mobjState != value)
                {
                    ChangeState(value);
                }
            }
        }

        public MeldelixTextExPopDown()
        {
            InitializeComponent();

            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

        }

        private void ChangeState(PopDownStates newState)
        {
            mobjState = newState;

            // The list keeps its own copy of the state, so each change is pushed to it.
            htExItemsList.State = mobjState;

        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle rect = e.ClipRectangle;
            // Shrunk by one because DrawRectangle covers width + 1 pixels.
            rect.Width--;
            rect.Height--;
            e.Graphics.DrawRectangle(new Pen(Color.Silver), rect);
        }

        private void pnlBottom_Paint(object sender, PaintEventArgs e)
        {
            CaldazoUtils.DrawBorder((System.Windows.Forms.Panel)sender, e.Graphics, Border3DSide.Top);
        }

        public void ScrollUp()
        {
            htExItemsList.ScrollUp();
        }

        public void ScrollDown()
        {
            htExItemsList.ScrollDown();
        }

        public void SelectionUp()
        {
            htExItemsList.SelectionUp();
        }

        public void SelectionDown()
        {
            htExItemsList.SelectionDown();
        }

        public void PageUp()
        {
            htExItemsList.PageUp();
        }

        public void PageDown()
        {
            htExItemsList.PageDown();
        }

        public void ShowResults(IntelliTextResult result)
        {
            // The list's Result setter already switches the list to ShowResults; setting State
            // here keeps the form's own field in step.
            htExItemsList.Result = result;
            State = PopDownStates.ShowResults;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// pnlBottom is added after the list, so it docks to the bottom first and the Fill-docked
        /// list takes the rest. Result = null runs the list's Result setter, which sets
        /// ShowResults, before State = None is applied.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.htExItemsList = new MeldelixTextExList();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(1, 218);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(406, 27);
            this.pnlBottom.TabIndex = 0;
            this.pnlBottom.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlBottom_Paint);
            // 
            // htExItemsList
            // 
            this.htExItemsList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.htExItemsList.Location = new System.Drawing.Point(1, 1);
            this.htExItemsList.Name = "htExItemsList";
            this.htExItemsList.Result = null;
            this.htExItemsList.Size = new System.Drawing.Size(406, 217);
            this.htExItemsList.State = PopDownStates.None;
            this.htExItemsList.TabIndex = 1;
            // 
            // MeldelixTextExPopDown
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(408, 246);
            this.ControlBox = false;
            this.Controls.Add(this.htExItemsList);
            this.Controls.Add(this.pnlBottom);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MeldelixTextExPopDown";
            this.Padding = new System.Windows.Forms.Padding(1);
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
