namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Editor
{
    partial class SellPrescriberEditor
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDoctor = new System.Windows.Forms.Label();
            this.cmbDoctor = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblDoctor
            // 
            this.lblDoctor.Location = new System.Drawing.Point(12, 8);
            this.lblDoctor.Name = "lblDoctor";
            this.lblDoctor.Size = new System.Drawing.Size(300, 15);
            this.lblDoctor.Text = "Prescritor";
            // 
            // cmbDoctor
            // 
            this.cmbDoctor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDoctor.Location = new System.Drawing.Point(12, 25);
            this.cmbDoctor.Name = "cmbDoctor";
            this.cmbDoctor.Size = new System.Drawing.Size(420, 21);
            this.cmbDoctor.TabIndex = 0;
            // 
            // SellPrescriberEditor
            // 
            this.Controls.Add(this.cmbDoctor);
            this.Controls.Add(this.lblDoctor);
            this.Name = "SellPrescriberEditor";
            this.Size = new System.Drawing.Size(443, 60);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblDoctor;
        private System.Windows.Forms.ComboBox cmbDoctor;
    }
}
