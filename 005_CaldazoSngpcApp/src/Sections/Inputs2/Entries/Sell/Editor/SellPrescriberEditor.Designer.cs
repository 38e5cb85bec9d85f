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
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblConcil = new System.Windows.Forms.Label();
            this.cmbConcil = new System.Windows.Forms.ComboBox();
            this.lblRegister = new System.Windows.Forms.Label();
            this.txtRegister = new System.Windows.Forms.TextBox();
            this.lblState = new System.Windows.Forms.Label();
            this.cmbState = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(12, 8);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(300, 15);
            this.lblName.Text = "Prescritor";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(12, 25);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(420, 20);
            this.txtName.TabIndex = 0;
            // 
            // lblConcil
            // 
            this.lblConcil.Location = new System.Drawing.Point(12, 55);
            this.lblConcil.Name = "lblConcil";
            this.lblConcil.Size = new System.Drawing.Size(100, 15);
            this.lblConcil.Text = "Conselho";
            // 
            // cmbConcil
            // 
            this.cmbConcil.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConcil.Location = new System.Drawing.Point(12, 72);
            this.cmbConcil.Name = "cmbConcil";
            this.cmbConcil.Size = new System.Drawing.Size(100, 21);
            this.cmbConcil.TabIndex = 1;
            // 
            // lblRegister
            // 
            this.lblRegister.Location = new System.Drawing.Point(120, 55);
            this.lblRegister.Name = "lblRegister";
            this.lblRegister.Size = new System.Drawing.Size(120, 15);
            this.lblRegister.Text = "Número";
            // 
            // txtRegister
            // 
            this.txtRegister.Location = new System.Drawing.Point(120, 72);
            this.txtRegister.Name = "txtRegister";
            this.txtRegister.Size = new System.Drawing.Size(120, 20);
            this.txtRegister.TabIndex = 2;
            // 
            // lblState
            // 
            this.lblState.Location = new System.Drawing.Point(248, 55);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(60, 15);
            this.lblState.Text = "UF";
            // 
            // cmbState
            // 
            this.cmbState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbState.Location = new System.Drawing.Point(248, 72);
            this.cmbState.Name = "cmbState";
            this.cmbState.Size = new System.Drawing.Size(60, 21);
            this.cmbState.TabIndex = 3;
            // 
            // SellPrescriberEditor
            // 
            this.Controls.Add(this.cmbState);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.txtRegister);
            this.Controls.Add(this.lblRegister);
            this.Controls.Add(this.cmbConcil);
            this.Controls.Add(this.lblConcil);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "SellPrescriberEditor";
            this.Size = new System.Drawing.Size(443, 105);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblConcil;
        private System.Windows.Forms.ComboBox cmbConcil;
        private System.Windows.Forms.Label lblRegister;
        private System.Windows.Forms.TextBox txtRegister;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.ComboBox cmbState;
    }
}
