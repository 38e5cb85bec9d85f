/*
 * A Windows Forms user control that creates a ButtonsBar helper and passes its own layout, key,
 * mouse, focus and paint handling to it, re-raising the bar's confirm and cancel clicks as its own
 * events. The constructor sets the styles and then calls InitializeButtonsBar. Most overrides use
 * _buttonsBar without a null check, so that call must stay in the constructor. Only OnResize
 * guards against null, since layout can run inside InitializeComponent before the bar exists.
 */
using TalnoZa;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Queues
{
    public class InteractionButtonsBar : UserControl
    {
        private ButtonsBar _buttonsBar = null;

        public InteractionButtonsBar()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.Selectable, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.InitializeButtonsBar();
        }

        /// <summary>
        /// No separate flag is stored: setting true sets ConfirmVisible to false, and reading
        /// returns its negation.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return !this._buttonsBar.ConfirmVisible;
            }
            set
            {
                this._buttonsBar.ConfirmVisible = !value;
            }
        }
        /// <summary>
        /// The bar is given this control, and its clicks are re-raised through the On methods, so
        /// subscribers receive this control as sender, not the bar.
        /// </summary>
        private void InitializeButtonsBar()
        {
            _buttonsBar = new ButtonsBar(this);
            this._buttonsBar.ConfirmClicked += (object sender, EventArgs args) =>
            {
                this.OnConfirmClicked(args);
            };
            this._buttonsBar.CancelClicked += (object sender, EventArgs args) =>
            {
                this.OnCancelClicked(args);
            };
        }

        //Evento para el click en el bóton de confirmar
        public event EventHandler ConfirmClicked = null;

        //Evento para el click en el bóton de cancelar
        public event EventHandler CancelClicked = null;

        public void OnConfirmClicked(EventArgs e)
        {
            // Copying the delegate to a local keeps a handler removed after the null check from
            // causing a NullReferenceException.
            EventHandler eh = this.ConfirmClicked;
            if (eh != null)
                eh(this, e);
        }

        public void OnCancelClicked(EventArgs e)
        {
            EventHandler eh = this.CancelClicked;
            if (eh != null)
                eh(this, e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (this._buttonsBar != null)
            {
                // The bar keeps a fixed height of 26 and is centred vertically. At the designer
                // height of 51, Y is (51 - 26) / 2 = 12 by integer division. A client height below
                // 26 gives a negative Y.
                Size size = new Size(this.ClientSize.Width, 26);
                Point location = new Point(0, (this.ClientSize.Height - size.Height) / 2);
                this._buttonsBar.Bounds = new Rectangle(location, new Size(this.ClientSize.Width, 26));
            }
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            switch (e.KeyCode)
            {
                case Keys.Prior:
                case Keys.Up:
                // BeginInvoke defers the move until key processing ends. The arguments select the
                // previous tab stop, including nested controls, without wrapping.
                this.BeginInvoke(new Action(() => { this.FindForm()?.SelectNextControl(this, false, true, true, false); }));
                    break;
                case Keys.Left:
                    // Marking Left, Right and Enter as input keys lets the control keep them
                    // instead of letting dialog navigation consume them.
                    e.IsInputKey = true;
                    _buttonsBar.OnKeyLeft();
                    break;
                case Keys.Right:
                    e.IsInputKey = true;
                    _buttonsBar.OnKeyRight();
                    break;
                case Keys.Return:
                    e.IsInputKey = true;
                    _buttonsBar.OnKeyEnter();
                    break;
                default:
                    break;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The point is passed in this control's client coordinates, not offset by the bar's
            // Bounds.
            this._buttonsBar.OnMouseDown(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            this._buttonsBar.OnMouseMove(e.Location);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this._buttonsBar.OnMouseUp(e.Location);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Invalidate forces a repaint, so the bar's Paint call runs with the new Selected
            // value.
            this._buttonsBar.Selected = true;
            this.Invalidate();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            this._buttonsBar.Selected = false;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // These settings are applied before the bar paints, so its drawing uses them.
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            this._buttonsBar.Paint(e.Graphics);
            bool focus = this.Focused;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // InteractionButtonsBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "InteractionButtonsBar";
            this.Size = new System.Drawing.Size(631, 51);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
