namespace Caldazo.Sngpc.App
{
    partial class FrmMain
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
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblTask = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDrugstoreForm = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOperations = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewPurchase = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewSale = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewTransfer = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewLost = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBackupConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBackupRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReports = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUpdateChemistries = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUpdateMedicines = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFeedback = new System.Windows.Forms.ToolStripMenuItem();
            this.tabSections = new System.Windows.Forms.TabControl();
            this.tabTimeline = new System.Windows.Forms.TabPage();
            this.timelineSectionView = new Caldazo.Sngpc.App.Sections.Timeline.Section.TimelineSectionView();
            this.tabSync = new System.Windows.Forms.TabPage();
            this.syncSectionView = new Caldazo.Sngpc.App.Sections.Sync.Section.SyncSectionView();
            this.tabAssociations = new System.Windows.Forms.TabPage();
            this.associationsSectionView = new Caldazo.Sngpc.App.Sections.Associations.AssociationsSectionView();
            this.statusStrip.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.tabSections.SuspendLayout();
            this.tabTimeline.SuspendLayout();
            this.tabSync.SuspendLayout();
            this.tabAssociations.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuOperations,
            this.mnuTools,
            this.mnuHelp});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(784, 24);
            this.menuStrip.TabIndex = 1;
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDrugstoreForm,
            this.mnuFileSeparator,
            this.mnuExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Text = "&Arquivo";
            // 
            // mnuDrugstoreForm
            // 
            this.mnuDrugstoreForm.Name = "mnuDrugstoreForm";
            this.mnuDrugstoreForm.Text = "Dados da &drogaria...";
            this.mnuDrugstoreForm.Click += new System.EventHandler(this.mnuDrugstoreForm_Click);
            // 
            // mnuFileSeparator
            // 
            this.mnuFileSeparator.Name = "mnuFileSeparator";
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Text = "&Sair";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuOperations
            // 
            this.mnuOperations.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewPurchase,
            this.mnuNewSale,
            this.mnuNewTransfer,
            this.mnuNewLost});
            this.mnuOperations.Name = "mnuOperations";
            this.mnuOperations.Text = "&Movimentações";
            // 
            // mnuNewPurchase
            // 
            this.mnuNewPurchase.Name = "mnuNewPurchase";
            this.mnuNewPurchase.Text = "Nova &compra...";
            this.mnuNewPurchase.Click += new System.EventHandler(this.mnuNewPurchase_Click);
            // 
            // mnuNewSale
            // 
            this.mnuNewSale.Name = "mnuNewSale";
            this.mnuNewSale.Text = "Nova &venda...";
            this.mnuNewSale.Click += new System.EventHandler(this.mnuNewSale_Click);
            // 
            // mnuNewTransfer
            // 
            this.mnuNewTransfer.Name = "mnuNewTransfer";
            this.mnuNewTransfer.Text = "Nova &transferência...";
            this.mnuNewTransfer.Click += new System.EventHandler(this.mnuNewTransfer_Click);
            // 
            // mnuNewLost
            // 
            this.mnuNewLost.Name = "mnuNewLost";
            this.mnuNewLost.Text = "Nova &perda...";
            this.mnuNewLost.Click += new System.EventHandler(this.mnuNewLost_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuBackupConfig,
            this.mnuBackupRestore,
            this.mnuReports,
            this.mnuUpdateChemistries,
            this.mnuUpdateMedicines});
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.Text = "&Ferramentas";
            // 
            // mnuBackupConfig
            // 
            this.mnuBackupConfig.Name = "mnuBackupConfig";
            this.mnuBackupConfig.Text = "&Backup...";
            this.mnuBackupConfig.Click += new System.EventHandler(this.mnuBackupConfig_Click);
            // 
            // mnuBackupRestore
            // 
            this.mnuBackupRestore.Name = "mnuBackupRestore";
            this.mnuBackupRestore.Text = "&Restaurar backup...";
            this.mnuBackupRestore.Click += new System.EventHandler(this.mnuBackupRestore_Click);
            // 
            // mnuReports
            // 
            this.mnuReports.Name = "mnuReports";
            this.mnuReports.Text = "Relatórios e &livros...";
            this.mnuReports.Click += new System.EventHandler(this.mnuReports_Click);
            // 
            // mnuUpdateChemistries
            // 
            this.mnuUpdateChemistries.Name = "mnuUpdateChemistries";
            this.mnuUpdateChemistries.Text = "Atualizar &substâncias pela internet";
            this.mnuUpdateChemistries.Click += new System.EventHandler(this.mnuUpdateChemistries_Click);
            // 
            // mnuUpdateMedicines
            // 
            this.mnuUpdateMedicines.Name = "mnuUpdateMedicines";
            this.mnuUpdateMedicines.Text = "Atualizar &medicamentos pela internet";
            this.mnuUpdateMedicines.Click += new System.EventHandler(this.mnuUpdateMedicines_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFeedback});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Text = "Aj&uda";
            // 
            // mnuFeedback
            // 
            this.mnuFeedback.Name = "mnuFeedback";
            this.mnuFeedback.Text = "&Enviar opinião...";
            this.mnuFeedback.Click += new System.EventHandler(this.mnuFeedback_Click);
            // 
            // tabSections
            // 
            this.tabSections.Controls.Add(this.tabTimeline);
            this.tabSections.Controls.Add(this.tabSync);
            this.tabSections.Controls.Add(this.tabAssociations);
            this.tabSections.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabSections.Location = new System.Drawing.Point(0, 24);
            this.tabSections.Name = "tabSections";
            this.tabSections.SelectedIndex = 0;
            this.tabSections.Size = new System.Drawing.Size(784, 514);
            this.tabSections.TabIndex = 2;
            // 
            // tabTimeline
            // 
            this.tabTimeline.Controls.Add(this.timelineSectionView);
            this.tabTimeline.Name = "tabTimeline";
            this.tabTimeline.Text = "Linha do tempo";
            // 
            // timelineSectionView
            // 
            this.timelineSectionView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.timelineSectionView.Name = "timelineSectionView";
            // 
            // tabSync
            this.tabSync.Controls.Add(this.syncSectionView);
            this.tabSync.Location = new System.Drawing.Point(4, 22);
            this.tabSync.Name = "tabSync";
            this.tabSync.Size = new System.Drawing.Size(776, 488);
            this.tabSync.TabIndex = 0;
            this.tabSync.Text = "Transmissão";
            this.tabSync.UseVisualStyleBackColor = true;
            // syncSectionView
            this.syncSectionView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.syncSectionView.Location = new System.Drawing.Point(0, 0);
            this.syncSectionView.Name = "syncSectionView";
            this.syncSectionView.Size = new System.Drawing.Size(776, 488);
            this.syncSectionView.TabIndex = 0;
            // 
            // tabAssociations
            // 
            this.tabAssociations.Controls.Add(this.associationsSectionView);
            this.tabAssociations.Location = new System.Drawing.Point(4, 22);
            this.tabAssociations.Name = "tabAssociations";
            this.tabAssociations.Size = new System.Drawing.Size(776, 488);
            this.tabAssociations.TabIndex = 0;
            this.tabAssociations.Text = "Associações";
            this.tabAssociations.UseVisualStyleBackColor = true;
            // 
            // associationsSectionView
            // 
            this.associationsSectionView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.associationsSectionView.Location = new System.Drawing.Point(0, 0);
            this.associationsSectionView.Name = "associationsSectionView";
            this.associationsSectionView.Size = new System.Drawing.Size(776, 488);
            this.associationsSectionView.TabIndex = 0;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblTask});
            this.statusStrip.Location = new System.Drawing.Point(0, 538);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(784, 22);
            this.statusStrip.TabIndex = 0;
            // 
            // lblTask
            // 
            this.lblTask.Name = "lblTask";
            this.lblTask.Size = new System.Drawing.Size(0, 17);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 560);
            this.Controls.Add(this.tabSections);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Caldazo SNGPC";
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.tabTimeline.ResumeLayout(false);
            this.tabSync.ResumeLayout(false);
            this.tabAssociations.ResumeLayout(false);
            this.tabSections.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel lblTask;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuDrugstoreForm;
        private System.Windows.Forms.ToolStripSeparator mnuFileSeparator;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem mnuOperations;
        private System.Windows.Forms.ToolStripMenuItem mnuNewPurchase;
        private System.Windows.Forms.ToolStripMenuItem mnuNewSale;
        private System.Windows.Forms.ToolStripMenuItem mnuNewTransfer;
        private System.Windows.Forms.ToolStripMenuItem mnuNewLost;
        private System.Windows.Forms.ToolStripMenuItem mnuTools;
        private System.Windows.Forms.ToolStripMenuItem mnuBackupConfig;
        private System.Windows.Forms.ToolStripMenuItem mnuBackupRestore;
        private System.Windows.Forms.ToolStripMenuItem mnuReports;
        private System.Windows.Forms.ToolStripMenuItem mnuUpdateChemistries;
        private System.Windows.Forms.ToolStripMenuItem mnuUpdateMedicines;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuFeedback;
        private System.Windows.Forms.TabControl tabSections;
        private System.Windows.Forms.TabPage tabTimeline;
        private Caldazo.Sngpc.App.Sections.Timeline.Section.TimelineSectionView timelineSectionView;
        private System.Windows.Forms.TabPage tabSync;
        private Caldazo.Sngpc.App.Sections.Sync.Section.SyncSectionView syncSectionView;
        private System.Windows.Forms.TabPage tabAssociations;
        private Caldazo.Sngpc.App.Sections.Associations.AssociationsSectionView associationsSectionView;
    }
}
