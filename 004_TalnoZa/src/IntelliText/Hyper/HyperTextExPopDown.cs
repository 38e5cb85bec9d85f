/*
 * Borderless, topmost pop-down window hosting a HyperTextExList that fills the area above a bottom
 * panel, and passing scrolling, selection and results on to it. Its State is mirrored into the
 * list on every change.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TalnoZa.IntelliText.Hyper
{
    public class HyperTextExPopDown : Form
    {
        #region Atributos

        /// <summary>
        /// Kept in step with the list's State by ChangeState.
        /// </summary>
        private PopDownStates mobjState;
        private IContainer components;
        private Panel pnlBottom;
        private HyperTextExList htExItemsList;

        #endregion

        #region Construtores

        public HyperTextExPopDown()
        {
            InitializeComponent();

            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        #endregion

        #region Propriedades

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

        /// <summary>
        /// Pushes the state down; the list repaints only if its own state differs.
        /// </summary>
        private void ChangeState(PopDownStates newState)
        {
            mobjState = newState;
            htExItemsList.State = mobjState;
        }

        #endregion

        #region Processamento da Msg Paint

        /// <summary>
        /// Draws a 1 px silver frame in the 1 px padding around the children, following
        /// e.ClipRectangle, the area being repainted. Width and Height drop by 1 because
        /// DrawRectangle's outline spans Width + 1 pixels.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Rectangle rectControl = e.ClipRectangle;
            rectControl.Width--;
            rectControl.Height--;

            e.Graphics.DrawRectangle(new Pen(Color.Silver), rectControl);
        }

        /// <summary>
        /// Draws a border on the panel's top side, separating it from the list.
        /// </summary>
        private void pnlBottom_Paint(object sender, PaintEventArgs e)
        {
            CaldazoUtils.DrawBorder(pnlBottom, e.Graphics, Border3DSide.Top);
        }

        #endregion

        #region Métodos de Controle Global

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

        /// <summary>
        /// Setting Result already switches the list to ShowResults; setting the form's State
        /// afterwards brings the form's own field in line, and its push down to the list is then a
        /// no-op.
        /// </summary>
        public void ShowResults(IntelliTextResult result)
        {
            htExItemsList.Result = result;

            State = PopDownStates.ShowResults;
        }

        #endregion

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
            pnlBottom = new Panel();
            htExItemsList = new HyperTextExList();
            SuspendLayout();
            // 
            // pnlBottom
            // 
            pnlBottom.Dock = DockStyle.Bottom;
            pnlBottom.Location = new Point(1, 218);
            pnlBottom.Name = "pnlBottom";
            pnlBottom.Size = new Size(406, 27);
            pnlBottom.TabIndex = 0;
            pnlBottom.Paint += new PaintEventHandler(pnlBottom_Paint);
            // 
            // htExItemsList
            // 
            htExItemsList.Dock = DockStyle.Fill;
            htExItemsList.Location = new Point(1, 1);
            htExItemsList.Name = "htExItemsList";
            htExItemsList.Result = null;
            htExItemsList.Size = new Size(406, 217);
            htExItemsList.State = PopDownStates.None;
            htExItemsList.TabIndex = 1;
            // 
            // HyperTextExPopDown
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(408, 246);
            ControlBox = false;
            Controls.Add(htExItemsList);
            Controls.Add(pnlBottom);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "HyperTextExPopDown";
            Padding = new Padding(1);        
            ShowInTaskbar = false;
            TopMost = true;
            ResumeLayout(false);
        }
        #endregion
    }
}
