namespace TalnoZa.MeldelixText.NotificationStates
{
  partial class NoItemsResultsControl
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label lblNoItems;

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
      this.lblNoItems = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // lblNoItems
      // 
      this.lblNoItems.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lblNoItems.ForeColor = System.Drawing.SystemColors.GrayText;
      this.lblNoItems.Location = new System.Drawing.Point(0, 0);
      this.lblNoItems.Name = "lblNoItems";
      this.lblNoItems.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
      this.lblNoItems.Size = new System.Drawing.Size(200, 22);
      this.lblNoItems.TabIndex = 0;
      this.lblNoItems.Text = "Nenhum item encontrado.";
      this.lblNoItems.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // NoItemsResultsControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Info;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.lblNoItems);
      this.Name = "NoItemsResultsControl";
      this.Size = new System.Drawing.Size(200, 22);
      this.ResumeLayout(false);
    }

    #endregion
  }
}
