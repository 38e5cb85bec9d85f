namespace Caldazo.Sngpc.App.Sections.Timeline.Filter
{
    partial class TimelineFilterView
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
            this.lblSearch = new System.Windows.Forms.Label();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.chkInitialDate = new System.Windows.Forms.CheckBox();
            this.dtpInitialDate = new System.Windows.Forms.DateTimePicker();
            this.chkFinalDate = new System.Windows.Forms.CheckBox();
            this.dtpFinalDate = new System.Windows.Forms.DateTimePicker();
            this.btnSearch = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblSearch
            // 
            this.lblSearch.AutoSize = true;
            this.lblSearch.Location = new System.Drawing.Point(3, 9);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(53, 13);
            this.lblSearch.TabIndex = 0;
            this.lblSearch.Text = "Pesquisar:";
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(62, 6);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(200, 20);
            this.txtSearch.TabIndex = 1;
            this.txtSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearch_KeyDown);
            // 
            // chkInitialDate
            // 
            this.chkInitialDate.AutoSize = true;
            this.chkInitialDate.Location = new System.Drawing.Point(272, 8);
            this.chkInitialDate.Name = "chkInitialDate";
            this.chkInitialDate.Size = new System.Drawing.Size(40, 17);
            this.chkInitialDate.TabIndex = 2;
            this.chkInitialDate.Text = "De:";
            this.chkInitialDate.CheckedChanged += new System.EventHandler(this.chkInitialDate_CheckedChanged);
            // 
            // dtpInitialDate
            // 
            this.dtpInitialDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpInitialDate.Location = new System.Drawing.Point(318, 6);
            this.dtpInitialDate.Name = "dtpInitialDate";
            this.dtpInitialDate.Size = new System.Drawing.Size(100, 20);
            this.dtpInitialDate.TabIndex = 3;
            this.dtpInitialDate.ValueChanged += new System.EventHandler(this.dtpInitialDate_ValueChanged);
            // 
            // chkFinalDate
            // 
            this.chkFinalDate.AutoSize = true;
            this.chkFinalDate.Location = new System.Drawing.Point(428, 8);
            this.chkFinalDate.Name = "chkFinalDate";
            this.chkFinalDate.Size = new System.Drawing.Size(45, 17);
            this.chkFinalDate.TabIndex = 4;
            this.chkFinalDate.Text = "Até:";
            this.chkFinalDate.CheckedChanged += new System.EventHandler(this.chkFinalDate_CheckedChanged);
            // 
            // dtpFinalDate
            // 
            this.dtpFinalDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFinalDate.Location = new System.Drawing.Point(479, 6);
            this.dtpFinalDate.Name = "dtpFinalDate";
            this.dtpFinalDate.Size = new System.Drawing.Size(100, 20);
            this.dtpFinalDate.TabIndex = 5;
            this.dtpFinalDate.ValueChanged += new System.EventHandler(this.dtpFinalDate_ValueChanged);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(589, 4);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 6;
            this.btnSearch.Text = "Pesquisar";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // TimelineFilterView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblSearch);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.chkInitialDate);
            this.Controls.Add(this.dtpInitialDate);
            this.Controls.Add(this.chkFinalDate);
            this.Controls.Add(this.dtpFinalDate);
            this.Controls.Add(this.btnSearch);
            this.Name = "TimelineFilterView";
            this.Size = new System.Drawing.Size(680, 32);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblSearch;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.CheckBox chkInitialDate;
        private System.Windows.Forms.DateTimePicker dtpInitialDate;
        private System.Windows.Forms.CheckBox chkFinalDate;
        private System.Windows.Forms.DateTimePicker dtpFinalDate;
        private System.Windows.Forms.Button btnSearch;
    }
}
