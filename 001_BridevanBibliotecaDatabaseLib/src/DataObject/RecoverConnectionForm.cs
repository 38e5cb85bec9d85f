/*
 * The window RecoverConnection shows on its own thread while it waits for the database to come
 * back: a top-most message with no control box and one button. Pressing the button closes the
 * form, which ends Application.Run there and clears _formOpened, so the polling loop stops.
 * Whether recovery then counts as a success rests on one more reachability check.
 */
using System;
using System.Threading;
using System.Net.Sockets;
using System.Windows.Forms;

namespace Bridevan.Biblioteca.DatabaseLib.DataObject
{
    /// <summary>
    /// Class that shows the connection form.
    /// </summary>
    public class RecoverConnectionForm : Form
    {
        private readonly RecoverConnection _recoverConnection;
        private readonly AutoResetEvent autoResetEvent = new AutoResetEvent(false);
        private ConnectionMessageHandle _messageHandle;

        private System.ComponentModel.IContainer components;
        private Button button1;
        private Label label1;
        private System.Windows.Forms.Timer timerClose;

        private delegate void DelegateClose();

        public RecoverConnectionForm(RecoverConnection recoverConnection)
        {
            InitializeComponent();

            this._recoverConnection = recoverConnection;
            CenterToScreen();
        }

        /// <summary>
        /// Closes the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            timerClose.Stop();

            if (_messageHandle != null)
            {
                _messageHandle.IsRunning = false;
            }

            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout; the button is the only way for the user to close the window.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.button1 = new Button();
            this.label1 = new Label();
            this.timerClose = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(149, 67);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(160, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Abandonar o programa";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(61, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(355, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Sua conexão com o banco de dados foi perdida. Aguarde um momento ...";
            // 
            // timerClose
            // 
            this.timerClose.Interval = 500;
            // 
            // RecoverConnectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 135);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RecoverConnectionForm";
            this.ShowIcon = false;
            this.Text = "Conexão perdida";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
