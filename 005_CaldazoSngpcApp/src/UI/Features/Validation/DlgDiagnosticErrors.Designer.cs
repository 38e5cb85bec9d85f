namespace Caldazo.Sngpc.App.UI.Features.Validation
{
    partial class DlgDiagnosticErrors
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lvwErrors = new System.Windows.Forms.ListView();
            this.colError = new System.Windows.Forms.ColumnHeader();
            this.lblSolution = new System.Windows.Forms.Label();
            this.pnlSolution = new System.Windows.Forms.Panel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnIgnore = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(12, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(560, 18);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Erros de pré-validação";
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(12, 30);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(560, 30);
            this.lblDescription.TabIndex = 1;
            this.lblDescription.Text = "Foram encontrados erros nas movimentações. Corrija-os e valide novamente, ou ignore-os para enviar assim mesmo.";
            // 
            // lvwErrors
            // 
            this.lvwErrors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colError});
            this.lvwErrors.FullRowSelect = true;
            this.lvwErrors.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvwErrors.HideSelection = false;
            this.lvwErrors.Location = new System.Drawing.Point(12, 63);
            this.lvwErrors.MultiSelect = false;
            this.lvwErrors.Name = "lvwErrors";
            this.lvwErrors.Size = new System.Drawing.Size(560, 180);
            this.lvwErrors.TabIndex = 2;
            this.lvwErrors.UseCompatibleStateImageBehavior = false;
            this.lvwErrors.View = System.Windows.Forms.View.Details;
            this.lvwErrors.SelectedIndexChanged += new System.EventHandler(this.lvwErrors_SelectedIndexChanged);
            // 
            // colError
            // 
            this.colError.Text = "Erro";
            this.colError.Width = 540;
            // 
            // lblSolution
            // 
            this.lblSolution.Location = new System.Drawing.Point(12, 250);
            this.lblSolution.Name = "lblSolution";
            this.lblSolution.Size = new System.Drawing.Size(560, 30);
            this.lblSolution.TabIndex = 3;
            // 
            // pnlSolution
            // 
            this.pnlSolution.Location = new System.Drawing.Point(12, 283);
            this.pnlSolution.Name = "pnlSolution";
            this.pnlSolution.Size = new System.Drawing.Size(560, 100);
            this.pnlSolution.TabIndex = 4;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(156, 392);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(120, 25);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "Validar novamente";
            // 
            // btnIgnore
            // 
            this.btnIgnore.DialogResult = System.Windows.Forms.DialogResult.Ignore;
            this.btnIgnore.Location = new System.Drawing.Point(282, 392);
            this.btnIgnore.Name = "btnIgnore";
            this.btnIgnore.Size = new System.Drawing.Size(120, 25);
            this.btnIgnore.TabIndex = 6;
            this.btnIgnore.Text = "Ignorar e enviar";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(408, 392);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 25);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancelar";
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(492, 392);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 25);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "Fechar";
            this.btnClose.Visible = false;
            // 
            // DlgDiagnosticErrors
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(584, 429);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnIgnore);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.pnlSolution);
            this.Controls.Add(this.lblSolution);
            this.Controls.Add(this.lvwErrors);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgDiagnosticErrors";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Validação das movimentações";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.ListView lvwErrors;
        private System.Windows.Forms.ColumnHeader colError;
        private System.Windows.Forms.Label lblSolution;
        private System.Windows.Forms.Panel pnlSolution;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnIgnore;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnClose;
    }
}
