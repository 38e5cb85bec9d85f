namespace Caldazo.Sngpc.App.Sections.Sync.Section
{
    partial class SyncSectionView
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
            this.tsActions = new System.Windows.Forms.ToolStrip();
            this.btnSend = new System.Windows.Forms.ToolStripButton();
            this.btnSynchronize = new System.Windows.Forms.ToolStripButton();
            this.btnRemove = new System.Windows.Forms.ToolStripButton();
            this.ddInventory = new System.Windows.Forms.ToolStripDropDownButton();
            this.mnuSendInventory = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportInventory = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFinalizeInventory = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSaveInventory = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.lvwMessages = new System.Windows.Forms.ListView();
            this.colPeriod = new System.Windows.Forms.ColumnHeader();
            this.colState = new System.Windows.Forms.ColumnHeader();
            this.colHash = new System.Windows.Forms.ColumnHeader();
            this.colSendDate = new System.Windows.Forms.ColumnHeader();
            this.grpErrors = new System.Windows.Forms.GroupBox();
            this.pnlSuggestion = new System.Windows.Forms.Panel();
            this.txtErrors = new System.Windows.Forms.TextBox();
            this.txtDetails = new System.Windows.Forms.TextBox();
            this.lblHash = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.connectionStatusView = new Caldazo.Sngpc.App.Sections.Sync.Section.Controls.ConnectionStatusView();
            this.tsActions.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.grpErrors.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsActions
            // 
            this.tsActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSend,
            this.btnSynchronize,
            this.btnRemove,
            this.ddInventory});
            this.tsActions.Location = new System.Drawing.Point(0, 0);
            this.tsActions.Name = "tsActions";
            this.tsActions.Size = new System.Drawing.Size(760, 25);
            this.tsActions.TabIndex = 0;
            // 
            // btnSend
            // 
            this.btnSend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSend.Name = "btnSend";
            this.btnSend.Text = "Enviar movimentações...";
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnSynchronize
            // 
            this.btnSynchronize.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSynchronize.Name = "btnSynchronize";
            this.btnSynchronize.Text = "Sincronizar";
            this.btnSynchronize.Click += new System.EventHandler(this.btnSynchronize_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnRemove.Enabled = false;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Text = "Remover";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // ddInventory
            // 
            this.ddInventory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.ddInventory.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSendInventory,
            this.mnuImportInventory,
            this.mnuFinalizeInventory,
            this.mnuSaveInventory});
            this.ddInventory.Name = "ddInventory";
            this.ddInventory.Text = "Inventário";
            // 
            // mnuSendInventory
            // 
            this.mnuSendInventory.Name = "mnuSendInventory";
            this.mnuSendInventory.Text = "Enviar inventário...";
            this.mnuSendInventory.Click += new System.EventHandler(this.mnuSendInventory_Click);
            // 
            // mnuImportInventory
            // 
            this.mnuImportInventory.Name = "mnuImportInventory";
            this.mnuImportInventory.Text = "Importar inventário da ANVISA...";
            this.mnuImportInventory.Click += new System.EventHandler(this.mnuImportInventory_Click);
            // 
            // mnuFinalizeInventory
            // 
            this.mnuFinalizeInventory.Name = "mnuFinalizeInventory";
            this.mnuFinalizeInventory.Text = "Finalizar inventário...";
            this.mnuFinalizeInventory.Click += new System.EventHandler(this.mnuFinalizeInventory_Click);
            // 
            // mnuSaveInventory
            // 
            this.mnuSaveInventory.Name = "mnuSaveInventory";
            this.mnuSaveInventory.Text = "Salvar inventário em arquivo...";
            this.mnuSaveInventory.Click += new System.EventHandler(this.mnuSaveInventory_Click);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 25);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.lvwMessages);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.grpErrors);
            this.splitContainer.Panel2.Controls.Add(this.txtDetails);
            this.splitContainer.Panel2.Controls.Add(this.lblHash);
            this.splitContainer.Panel2.Controls.Add(this.lblDescription);
            this.splitContainer.Panel2.Controls.Add(this.lblTitle);
            this.splitContainer.Size = new System.Drawing.Size(760, 425);
            this.splitContainer.SplitterDistance = 200;
            this.splitContainer.TabIndex = 1;
            // 
            // lvwMessages
            // 
            this.lvwMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colPeriod,
            this.colState,
            this.colHash,
            this.colSendDate});
            this.lvwMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwMessages.FullRowSelect = true;
            this.lvwMessages.HideSelection = false;
            this.lvwMessages.Location = new System.Drawing.Point(0, 0);
            this.lvwMessages.MultiSelect = false;
            this.lvwMessages.Name = "lvwMessages";
            this.lvwMessages.Size = new System.Drawing.Size(760, 200);
            this.lvwMessages.TabIndex = 0;
            this.lvwMessages.UseCompatibleStateImageBehavior = false;
            this.lvwMessages.View = System.Windows.Forms.View.Details;
            this.lvwMessages.ItemActivate += new System.EventHandler(this.lvwMessages_ItemActivate);
            this.lvwMessages.SelectedIndexChanged += new System.EventHandler(this.lvwMessages_SelectedIndexChanged);
            // 
            // colPeriod
            // 
            this.colPeriod.Text = "Período";
            this.colPeriod.Width = 160;
            // 
            // colState
            // 
            this.colState.Text = "Estado";
            this.colState.Width = 200;
            // 
            // colHash
            // 
            this.colHash.Text = "Hash";
            this.colHash.Width = 250;
            // 
            // colSendDate
            // 
            this.colSendDate.Text = "Enviado em";
            this.colSendDate.Width = 90;
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(6, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(748, 18);
            this.lblTitle.TabIndex = 0;
            // 
            // lblDescription
            // 
            this.lblDescription.Location = new System.Drawing.Point(6, 26);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(748, 16);
            this.lblDescription.TabIndex = 1;
            // 
            // lblHash
            // 
            this.lblHash.Location = new System.Drawing.Point(6, 44);
            this.lblHash.Name = "lblHash";
            this.lblHash.Size = new System.Drawing.Size(748, 16);
            this.lblHash.TabIndex = 2;
            // 
            // txtDetails
            // 
            this.txtDetails.Location = new System.Drawing.Point(6, 62);
            this.txtDetails.Multiline = true;
            this.txtDetails.Name = "txtDetails";
            this.txtDetails.ReadOnly = true;
            this.txtDetails.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDetails.Size = new System.Drawing.Size(370, 150);
            this.txtDetails.TabIndex = 3;
            // 
            // grpErrors
            // 
            this.grpErrors.Controls.Add(this.pnlSuggestion);
            this.grpErrors.Controls.Add(this.txtErrors);
            this.grpErrors.Location = new System.Drawing.Point(382, 56);
            this.grpErrors.Name = "grpErrors";
            this.grpErrors.Size = new System.Drawing.Size(372, 156);
            this.grpErrors.TabIndex = 4;
            this.grpErrors.TabStop = false;
            this.grpErrors.Text = "Erros da ANVISA";
            this.grpErrors.Visible = false;
            // 
            // txtErrors
            // 
            this.txtErrors.Location = new System.Drawing.Point(6, 16);
            this.txtErrors.Multiline = true;
            this.txtErrors.Name = "txtErrors";
            this.txtErrors.ReadOnly = true;
            this.txtErrors.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtErrors.Size = new System.Drawing.Size(360, 84);
            this.txtErrors.TabIndex = 0;
            // 
            // pnlSuggestion
            // 
            this.pnlSuggestion.Location = new System.Drawing.Point(6, 104);
            this.pnlSuggestion.Name = "pnlSuggestion";
            this.pnlSuggestion.Size = new System.Drawing.Size(360, 46);
            this.pnlSuggestion.TabIndex = 1;
            // 
            // connectionStatusView
            // 
            this.connectionStatusView.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.connectionStatusView.Location = new System.Drawing.Point(0, 450);
            this.connectionStatusView.Name = "connectionStatusView";
            this.connectionStatusView.Size = new System.Drawing.Size(760, 24);
            this.connectionStatusView.TabIndex = 2;
            // 
            // SyncSectionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.connectionStatusView);
            this.Controls.Add(this.tsActions);
            this.Name = "SyncSectionView";
            this.Size = new System.Drawing.Size(760, 474);
            this.tsActions.ResumeLayout(false);
            this.tsActions.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            this.splitContainer.ResumeLayout(false);
            this.grpErrors.ResumeLayout(false);
            this.grpErrors.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip tsActions;
        private System.Windows.Forms.ToolStripButton btnSend;
        private System.Windows.Forms.ToolStripButton btnSynchronize;
        private System.Windows.Forms.ToolStripButton btnRemove;
        private System.Windows.Forms.ToolStripDropDownButton ddInventory;
        private System.Windows.Forms.ToolStripMenuItem mnuSendInventory;
        private System.Windows.Forms.ToolStripMenuItem mnuImportInventory;
        private System.Windows.Forms.ToolStripMenuItem mnuFinalizeInventory;
        private System.Windows.Forms.ToolStripMenuItem mnuSaveInventory;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ListView lvwMessages;
        private System.Windows.Forms.ColumnHeader colPeriod;
        private System.Windows.Forms.ColumnHeader colState;
        private System.Windows.Forms.ColumnHeader colHash;
        private System.Windows.Forms.ColumnHeader colSendDate;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblHash;
        private System.Windows.Forms.TextBox txtDetails;
        private System.Windows.Forms.GroupBox grpErrors;
        private System.Windows.Forms.TextBox txtErrors;
        private System.Windows.Forms.Panel pnlSuggestion;
        private Caldazo.Sngpc.App.Sections.Sync.Section.Controls.ConnectionStatusView connectionStatusView;
    }
}
