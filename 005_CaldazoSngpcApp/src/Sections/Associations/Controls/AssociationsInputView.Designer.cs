namespace Caldazo.Sngpc.App.Sections.Associations.Controls
{
    partial class AssociationsInputView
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
            this.lblAssociationName = new System.Windows.Forms.Label();
            this.txtAssociationName = new System.Windows.Forms.TextBox();
            this.lblChemistry = new System.Windows.Forms.Label();
            this.cboChemistry = new System.Windows.Forms.ComboBox();
            this.btnInsertChemistry = new System.Windows.Forms.Button();
            this.lstChemistries = new System.Windows.Forms.ListView();
            this.btnRemoveChemistry = new System.Windows.Forms.Button();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblAssociationName
            // 
            this.lblAssociationName.AutoSize = true;
            this.lblAssociationName.Location = new System.Drawing.Point(9, 12);
            this.lblAssociationName.Name = "lblAssociationName";
            this.lblAssociationName.Size = new System.Drawing.Size(106, 13);
            this.lblAssociationName.TabIndex = 0;
            this.lblAssociationName.Text = "Nome da associação:";
            // 
            // txtAssociationName
            // 
            this.txtAssociationName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAssociationName.Location = new System.Drawing.Point(12, 28);
            this.txtAssociationName.MaxLength = 256;
            this.txtAssociationName.Name = "txtAssociationName";
            this.txtAssociationName.Size = new System.Drawing.Size(360, 20);
            this.txtAssociationName.TabIndex = 1;
            // 
            // lblChemistry
            // 
            this.lblChemistry.AutoSize = true;
            this.lblChemistry.Location = new System.Drawing.Point(9, 58);
            this.lblChemistry.Name = "lblChemistry";
            this.lblChemistry.Size = new System.Drawing.Size(80, 13);
            this.lblChemistry.TabIndex = 2;
            this.lblChemistry.Text = "Princípio ativo:";
            // 
            // cboChemistry
            // 
            this.cboChemistry.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboChemistry.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cboChemistry.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboChemistry.DisplayMember = "NAME";
            this.cboChemistry.Location = new System.Drawing.Point(12, 74);
            this.cboChemistry.Name = "cboChemistry";
            this.cboChemistry.Size = new System.Drawing.Size(279, 21);
            this.cboChemistry.TabIndex = 3;
            this.cboChemistry.ValueMember = "ID";
            // 
            // btnInsertChemistry
            // 
            this.btnInsertChemistry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInsertChemistry.Location = new System.Drawing.Point(297, 73);
            this.btnInsertChemistry.Name = "btnInsertChemistry";
            this.btnInsertChemistry.Size = new System.Drawing.Size(75, 23);
            this.btnInsertChemistry.TabIndex = 4;
            this.btnInsertChemistry.Text = "&Inserir";
            this.btnInsertChemistry.UseVisualStyleBackColor = true;
            this.btnInsertChemistry.Click += new System.EventHandler(this.btnInsertChemistry_Click);
            // 
            // lstChemistries
            // 
            this.lstChemistries.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstChemistries.FullRowSelect = true;
            this.lstChemistries.HideSelection = false;
            this.lstChemistries.Location = new System.Drawing.Point(12, 104);
            this.lstChemistries.MultiSelect = false;
            this.lstChemistries.Name = "lstChemistries";
            this.lstChemistries.Size = new System.Drawing.Size(360, 240);
            this.lstChemistries.TabIndex = 5;
            this.lstChemistries.UseCompatibleStateImageBehavior = false;
            this.lstChemistries.View = System.Windows.Forms.View.Details;
            this.lstChemistries.SelectedIndexChanged += new System.EventHandler(this.lstChemistries_SelectedIndexChanged);
            // 
            // btnRemoveChemistry
            // 
            this.btnRemoveChemistry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemoveChemistry.Enabled = false;
            this.btnRemoveChemistry.Location = new System.Drawing.Point(12, 350);
            this.btnRemoveChemistry.Name = "btnRemoveChemistry";
            this.btnRemoveChemistry.Size = new System.Drawing.Size(140, 23);
            this.btnRemoveChemistry.TabIndex = 6;
            this.btnRemoveChemistry.Text = "&Remover princípio ativo";
            this.btnRemoveChemistry.UseVisualStyleBackColor = true;
            this.btnRemoveChemistry.Click += new System.EventHandler(this.btnRemoveChemistry_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnConfirm.Location = new System.Drawing.Point(216, 350);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 7;
            this.btnConfirm.Text = "&Confirmar";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(297, 350);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "C&ancelar";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // AssociationsInputView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblAssociationName);
            this.Controls.Add(this.txtAssociationName);
            this.Controls.Add(this.lblChemistry);
            this.Controls.Add(this.cboChemistry);
            this.Controls.Add(this.btnInsertChemistry);
            this.Controls.Add(this.lstChemistries);
            this.Controls.Add(this.btnRemoveChemistry);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.btnCancel);
            this.Name = "AssociationsInputView";
            this.Size = new System.Drawing.Size(384, 385);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblAssociationName;
        private System.Windows.Forms.TextBox txtAssociationName;
        private System.Windows.Forms.Label lblChemistry;
        private System.Windows.Forms.ComboBox cboChemistry;
        private System.Windows.Forms.Button btnInsertChemistry;
        private System.Windows.Forms.ListView lstChemistries;
        private System.Windows.Forms.Button btnRemoveChemistry;
        private System.Windows.Forms.Button btnConfirm;
        private System.Windows.Forms.Button btnCancel;
    }
}
