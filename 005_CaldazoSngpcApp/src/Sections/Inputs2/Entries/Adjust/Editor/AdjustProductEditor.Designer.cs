namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Adjust.Editor
{
    partial class AdjustProductEditor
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
            this.lblCount = new System.Windows.Forms.Label();
            this.nudCount = new System.Windows.Forms.NumericUpDown();
            this.lblKind = new System.Windows.Forms.Label();
            this.cmbKind = new System.Windows.Forms.ComboBox();
            this.lblSupplierCnpj = new System.Windows.Forms.Label();
            this.txtSupplierCnpj = new System.Windows.Forms.TextBox();
            this.lblSupplierName = new System.Windows.Forms.Label();
            this.txtSupplierName = new System.Windows.Forms.TextBox();
            this.lblJustification = new System.Windows.Forms.Label();
            this.txtJustification = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudCount)).BeginInit();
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
            // lblCount
            // 
            this.lblCount.Location = new System.Drawing.Point(160, 55);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(130, 15);
            this.lblCount.Text = "Quantidade";
            // 
            // nudCount
            // 
            this.nudCount.Location = new System.Drawing.Point(160, 72);
            this.nudCount.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.nudCount.Name = "nudCount";
            this.nudCount.Size = new System.Drawing.Size(130, 20);
            this.nudCount.TabIndex = 2;
            // 
            // lblKind
            // 
            this.lblKind.Location = new System.Drawing.Point(298, 55);
            this.lblKind.Name = "lblKind";
            this.lblKind.Size = new System.Drawing.Size(134, 15);
            this.lblKind.Text = "Natureza";
            // 
            // cmbKind
            // 
            this.cmbKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKind.Location = new System.Drawing.Point(298, 72);
            this.cmbKind.Name = "cmbKind";
            this.cmbKind.Size = new System.Drawing.Size(134, 21);
            this.cmbKind.TabIndex = 3;
            // 
            // lblSupplierCnpj
            // 
            this.lblSupplierCnpj.Location = new System.Drawing.Point(12, 102);
            this.lblSupplierCnpj.Name = "lblSupplierCnpj";
            this.lblSupplierCnpj.Size = new System.Drawing.Size(130, 15);
            this.lblSupplierCnpj.Text = "CNPJ do Fornecedor";
            // 
            // txtSupplierCnpj
            // 
            this.txtSupplierCnpj.Location = new System.Drawing.Point(12, 119);
            this.txtSupplierCnpj.Name = "txtSupplierCnpj";
            this.txtSupplierCnpj.Size = new System.Drawing.Size(130, 20);
            this.txtSupplierCnpj.TabIndex = 4;
            // 
            // lblSupplierName
            // 
            this.lblSupplierName.Location = new System.Drawing.Point(150, 102);
            this.lblSupplierName.Name = "lblSupplierName";
            this.lblSupplierName.Size = new System.Drawing.Size(282, 15);
            this.lblSupplierName.Text = "Fornecedor do insumo";
            // 
            // txtSupplierName
            // 
            this.txtSupplierName.Location = new System.Drawing.Point(150, 119);
            this.txtSupplierName.Name = "txtSupplierName";
            this.txtSupplierName.Size = new System.Drawing.Size(282, 20);
            this.txtSupplierName.TabIndex = 5;
            // 
            // lblJustification
            // 
            this.lblJustification.Location = new System.Drawing.Point(12, 149);
            this.lblJustification.Name = "lblJustification";
            this.lblJustification.Size = new System.Drawing.Size(300, 15);
            this.lblJustification.Text = "Justificativa";
            // 
            // txtJustification
            // 
            this.txtJustification.Location = new System.Drawing.Point(12, 166);
            this.txtJustification.Name = "txtJustification";
            this.txtJustification.Size = new System.Drawing.Size(420, 20);
            this.txtJustification.TabIndex = 6;
            // 
            // AdjustProductEditor
            // 
            this.Controls.Add(this.txtJustification);
            this.Controls.Add(this.lblJustification);
            this.Controls.Add(this.txtSupplierName);
            this.Controls.Add(this.lblSupplierName);
            this.Controls.Add(this.txtSupplierCnpj);
            this.Controls.Add(this.lblSupplierCnpj);
            this.Controls.Add(this.cmbKind);
            this.Controls.Add(this.lblKind);
            this.Controls.Add(this.nudCount);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.txtManGroup);
            this.Controls.Add(this.lblManGroup);
            this.Controls.Add(this.cmbProduct);
            this.Controls.Add(this.lblProduct);
            this.Name = "AdjustProductEditor";
            this.Size = new System.Drawing.Size(443, 197);
            ((System.ComponentModel.ISupportInitialize)(this.nudCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblProduct;
        private System.Windows.Forms.ComboBox cmbProduct;
        private System.Windows.Forms.Label lblManGroup;
        private System.Windows.Forms.TextBox txtManGroup;
        private System.Windows.Forms.Label lblCount;
        private System.Windows.Forms.NumericUpDown nudCount;
        private System.Windows.Forms.Label lblKind;
        private System.Windows.Forms.ComboBox cmbKind;
        private System.Windows.Forms.Label lblSupplierCnpj;
        private System.Windows.Forms.TextBox txtSupplierCnpj;
        private System.Windows.Forms.Label lblSupplierName;
        private System.Windows.Forms.TextBox txtSupplierName;
        private System.Windows.Forms.Label lblJustification;
        private System.Windows.Forms.TextBox txtJustification;
    }
}
