namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell.Editor
{
    partial class SellBuyerEditor
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblCustomerName = new System.Windows.Forms.Label();
            this.txtCustomerName = new System.Windows.Forms.TextBox();
            this.lblDocumentType = new System.Windows.Forms.Label();
            this.cmbDocumentType = new System.Windows.Forms.ComboBox();
            this.lblDocumentNumber = new System.Windows.Forms.Label();
            this.txtDocumentNumber = new System.Windows.Forms.TextBox();
            this.lblDispatcher = new System.Windows.Forms.Label();
            this.cmbDispatcher = new System.Windows.Forms.ComboBox();
            this.lblDocumentState = new System.Windows.Forms.Label();
            this.cmbDocumentState = new System.Windows.Forms.ComboBox();
            this.lblCustomerAddress = new System.Windows.Forms.Label();
            this.txtCustomerAddress = new System.Windows.Forms.TextBox();
            this.lblPatientName = new System.Windows.Forms.Label();
            this.txtPatientName = new System.Windows.Forms.TextBox();
            this.lblGender = new System.Windows.Forms.Label();
            this.cmbGender = new System.Windows.Forms.ComboBox();
            this.lblAge = new System.Windows.Forms.Label();
            this.nudAge = new System.Windows.Forms.NumericUpDown();
            this.lblAgeUnit = new System.Windows.Forms.Label();
            this.cmbAgeUnit = new System.Windows.Forms.ComboBox();
            this.lblPatientAddress = new System.Windows.Forms.Label();
            this.txtPatientAddress = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.nudAge)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCustomerName
            // 
            this.lblCustomerName.Location = new System.Drawing.Point(12, 8);
            this.lblCustomerName.Name = "lblCustomerName";
            this.lblCustomerName.Size = new System.Drawing.Size(420, 15);
            this.lblCustomerName.Text = "Comprador";
            // 
            // txtCustomerName
            // 
            this.txtCustomerName.Location = new System.Drawing.Point(12, 25);
            this.txtCustomerName.Name = "txtCustomerName";
            this.txtCustomerName.Size = new System.Drawing.Size(420, 20);
            this.txtCustomerName.TabIndex = 0;
            // 
            // lblDocumentType
            // 
            this.lblDocumentType.Location = new System.Drawing.Point(12, 55);
            this.lblDocumentType.Name = "lblDocumentType";
            this.lblDocumentType.Size = new System.Drawing.Size(180, 15);
            this.lblDocumentType.Text = "Tipo do Documento";
            // 
            // cmbDocumentType
            // 
            this.cmbDocumentType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDocumentType.FormattingEnabled = true;
            this.cmbDocumentType.Location = new System.Drawing.Point(12, 72);
            this.cmbDocumentType.Name = "cmbDocumentType";
            this.cmbDocumentType.Size = new System.Drawing.Size(180, 21);
            this.cmbDocumentType.TabIndex = 1;
            // 
            // lblDocumentNumber
            // 
            this.lblDocumentNumber.Location = new System.Drawing.Point(200, 55);
            this.lblDocumentNumber.Name = "lblDocumentNumber";
            this.lblDocumentNumber.Size = new System.Drawing.Size(110, 15);
            this.lblDocumentNumber.Text = "Nº do Documento";
            // 
            // txtDocumentNumber
            // 
            this.txtDocumentNumber.Location = new System.Drawing.Point(200, 72);
            this.txtDocumentNumber.Name = "txtDocumentNumber";
            this.txtDocumentNumber.Size = new System.Drawing.Size(110, 20);
            this.txtDocumentNumber.TabIndex = 2;
            // 
            // lblDispatcher
            // 
            this.lblDispatcher.Location = new System.Drawing.Point(318, 55);
            this.lblDispatcher.Name = "lblDispatcher";
            this.lblDispatcher.Size = new System.Drawing.Size(60, 15);
            this.lblDispatcher.Text = "Órgão Expedidor";
            // 
            // cmbDispatcher
            // 
            this.cmbDispatcher.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDispatcher.Location = new System.Drawing.Point(318, 72);
            this.cmbDispatcher.Name = "cmbDispatcher";
            this.cmbDispatcher.Size = new System.Drawing.Size(60, 21);
            this.cmbDispatcher.TabIndex = 3;
            // 
            // lblDocumentState
            // 
            this.lblDocumentState.Location = new System.Drawing.Point(386, 55);
            this.lblDocumentState.Name = "lblDocumentState";
            this.lblDocumentState.Size = new System.Drawing.Size(46, 15);
            this.lblDocumentState.Text = "UF";
            // 
            // cmbDocumentState
            // 
            this.cmbDocumentState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDocumentState.Location = new System.Drawing.Point(386, 72);
            this.cmbDocumentState.Name = "cmbDocumentState";
            this.cmbDocumentState.Size = new System.Drawing.Size(46, 21);
            this.cmbDocumentState.TabIndex = 4;
            // 
            // lblCustomerAddress
            // 
            this.lblCustomerAddress.Location = new System.Drawing.Point(12, 102);
            this.lblCustomerAddress.Name = "lblCustomerAddress";
            this.lblCustomerAddress.Size = new System.Drawing.Size(420, 15);
            this.lblCustomerAddress.Text = "Endereço do Comprador";
            // 
            // txtCustomerAddress
            // 
            this.txtCustomerAddress.Location = new System.Drawing.Point(12, 119);
            this.txtCustomerAddress.Name = "txtCustomerAddress";
            this.txtCustomerAddress.Size = new System.Drawing.Size(420, 20);
            this.txtCustomerAddress.TabIndex = 5;
            // 
            // lblPatientName
            // 
            this.lblPatientName.Location = new System.Drawing.Point(12, 149);
            this.lblPatientName.Name = "lblPatientName";
            this.lblPatientName.Size = new System.Drawing.Size(200, 15);
            this.lblPatientName.Text = "Paciente";
            // 
            // txtPatientName
            // 
            this.txtPatientName.Location = new System.Drawing.Point(12, 166);
            this.txtPatientName.Name = "txtPatientName";
            this.txtPatientName.Size = new System.Drawing.Size(200, 20);
            this.txtPatientName.TabIndex = 6;
            // 
            // lblGender
            // 
            this.lblGender.Location = new System.Drawing.Point(220, 149);
            this.lblGender.Name = "lblGender";
            this.lblGender.Size = new System.Drawing.Size(90, 15);
            this.lblGender.Text = "Sexo";
            // 
            // cmbGender
            // 
            this.cmbGender.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbGender.FormattingEnabled = true;
            this.cmbGender.Location = new System.Drawing.Point(220, 166);
            this.cmbGender.Name = "cmbGender";
            this.cmbGender.Size = new System.Drawing.Size(90, 21);
            this.cmbGender.TabIndex = 7;
            // 
            // lblAge
            // 
            this.lblAge.Location = new System.Drawing.Point(318, 149);
            this.lblAge.Name = "lblAge";
            this.lblAge.Size = new System.Drawing.Size(50, 15);
            this.lblAge.Text = "Idade";
            // 
            // nudAge
            // 
            this.nudAge.Location = new System.Drawing.Point(318, 166);
            this.nudAge.Name = "nudAge";
            this.nudAge.Size = new System.Drawing.Size(50, 20);
            this.nudAge.TabIndex = 8;
            // 
            // lblAgeUnit
            // 
            this.lblAgeUnit.Location = new System.Drawing.Point(376, 149);
            this.lblAgeUnit.Name = "lblAgeUnit";
            this.lblAgeUnit.Size = new System.Drawing.Size(56, 15);
            this.lblAgeUnit.Text = "Unidade";
            // 
            // cmbAgeUnit
            // 
            this.cmbAgeUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAgeUnit.FormattingEnabled = true;
            this.cmbAgeUnit.Location = new System.Drawing.Point(376, 166);
            this.cmbAgeUnit.Name = "cmbAgeUnit";
            this.cmbAgeUnit.Size = new System.Drawing.Size(56, 21);
            this.cmbAgeUnit.TabIndex = 9;
            // 
            // lblPatientAddress
            // 
            this.lblPatientAddress.Location = new System.Drawing.Point(12, 196);
            this.lblPatientAddress.Name = "lblPatientAddress";
            this.lblPatientAddress.Size = new System.Drawing.Size(420, 15);
            this.lblPatientAddress.Text = "Endereço do Paciente";
            // 
            // txtPatientAddress
            // 
            this.txtPatientAddress.Location = new System.Drawing.Point(12, 213);
            this.txtPatientAddress.Name = "txtPatientAddress";
            this.txtPatientAddress.Size = new System.Drawing.Size(420, 20);
            this.txtPatientAddress.TabIndex = 10;
            // 
            // SellBuyerEditor
            // 
            this.Controls.Add(this.txtPatientAddress);
            this.Controls.Add(this.lblPatientAddress);
            this.Controls.Add(this.cmbAgeUnit);
            this.Controls.Add(this.lblAgeUnit);
            this.Controls.Add(this.nudAge);
            this.Controls.Add(this.lblAge);
            this.Controls.Add(this.cmbGender);
            this.Controls.Add(this.lblGender);
            this.Controls.Add(this.txtPatientName);
            this.Controls.Add(this.lblPatientName);
            this.Controls.Add(this.txtCustomerAddress);
            this.Controls.Add(this.lblCustomerAddress);
            this.Controls.Add(this.cmbDocumentState);
            this.Controls.Add(this.lblDocumentState);
            this.Controls.Add(this.cmbDispatcher);
            this.Controls.Add(this.lblDispatcher);
            this.Controls.Add(this.txtDocumentNumber);
            this.Controls.Add(this.lblDocumentNumber);
            this.Controls.Add(this.cmbDocumentType);
            this.Controls.Add(this.lblDocumentType);
            this.Controls.Add(this.txtCustomerName);
            this.Controls.Add(this.lblCustomerName);
            this.Name = "SellBuyerEditor";
            this.Size = new System.Drawing.Size(443, 245);
            ((System.ComponentModel.ISupportInitialize)(this.nudAge)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblCustomerName;
        private System.Windows.Forms.TextBox txtCustomerName;
        private System.Windows.Forms.Label lblDocumentType;
        private System.Windows.Forms.ComboBox cmbDocumentType;
        private System.Windows.Forms.Label lblDocumentNumber;
        private System.Windows.Forms.TextBox txtDocumentNumber;
        private System.Windows.Forms.Label lblDispatcher;
        private System.Windows.Forms.ComboBox cmbDispatcher;
        private System.Windows.Forms.Label lblDocumentState;
        private System.Windows.Forms.ComboBox cmbDocumentState;
        private System.Windows.Forms.Label lblCustomerAddress;
        private System.Windows.Forms.TextBox txtCustomerAddress;
        private System.Windows.Forms.Label lblPatientName;
        private System.Windows.Forms.TextBox txtPatientName;
        private System.Windows.Forms.Label lblGender;
        private System.Windows.Forms.ComboBox cmbGender;
        private System.Windows.Forms.Label lblAge;
        private System.Windows.Forms.NumericUpDown nudAge;
        private System.Windows.Forms.Label lblAgeUnit;
        private System.Windows.Forms.ComboBox cmbAgeUnit;
        private System.Windows.Forms.Label lblPatientAddress;
        private System.Windows.Forms.TextBox txtPatientAddress;
    }
}
