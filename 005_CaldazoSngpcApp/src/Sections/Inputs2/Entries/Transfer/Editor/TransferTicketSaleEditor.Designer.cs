namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Transfer.Editor
{
    partial class TransferTicketSaleEditor
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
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
            // lblSerial
            // 
            this.lblSerial.Location = new System.Drawing.Point(12, 8);
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.Size = new System.Drawing.Size(80, 15);
            this.lblSerial.Text = "Série";
            // 
            // txtSerial
            // 
            this.txtSerial.Location = new System.Drawing.Point(12, 25);
            this.txtSerial.Name = "txtSerial";
            this.txtSerial.Size = new System.Drawing.Size(80, 20);
            this.txtSerial.TabIndex = 0;
            // 
            // lblNumber
            // 
            this.lblNumber.Location = new System.Drawing.Point(100, 8);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new System.Drawing.Size(100, 15);
            this.lblNumber.Text = "Nº da Nota";
            // 
            // txtNumber
            // 
            this.txtNumber.Location = new System.Drawing.Point(100, 25);
            this.txtNumber.Name = "txtNumber";
            this.txtNumber.Size = new System.Drawing.Size(100, 20);
            this.txtNumber.TabIndex = 1;
            // 
            // lblTicketDate
            // 
            this.lblTicketDate.Location = new System.Drawing.Point(208, 8);
            this.lblTicketDate.Name = "lblTicketDate";
            this.lblTicketDate.Size = new System.Drawing.Size(108, 15);
            this.lblTicketDate.Text = "Data da Nota";
            // 
            // dtpTicketDate
            // 
            this.dtpTicketDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpTicketDate.Location = new System.Drawing.Point(208, 25);
            this.dtpTicketDate.Name = "dtpTicketDate";
            this.dtpTicketDate.Size = new System.Drawing.Size(108, 20);
            this.dtpTicketDate.TabIndex = 2;
            // 
            // lblOperationDate
            // 
            this.lblOperationDate.Location = new System.Drawing.Point(324, 8);
            this.lblOperationDate.Name = "lblOperationDate";
            this.lblOperationDate.Size = new System.Drawing.Size(108, 15);
            this.lblOperationDate.Text = "Data da Transferência";
            // 
            // dtpOperationDate
            // 
            this.dtpOperationDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpOperationDate.Location = new System.Drawing.Point(324, 25);
            this.dtpOperationDate.Name = "dtpOperationDate";
            this.dtpOperationDate.Size = new System.Drawing.Size(108, 20);
            this.dtpOperationDate.TabIndex = 3;
            // 
            // TransferTicketSaleEditor
            // 
            this.Controls.Add(this.dtpOperationDate);
            this.Controls.Add(this.lblOperationDate);
            this.Controls.Add(this.dtpTicketDate);
            this.Controls.Add(this.lblTicketDate);
            this.Controls.Add(this.txtNumber);
            this.Controls.Add(this.lblNumber);
            this.Controls.Add(this.txtSerial);
            this.Controls.Add(this.lblSerial);
            this.Name = "TransferTicketSaleEditor";
            this.Size = new System.Drawing.Size(443, 58);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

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
