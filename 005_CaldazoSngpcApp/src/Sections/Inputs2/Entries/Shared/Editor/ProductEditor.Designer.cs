namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared.Editor
{
    partial class ProductEditor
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
            this.txtManGroup = new System.Windows.Forms.TextBox();
            this.lblMaturity = new System.Windows.Forms.Label();
            this.dtpMaturity = new System.Windows.Forms.DateTimePicker();
            this.lblCount = new System.Windows.Forms.Label();
            this.nudCount = new System.Windows.Forms.NumericUpDown();
            this.pnlSupplier = new System.Windows.Forms.Panel();
            this.lblSupplierCnpj = new System.Windows.Forms.Label();
            this.txtSupplierCnpj = new System.Windows.Forms.TextBox();
            this.lblSupplierName = new System.Windows.Forms.Label();
            this.txtSupplierName = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudCount)).BeginInit();
            this.pnlSupplier.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblProduct
            // 
            this.lblProduct.Location = new System.Drawing.Point(12, 8);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(300, 15);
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
            // txtManGroup
            // 
            this.txtManGroup.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.txtManGroup.Location = new System.Drawing.Point(12, 72);
            this.txtManGroup.Name = "txtManGroup";
            this.txtManGroup.Size = new System.Drawing.Size(140, 20);
            this.txtManGroup.TabIndex = 1;
            // 
            // lblMaturity
            // 
            this.lblMaturity.Location = new System.Drawing.Point(160, 55);
            this.lblMaturity.Name = "lblMaturity";
            this.lblMaturity.Size = new System.Drawing.Size(130, 15);
            this.lblMaturity.Text = "Validade";
            // 
            // dtpMaturity
            // 
            this.dtpMaturity.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpMaturity.Location = new System.Drawing.Point(160, 72);
            this.dtpMaturity.Name = "dtpMaturity";
            this.dtpMaturity.ShowCheckBox = true;
            this.dtpMaturity.Size = new System.Drawing.Size(130, 20);
            this.dtpMaturity.TabIndex = 2;
            // 
            // lblCount
            // 
            this.lblCount.Location = new System.Drawing.Point(298, 55);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(134, 15);
            this.lblCount.Text = "Quantidade";
            // 
            // nudCount
            // 
            this.nudCount.Location = new System.Drawing.Point(298, 72);
            this.nudCount.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudCount.Name = "nudCount";
            this.nudCount.Size = new System.Drawing.Size(134, 20);
            this.nudCount.TabIndex = 3;
            // 
            // pnlSupplier
            // 
            this.pnlSupplier.Controls.Add(this.txtSupplierName);
            this.pnlSupplier.Controls.Add(this.lblSupplierName);
            this.pnlSupplier.Controls.Add(this.txtSupplierCnpj);
            this.pnlSupplier.Controls.Add(this.lblSupplierCnpj);
            this.pnlSupplier.Location = new System.Drawing.Point(0, 100);
            this.pnlSupplier.Name = "pnlSupplier";
            this.pnlSupplier.Size = new System.Drawing.Size(443, 47);
            this.pnlSupplier.TabIndex = 4;
            // 
            // lblSupplierCnpj
            // 
            this.lblSupplierCnpj.Location = new System.Drawing.Point(12, 2);
            this.lblSupplierCnpj.Name = "lblSupplierCnpj";
            this.lblSupplierCnpj.Size = new System.Drawing.Size(130, 15);
            this.lblSupplierCnpj.Text = "CNPJ do Fornecedor";
            // 
            // txtSupplierCnpj
            // 
            this.txtSupplierCnpj.Location = new System.Drawing.Point(12, 19);
            this.txtSupplierCnpj.Name = "txtSupplierCnpj";
            this.txtSupplierCnpj.Size = new System.Drawing.Size(130, 20);
            this.txtSupplierCnpj.TabIndex = 0;
            // 
            // lblSupplierName
            // 
            this.lblSupplierName.Location = new System.Drawing.Point(150, 2);
            this.lblSupplierName.Name = "lblSupplierName";
            this.lblSupplierName.Size = new System.Drawing.Size(282, 15);
            this.lblSupplierName.Text = "Fornecedor do insumo";
            // 
            // txtSupplierName
            // 
            this.txtSupplierName.Location = new System.Drawing.Point(150, 19);
            this.txtSupplierName.Name = "txtSupplierName";
            this.txtSupplierName.Size = new System.Drawing.Size(282, 20);
            this.txtSupplierName.TabIndex = 1;
            // 
            // ProductEditor
            // 
            this.Controls.Add(this.pnlSupplier);
            this.Controls.Add(this.nudCount);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.dtpMaturity);
            this.Controls.Add(this.lblMaturity);
            this.Controls.Add(this.txtManGroup);
            this.Controls.Add(this.lblManGroup);
            this.Controls.Add(this.cmbProduct);
            this.Controls.Add(this.lblProduct);
            this.Name = "ProductEditor";
            this.Size = new System.Drawing.Size(443, 152);
            ((System.ComponentModel.ISupportInitialize)(this.nudCount)).EndInit();
            this.pnlSupplier.ResumeLayout(false);
            this.pnlSupplier.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.ComboBox cmbProduct;
        private System.Windows.Forms.Label lblManGroup;
        private System.Windows.Forms.TextBox txtManGroup;
        private System.Windows.Forms.Label lblMaturity;
        private System.Windows.Forms.DateTimePicker dtpMaturity;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.NumericUpDown nudCount;
        private System.Windows.Forms.Panel pnlSupplier;
        private System.Windows.Forms.Label lblSupplierCnpj;
        private System.Windows.Forms.TextBox txtSupplierCnpj;
        private System.Windows.Forms.Label lblSupplierName;
        private System.Windows.Forms.TextBox txtSupplierName;
    }
}
