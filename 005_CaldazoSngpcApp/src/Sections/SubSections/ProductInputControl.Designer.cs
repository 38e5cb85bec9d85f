namespace Caldazo.Sngpc.App.Sections.SubSections
{
    partial class ProductInputControl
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
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblRegMs = new System.Windows.Forms.Label();
            this.txtRegMs = new System.Windows.Forms.TextBox();
            this.lblProductType = new System.Windows.Forms.Label();
            this.cboProductType = new System.Windows.Forms.ComboBox();
            this.lblProductClass = new System.Windows.Forms.Label();
            this.cboProductClass = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(3, 6);
            this.lblName.Name = "lblName";
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Nome:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(90, 3);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(280, 20);
            this.txtName.TabIndex = 1;
            // 
            // lblRegMs
            // 
            this.lblRegMs.AutoSize = true;
            this.lblRegMs.Location = new System.Drawing.Point(3, 33);
            this.lblRegMs.Name = "lblRegMs";
            this.lblRegMs.TabIndex = 2;
            this.lblRegMs.Text = "Registro MS:";
            // 
            // txtRegMs
            // 
            this.txtRegMs.Location = new System.Drawing.Point(90, 30);
            this.txtRegMs.Name = "txtRegMs";
            this.txtRegMs.Size = new System.Drawing.Size(150, 20);
            this.txtRegMs.TabIndex = 3;
            // 
            // lblProductType
            // 
            this.lblProductType.AutoSize = true;
            this.lblProductType.Location = new System.Drawing.Point(3, 60);
            this.lblProductType.Name = "lblProductType";
            this.lblProductType.TabIndex = 4;
            this.lblProductType.Text = "Tipo:";
            // 
            // cboProductType
            // 
            this.cboProductType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProductType.Items.AddRange(new object[] {
            "Medicamento",
            "Insumo"});
            this.cboProductType.Location = new System.Drawing.Point(90, 57);
            this.cboProductType.Name = "cboProductType";
            this.cboProductType.Size = new System.Drawing.Size(150, 21);
            this.cboProductType.TabIndex = 5;
            // 
            // lblProductClass
            // 
            this.lblProductClass.AutoSize = true;
            this.lblProductClass.Location = new System.Drawing.Point(3, 87);
            this.lblProductClass.Name = "lblProductClass";
            this.lblProductClass.TabIndex = 6;
            this.lblProductClass.Text = "Classe:";
            // 
            // cboProductClass
            // 
            this.cboProductClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProductClass.Items.AddRange(new object[] {
            "Sujeito a controle especial",
            "Antimicrobiano"});
            this.cboProductClass.Location = new System.Drawing.Point(90, 84);
            this.cboProductClass.Name = "cboProductClass";
            this.cboProductClass.Size = new System.Drawing.Size(200, 21);
            this.cboProductClass.TabIndex = 7;
            // 
            // ProductInputControl
            // 
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblRegMs);
            this.Controls.Add(this.txtRegMs);
            this.Controls.Add(this.lblProductType);
            this.Controls.Add(this.cboProductType);
            this.Controls.Add(this.lblProductClass);
            this.Controls.Add(this.cboProductClass);
            this.Name = "ProductInputControl";
            this.Size = new System.Drawing.Size(380, 112);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblRegMs;
        private System.Windows.Forms.TextBox txtRegMs;
        private System.Windows.Forms.Label lblProductType;
        private System.Windows.Forms.ComboBox cboProductType;
        private System.Windows.Forms.Label lblProductClass;
        private System.Windows.Forms.ComboBox cboProductClass;
    }
}
