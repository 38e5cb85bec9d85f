namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Editor
{
    partial class SellPrescriptionEditor
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblType = new System.Windows.Forms.Label();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.lblNumber = new System.Windows.Forms.Label();
            this.txtNumber = new System.Windows.Forms.TextBox();
            this.lblDate = new System.Windows.Forms.Label();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.lblUseType = new System.Windows.Forms.Label();
            this.cmbUseType = new System.Windows.Forms.ComboBox();
            this.lblState = new System.Windows.Forms.Label();
            this.cmbState = new System.Windows.Forms.ComboBox();
            this.lblSellDate = new System.Windows.Forms.Label();
            this.dtpSellDate = new System.Windows.Forms.DateTimePicker();
            this.SuspendLayout();
            // 
            // lblType
            // 
            this.lblType.Location = new System.Drawing.Point(12, 8);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(250, 15);
            this.lblType.Text = "Tipo da Receita";
            // 
            // cmbType
            // 
            this.cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Location = new System.Drawing.Point(12, 25);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new System.Drawing.Size(250, 21);
            this.cmbType.TabIndex = 0;
            // 
            // lblNumber
            // 
            this.lblNumber.Location = new System.Drawing.Point(270, 8);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new System.Drawing.Size(162, 15);
            this.lblNumber.Text = "Nº da Receita";
            // 
            // txtNumber
            // 
            this.txtNumber.Location = new System.Drawing.Point(270, 25);
            this.txtNumber.MaxLength = 20;
            this.txtNumber.Name = "txtNumber";
            this.txtNumber.Size = new System.Drawing.Size(162, 20);
            this.txtNumber.TabIndex = 1;
            // 
            // lblDate
            // 
            this.lblDate.Location = new System.Drawing.Point(12, 55);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(100, 15);
            this.lblDate.Text = "Data da Receita";
            // 
            // dtpDate
            // 
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpDate.Location = new System.Drawing.Point(12, 72);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new System.Drawing.Size(100, 20);
            this.dtpDate.TabIndex = 2;
            // 
            // lblUseType
            // 
            this.lblUseType.Location = new System.Drawing.Point(120, 55);
            this.lblUseType.Name = "lblUseType";
            this.lblUseType.Size = new System.Drawing.Size(110, 15);
            this.lblUseType.Text = "Tipo de Uso";
            // 
            // cmbUseType
            // 
            this.cmbUseType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbUseType.FormattingEnabled = true;
            this.cmbUseType.Location = new System.Drawing.Point(120, 72);
            this.cmbUseType.Name = "cmbUseType";
            this.cmbUseType.Size = new System.Drawing.Size(110, 21);
            this.cmbUseType.TabIndex = 3;
            // 
            // lblState
            // 
            this.lblState.Location = new System.Drawing.Point(238, 55);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(80, 15);
            this.lblState.Text = "UF";
            // 
            // cmbState
            // 
            this.cmbState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbState.Location = new System.Drawing.Point(238, 72);
            this.cmbState.Name = "cmbState";
            this.cmbState.Size = new System.Drawing.Size(80, 21);
            this.cmbState.TabIndex = 4;
            // 
            // lblSellDate
            // 
            this.lblSellDate.Location = new System.Drawing.Point(326, 55);
            this.lblSellDate.Name = "lblSellDate";
            this.lblSellDate.Size = new System.Drawing.Size(106, 15);
            this.lblSellDate.Text = "Data da Venda";
            // 
            // dtpSellDate
            // 
            this.dtpSellDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpSellDate.Location = new System.Drawing.Point(326, 72);
            this.dtpSellDate.Name = "dtpSellDate";
            this.dtpSellDate.Size = new System.Drawing.Size(106, 20);
            this.dtpSellDate.TabIndex = 5;
            // 
            // SellPrescriptionEditor
            // 
            this.Controls.Add(this.dtpSellDate);
            this.Controls.Add(this.lblSellDate);
            this.Controls.Add(this.cmbState);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.cmbUseType);
            this.Controls.Add(this.lblUseType);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.lblDate);
            this.Controls.Add(this.txtNumber);
            this.Controls.Add(this.lblNumber);
            this.Controls.Add(this.cmbType);
            this.Controls.Add(this.lblType);
            this.Name = "SellPrescriptionEditor";
            this.Size = new System.Drawing.Size(443, 105);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.ComboBox cmbType;
        private System.Windows.Forms.Label lblNumber;
        private System.Windows.Forms.TextBox txtNumber;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.Label lblUseType;
        private System.Windows.Forms.ComboBox cmbUseType;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.ComboBox cmbState;
        private System.Windows.Forms.Label lblSellDate;
        private System.Windows.Forms.DateTimePicker dtpSellDate;
    }
}
