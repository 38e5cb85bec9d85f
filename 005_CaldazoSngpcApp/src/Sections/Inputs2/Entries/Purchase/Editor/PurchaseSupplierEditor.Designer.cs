namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Purchase.Editor
{
    partial class PurchaseSupplierEditor
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCnpj = new System.Windows.Forms.Label();
            this.txtCnpj = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblSerial = new System.Windows.Forms.Label();
            this.txtSerial = new System.Windows.Forms.TextBox();
            this.lblNumber = new System.Windows.Forms.Label();
            this.txtNumber = new System.Windows.Forms.TextBox();
            this.lblTicketDate = new System.Windows.Forms.Label();
            this.dtpTicketDate = new System.Windows.Forms.DateTimePicker();
            this.lblOperationDate = new System.Windows.Forms.Label();
            this.dtpOperationDate = new System.Windows.Forms.DateTimePicker();
            this.SuspendLayout();
            // 
            // lblCnpj
            // 
            this.lblCnpj.Location = new System.Drawing.Point(12, 8);
            this.lblCnpj.Name = "lblCnpj";
            this.lblCnpj.Size = new System.Drawing.Size(130, 15);
            this.lblCnpj.Text = "CNPJ do Fornecedor";
            // 
            // txtCnpj
            // 
            this.txtCnpj.Location = new System.Drawing.Point(12, 25);
            this.txtCnpj.Name = "txtCnpj";
            this.txtCnpj.Size = new System.Drawing.Size(130, 20);
            this.txtCnpj.TabIndex = 0;
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(150, 8);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(282, 15);
            this.lblName.Text = "Fornecedor";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(150, 25);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(282, 20);
            this.txtName.TabIndex = 1;
            // 
            // lblSerial
            // 
            this.lblSerial.Location = new System.Drawing.Point(12, 55);
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.Size = new System.Drawing.Size(80, 15);
            this.lblSerial.Text = "Série";
            // 
            // txtSerial
            // 
            this.txtSerial.Location = new System.Drawing.Point(12, 72);
            this.txtSerial.Name = "txtSerial";
            this.txtSerial.Size = new System.Drawing.Size(80, 20);
            this.txtSerial.TabIndex = 2;
            // 
            // lblNumber
            // 
            this.lblNumber.Location = new System.Drawing.Point(100, 55);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new System.Drawing.Size(100, 15);
            this.lblNumber.Text = "Nº da Nota";
            // 
            // txtNumber
            // 
            this.txtNumber.Location = new System.Drawing.Point(100, 72);
            this.txtNumber.Name = "txtNumber";
            this.txtNumber.Size = new System.Drawing.Size(100, 20);
            this.txtNumber.TabIndex = 3;
            // 
            // lblTicketDate
            // 
            this.lblTicketDate.Location = new System.Drawing.Point(208, 55);
            this.lblTicketDate.Name = "lblTicketDate";
            this.lblTicketDate.Size = new System.Drawing.Size(108, 15);
            this.lblTicketDate.Text = "Data da Nota";
            // 
            // dtpTicketDate
            // 
            this.dtpTicketDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpTicketDate.Location = new System.Drawing.Point(208, 72);
            this.dtpTicketDate.Name = "dtpTicketDate";
            this.dtpTicketDate.Size = new System.Drawing.Size(108, 20);
            this.dtpTicketDate.TabIndex = 4;
            // 
            // lblOperationDate
            // 
            this.lblOperationDate.Location = new System.Drawing.Point(324, 55);
            this.lblOperationDate.Name = "lblOperationDate";
            this.lblOperationDate.Size = new System.Drawing.Size(108, 15);
            this.lblOperationDate.Text = "Data do Recebimento";
            // 
            // dtpOperationDate
            // 
            this.dtpOperationDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpOperationDate.Location = new System.Drawing.Point(324, 72);
            this.dtpOperationDate.Name = "dtpOperationDate";
            this.dtpOperationDate.Size = new System.Drawing.Size(108, 20);
            this.dtpOperationDate.TabIndex = 5;
            // 
            // PurchaseSupplierEditor
            // 
            this.Controls.Add(this.dtpOperationDate);
            this.Controls.Add(this.lblOperationDate);
            this.Controls.Add(this.dtpTicketDate);
            this.Controls.Add(this.lblTicketDate);
            this.Controls.Add(this.txtNumber);
            this.Controls.Add(this.lblNumber);
            this.Controls.Add(this.txtSerial);
            this.Controls.Add(this.lblSerial);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtCnpj);
            this.Controls.Add(this.lblCnpj);
            this.Name = "PurchaseSupplierEditor";
            this.Size = new System.Drawing.Size(443, 105);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblCnpj;
        private System.Windows.Forms.TextBox txtCnpj;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblSerial;
        private System.Windows.Forms.TextBox txtSerial;
        private System.Windows.Forms.Label lblNumber;
        private System.Windows.Forms.TextBox txtNumber;
        private System.Windows.Forms.Label lblTicketDate;
        private System.Windows.Forms.DateTimePicker dtpTicketDate;
        private System.Windows.Forms.Label lblOperationDate;
        private System.Windows.Forms.DateTimePicker dtpOperationDate;
    }
}
