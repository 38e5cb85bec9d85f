namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Editor
{
    partial class SellProductEditor
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblProduct = new System.Windows.Forms.Label();
            this.cmbProduct = new System.Windows.Forms.ComboBox();
            this.lblManGroup = new System.Windows.Forms.Label();
            this.cmbManGroup = new System.Windows.Forms.ComboBox();
            this.lblCount = new System.Windows.Forms.Label();
            this.nudCount = new System.Windows.Forms.NumericUpDown();
            this.lblPrescriptionCount = new System.Windows.Forms.Label();
            this.nudPrescriptionCount = new System.Windows.Forms.NumericUpDown();
            this.chkExtendedUse = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrescriptionCount)).BeginInit();
            this.SuspendLayout();
            // 
            // lblProduct
            // 
            this.lblProduct.Location = new System.Drawing.Point(12, 8);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(420, 15);
            this.lblProduct.Text = "Medicamento";
            // 
            // cmbProduct
            // 
            this.cmbProduct.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProduct.Location = new System.Drawing.Point(12, 25);
            this.cmbProduct.Name = "cmbProduct";
            this.cmbProduct.Size = new System.Drawing.Size(420, 21);
            this.cmbProduct.TabIndex = 0;
            // 
            // lblManGroup
            // 
            this.lblManGroup.Location = new System.Drawing.Point(12, 55);
            this.lblManGroup.Name = "lblManGroup";
            this.lblManGroup.Size = new System.Drawing.Size(140, 15);
            this.lblManGroup.Text = "Lote";
            // 
            // cmbManGroup
            // 
            this.cmbManGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbManGroup.Location = new System.Drawing.Point(12, 72);
            this.cmbManGroup.Name = "cmbManGroup";
            this.cmbManGroup.Size = new System.Drawing.Size(140, 21);
            this.cmbManGroup.TabIndex = 1;
            // 
            // lblCount
            // 
            this.lblCount.Location = new System.Drawing.Point(160, 55);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(100, 15);
            this.lblCount.Text = "Qtde Vendida";
            // 
            // nudCount
            // 
            this.nudCount.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.nudCount.Location = new System.Drawing.Point(160, 72);
            this.nudCount.Name = "nudCount";
            this.nudCount.Size = new System.Drawing.Size(100, 20);
            this.nudCount.TabIndex = 2;
            // 
            // lblPrescriptionCount
            // 
            this.lblPrescriptionCount.Location = new System.Drawing.Point(268, 55);
            this.lblPrescriptionCount.Name = "lblPrescriptionCount";
            this.lblPrescriptionCount.Size = new System.Drawing.Size(100, 15);
            this.lblPrescriptionCount.Text = "Qtde Prescrita";
            // 
            // nudPrescriptionCount
            // 
            this.nudPrescriptionCount.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
            this.nudPrescriptionCount.Location = new System.Drawing.Point(268, 72);
            this.nudPrescriptionCount.Name = "nudPrescriptionCount";
            this.nudPrescriptionCount.Size = new System.Drawing.Size(100, 20);
            this.nudPrescriptionCount.TabIndex = 3;
            // 
            // chkExtendedUse
            // 
            this.chkExtendedUse.Location = new System.Drawing.Point(12, 98);
            this.chkExtendedUse.Name = "chkExtendedUse";
            this.chkExtendedUse.Size = new System.Drawing.Size(200, 20);
            this.chkExtendedUse.TabIndex = 4;
            this.chkExtendedUse.Text = "Uso prolongado";
            // 
            // SellProductEditor
            // 
            this.Controls.Add(this.chkExtendedUse);
            this.Controls.Add(this.nudPrescriptionCount);
            this.Controls.Add(this.lblPrescriptionCount);
            this.Controls.Add(this.nudCount);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.cmbManGroup);
            this.Controls.Add(this.lblManGroup);
            this.Controls.Add(this.cmbProduct);
            this.Controls.Add(this.lblProduct);
            this.Name = "SellProductEditor";
            this.Size = new System.Drawing.Size(443, 125);
            ((System.ComponentModel.ISupportInitialize)(this.nudCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPrescriptionCount)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.ComboBox cmbProduct;
        private System.Windows.Forms.Label lblManGroup;
        private System.Windows.Forms.ComboBox cmbManGroup;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.NumericUpDown nudCount;
        private System.Windows.Forms.Label lblPrescriptionCount;
        private System.Windows.Forms.NumericUpDown nudPrescriptionCount;
        private System.Windows.Forms.CheckBox chkExtendedUse;
    }
}
