namespace TalnoZa.MeldelixText.NotificationStates
{
  partial class InProgressControl
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label lblInProgress;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.lblInProgress = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // lblInProgress
      // 
      this.lblInProgress.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblInProgress.ForeColor = System.Drawing.SystemColors.GrayText;
      this.lblInProgress.Location = new System.Drawing.Point(0, 0);
      this.lblInProgress.Name = "lblInProgress";
      this.lblInProgress.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
      this.lblInProgress.Size = new System.Drawing.Size(200, 22);
      this.lblInProgress.TabIndex = 0;
      this.lblInProgress.Text = "Pesquisando...";
      this.lblInProgress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // InProgressControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Info;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.lblInProgress);
      this.Name = "InProgressControl";
      this.Size = new System.Drawing.Size(200, 22);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
