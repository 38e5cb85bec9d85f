namespace Caldazo.Sngpc.App.Sections.Timeline.Section
{
    partial class TimelineSectionView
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
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnInsert = new System.Windows.Forms.ToolStripButton();
            this.btnInsertInventory = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnView = new System.Windows.Forms.ToolStripButton();
            this.btnEdit = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.btnSendInventory = new System.Windows.Forms.ToolStripButton();
            this.timelineFilterView = new Caldazo.Sngpc.App.Sections.Timeline.Filter.TimelineFilterView();
            this.lstOperations = new System.Windows.Forms.ListView();
            this.colText = new System.Windows.Forms.ColumnHeader();
            this.colManGroup = new System.Windows.Forms.ColumnHeader();
            this.colDate = new System.Windows.Forms.ColumnHeader();
            this.colCount = new System.Windows.Forms.ColumnHeader();
            this.pnlPages = new System.Windows.Forms.Panel();
            this.btnPreviousPage = new System.Windows.Forms.Button();
            this.lblPage = new System.Windows.Forms.Label();
            this.btnNextPage = new System.Windows.Forms.Button();
            this.toolStrip.SuspendLayout();
            this.pnlPages.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnInsert,
            this.btnInsertInventory,
            this.toolStripSeparator1,
            this.btnView,
            this.btnEdit,
            this.btnDelete,
            this.btnSendInventory});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(760, 25);
            this.toolStrip.TabIndex = 0;
            // 
            // btnInsert
            // 
            this.btnInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Text = "Nova movimentação";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnInsertInventory
            // 
            this.btnInsertInventory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnInsertInventory.Name = "btnInsertInventory";
            this.btnInsertInventory.Text = "Novo inventário";
            this.btnInsertInventory.Click += new System.EventHandler(this.btnInsertInventory_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // btnView
            // 
            this.btnView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnView.Enabled = false;
            this.btnView.Name = "btnView";
            this.btnView.Text = "Visualizar";
            this.btnView.Click += new System.EventHandler(this.btnView_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnEdit.Enabled = false;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Text = "Editar";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnDelete.Enabled = false;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Text = "Excluir";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSendInventory
            // 
            this.btnSendInventory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSendInventory.Name = "btnSendInventory";
            this.btnSendInventory.Text = "Enviar inventário";
            this.btnSendInventory.Visible = false;
            this.btnSendInventory.Click += new System.EventHandler(this.btnSendInventory_Click);
            // 
            // timelineFilterView
            // 
            this.timelineFilterView.Dock = System.Windows.Forms.DockStyle.Top;
            this.timelineFilterView.Location = new System.Drawing.Point(0, 25);
            this.timelineFilterView.Name = "timelineFilterView";
            this.timelineFilterView.Size = new System.Drawing.Size(760, 32);
            this.timelineFilterView.TabIndex = 1;
            // 
            // lstOperations
            // 
            this.lstOperations.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colText,
            this.colManGroup,
            this.colDate,
            this.colCount});
            this.lstOperations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstOperations.FullRowSelect = true;
            this.lstOperations.HideSelection = false;
            this.lstOperations.Location = new System.Drawing.Point(0, 57);
            this.lstOperations.MultiSelect = false;
            this.lstOperations.Name = "lstOperations";
            this.lstOperations.Size = new System.Drawing.Size(760, 371);
            this.lstOperations.TabIndex = 2;
            this.lstOperations.UseCompatibleStateImageBehavior = false;
            this.lstOperations.View = System.Windows.Forms.View.Details;
            this.lstOperations.SelectedIndexChanged += new System.EventHandler(this.lstOperations_SelectedIndexChanged);
            this.lstOperations.DoubleClick += new System.EventHandler(this.lstOperations_DoubleClick);
            // 
            // colText
            // 
            this.colText.Text = "Operação";
            this.colText.Width = 350;
            // 
            // colManGroup
            // 
            this.colManGroup.Text = "Lote";
            this.colManGroup.Width = 150;
            // 
            // colDate
            // 
            this.colDate.Text = "Data";
            this.colDate.Width = 100;
            // 
            // colCount
            // 
            this.colCount.Text = "Quantidade";
            this.colCount.Width = 150;
            // 
            // pnlPages
            // 
            this.pnlPages.Controls.Add(this.btnPreviousPage);
            this.pnlPages.Controls.Add(this.lblPage);
            this.pnlPages.Controls.Add(this.btnNextPage);
            this.pnlPages.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlPages.Location = new System.Drawing.Point(0, 428);
            this.pnlPages.Name = "pnlPages";
            this.pnlPages.Size = new System.Drawing.Size(760, 32);
            this.pnlPages.TabIndex = 3;
            // 
            // btnPreviousPage
            // 
            this.btnPreviousPage.Location = new System.Drawing.Point(3, 4);
            this.btnPreviousPage.Name = "btnPreviousPage";
            this.btnPreviousPage.Size = new System.Drawing.Size(75, 23);
            this.btnPreviousPage.TabIndex = 0;
            this.btnPreviousPage.Text = "< Anterior";
            this.btnPreviousPage.Click += new System.EventHandler(this.btnPreviousPage_Click);
            // 
            // lblPage
            // 
            this.lblPage.Location = new System.Drawing.Point(84, 4);
            this.lblPage.Name = "lblPage";
            this.lblPage.Size = new System.Drawing.Size(120, 23);
            this.lblPage.TabIndex = 1;
            this.lblPage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnNextPage
            // 
            this.btnNextPage.Location = new System.Drawing.Point(210, 4);
            this.btnNextPage.Name = "btnNextPage";
            this.btnNextPage.Size = new System.Drawing.Size(75, 23);
            this.btnNextPage.TabIndex = 2;
            this.btnNextPage.Text = "Próxima >";
            this.btnNextPage.Click += new System.EventHandler(this.btnNextPage_Click);
            // 
            // TimelineSectionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lstOperations);
            this.Controls.Add(this.pnlPages);
            this.Controls.Add(this.timelineFilterView);
            this.Controls.Add(this.toolStrip);
            this.Name = "TimelineSectionView";
            this.Size = new System.Drawing.Size(760, 460);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.pnlPages.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton btnInsert;
        private System.Windows.Forms.ToolStripButton btnInsertInventory;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnView;
        private System.Windows.Forms.ToolStripButton btnEdit;
        private System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.ToolStripButton btnSendInventory;
        private Caldazo.Sngpc.App.Sections.Timeline.Filter.TimelineFilterView timelineFilterView;
        private System.Windows.Forms.ListView lstOperations;
        private System.Windows.Forms.ColumnHeader colText;
        private System.Windows.Forms.ColumnHeader colManGroup;
        private System.Windows.Forms.ColumnHeader colDate;
        private System.Windows.Forms.ColumnHeader colCount;
        private System.Windows.Forms.Panel pnlPages;
        private System.Windows.Forms.Button btnPreviousPage;
        private System.Windows.Forms.Label lblPage;
        private System.Windows.Forms.Button btnNextPage;
    }
}
