namespace Caldazo.Sngpc.App.Wizard.FirstTime.Pages
{
    partial class OperationMode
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.rdbDrugsAndChemistries = new System.Windows.Forms.RadioButton();
            this.rdbDrugsOnly = new System.Windows.Forms.RadioButton();
            this.rdbChemistriesOnly = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(470, 20);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Modo de operação";
            // 
            // lblText
            // 
            this.lblText.Location = new System.Drawing.Point(12, 44);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(470, 20);
            this.lblText.TabIndex = 1;
            this.lblText.Text = "O que a sua drogaria movimenta?";
            // 
            // rdbDrugsAndChemistries
            // 
            this.rdbDrugsAndChemistries.Checked = true;
            this.rdbDrugsAndChemistries.Location = new System.Drawing.Point(24, 72);
            this.rdbDrugsAndChemistries.Name = "rdbDrugsAndChemistries";
            this.rdbDrugsAndChemistries.Size = new System.Drawing.Size(300, 20);
            this.rdbDrugsAndChemistries.TabIndex = 2;
            this.rdbDrugsAndChemistries.TabStop = true;
            this.rdbDrugsAndChemistries.Text = "Medicamentos e insumos";
            // 
            // rdbDrugsOnly
            // 
            this.rdbDrugsOnly.Location = new System.Drawing.Point(24, 98);
            this.rdbDrugsOnly.Name = "rdbDrugsOnly";
            this.rdbDrugsOnly.Size = new System.Drawing.Size(300, 20);
            this.rdbDrugsOnly.TabIndex = 3;
            this.rdbDrugsOnly.Text = "Somente medicamentos";
            // 
            // rdbChemistriesOnly
            // 
            this.rdbChemistriesOnly.Location = new System.Drawing.Point(24, 124);
            this.rdbChemistriesOnly.Name = "rdbChemistriesOnly";
            this.rdbChemistriesOnly.Size = new System.Drawing.Size(300, 20);
            this.rdbChemistriesOnly.TabIndex = 4;
            this.rdbChemistriesOnly.Text = "Somente insumos";
            // 
            // OperationMode
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rdbChemistriesOnly);
            this.Controls.Add(this.rdbDrugsOnly);
            this.Controls.Add(this.rdbDrugsAndChemistries);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.lblTitle);
            this.Name = "OperationMode";
            this.Size = new System.Drawing.Size(494, 290);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.RadioButton rdbDrugsAndChemistries;
        private System.Windows.Forms.RadioButton rdbDrugsOnly;
        private System.Windows.Forms.RadioButton rdbChemistriesOnly;
    }
}
