namespace Caldazo.Sngpc.App
{
    partial class DlgFeedback
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblQuestion = new System.Windows.Forms.Label();
            this.rbOk = new System.Windows.Forms.RadioButton();
            this.rbProblem = new System.Windows.Forms.RadioButton();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblQuestion
            // 
            this.lblQuestion.Location = new System.Drawing.Point(12, 12);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(360, 20);
            this.lblQuestion.TabIndex = 0;
            this.lblQuestion.Text = "Como foi o uso do programa hoje?";
            // 
            // rbOk
            // 
            this.rbOk.Image = global::Caldazo.Sngpc.App.Properties.Resources.feedback_ok;
            this.rbOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rbOk.Location = new System.Drawing.Point(15, 38);
            this.rbOk.Name = "rbOk";
            this.rbOk.Size = new System.Drawing.Size(170, 24);
            this.rbOk.TabIndex = 1;
            this.rbOk.Text = "Tudo certo";
            this.rbOk.CheckedChanged += new System.EventHandler(this.Choice_CheckedChanged);
            // 
            // rbProblem
            // 
            this.rbProblem.Image = global::Caldazo.Sngpc.App.Properties.Resources.feedback_problem;
            this.rbProblem.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rbProblem.Location = new System.Drawing.Point(200, 38);
            this.rbProblem.Name = "rbProblem";
            this.rbProblem.Size = new System.Drawing.Size(170, 24);
            this.rbProblem.TabIndex = 2;
            this.rbProblem.Text = "Tive um problema";
            this.rbProblem.CheckedChanged += new System.EventHandler(this.Choice_CheckedChanged);
            // 
            // txtComment
            // 
            this.txtComment.Location = new System.Drawing.Point(15, 70);
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.Size = new System.Drawing.Size(357, 80);
            this.txtComment.TabIndex = 3;
            // 
            // btnSend
            // 
            this.btnSend.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSend.Enabled = false;
            this.btnSend.Location = new System.Drawing.Point(206, 160);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(80, 25);
            this.btnSend.TabIndex = 4;
            this.btnSend.Text = "Enviar";
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(292, 160);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 25);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Fechar";
            // 
            // DlgFeedback
            // 
            this.AcceptButton = this.btnSend;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(384, 197);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.txtComment);
            this.Controls.Add(this.rbProblem);
            this.Controls.Add(this.rbOk);
            this.Controls.Add(this.lblQuestion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgFeedback";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Sua Opinião";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblQuestion;
        private System.Windows.Forms.RadioButton rbOk;
        private System.Windows.Forms.RadioButton rbProblem;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Button btnClose;
    }
}
