namespace TalnoZa.MeldelixText.NotificationStates
{
  partial class ItemsResultsControl
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.VScrollBar vScroll;

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }

        _render.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.vScroll = new System.Windows.Forms.VScrollBar();
      this.SuspendLayout();
      // 
      // vScroll
      // 
      this.vScroll.Dock = System.Windows.Forms.DockStyle.Right;
      this.vScroll.Location = new System.Drawing.Point(183, 0);
      this.vScroll.Name = "vScroll";
      this.vScroll.Size = new System.Drawing.Size(17, 150);
      this.vScroll.TabIndex = 0;
      this.vScroll.TabStop = false;
      this.vScroll.Visible = false;
      this.vScroll.ValueChanged += new System.EventHandler(this.vScroll_ValueChanged);
      // 
      // ItemsResultsControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Controls.Add(this.vScroll);
      this.Name = "ItemsResultsControl";
      this.Size = new System.Drawing.Size(200, 150);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
