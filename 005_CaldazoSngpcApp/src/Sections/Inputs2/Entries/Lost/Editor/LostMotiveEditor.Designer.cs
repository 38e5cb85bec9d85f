namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Lost.Editor
{
    partial class LostMotiveEditor
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMotive = new System.Windows.Forms.Label();
            this.cmbMotive = new System.Windows.Forms.ComboBox();
            this.lblLostDate = new System.Windows.Forms.Label();
            this.dtpLostDate = new System.Windows.Forms.DateTimePicker();
            this.lblJustification = new System.Windows.Forms.Label();
            this.txtJustification = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // lblMotive
            // 
            this.lblMotive.Location = new System.Drawing.Point(12, 8);
            this.lblMotive.Name = "lblMotive";
            this.lblMotive.Size = new System.Drawing.Size(300, 15);
            this.lblMotive.Text = "Motivo da Perda";
            // 
            // cmbMotive
            // 
            this.cmbMotive.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMotive.Location = new System.Drawing.Point(12, 25);
            this.cmbMotive.Name = "cmbMotive";
            this.cmbMotive.Size = new System.Drawing.Size(304, 21);
            this.cmbMotive.TabIndex = 0;
            // 
            // lblLostDate
            // 
            this.lblLostDate.Location = new System.Drawing.Point(324, 8);
            this.lblLostDate.Name = "lblLostDate";
            this.lblLostDate.Size = new System.Drawing.Size(108, 15);
            this.lblLostDate.Text = "Data da Perda";
            // 
            // dtpLostDate
            // 
            this.dtpLostDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpLostDate.Location = new System.Drawing.Point(324, 25);
            this.dtpLostDate.Name = "dtpLostDate";
            this.dtpLostDate.Size = new System.Drawing.Size(108, 20);
            this.dtpLostDate.TabIndex = 1;
            // 
            // lblJustification
            // 
            this.lblJustification.Location = new System.Drawing.Point(12, 55);
            this.lblJustification.Name = "lblJustification";
            this.lblJustification.Size = new System.Drawing.Size(300, 15);
            this.lblJustification.Text = "Justificativa";
            // 
            // txtJustification
            // 
            this.txtJustification.Location = new System.Drawing.Point(12, 72);
            this.txtJustification.Multiline = true;
            this.txtJustification.Name = "txtJustification";
            this.txtJustification.Size = new System.Drawing.Size(420, 40);
            this.txtJustification.TabIndex = 2;
            // 
            // LostMotiveEditor
            // 
            this.Controls.Add(this.txtJustification);
            this.Controls.Add(this.lblJustification);
            this.Controls.Add(this.dtpLostDate);
            this.Controls.Add(this.lblLostDate);
            this.Controls.Add(this.cmbMotive);
            this.Controls.Add(this.lblMotive);
            this.Name = "LostMotiveEditor";
            this.Size = new System.Drawing.Size(443, 125);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblMotive;
        private System.Windows.Forms.ComboBox cmbMotive;
        private System.Windows.Forms.Label lblLostDate;
        private System.Windows.Forms.DateTimePicker dtpLostDate;
        private System.Windows.Forms.Label lblJustification;
        private System.Windows.Forms.TextBox txtJustification;
    }
}
