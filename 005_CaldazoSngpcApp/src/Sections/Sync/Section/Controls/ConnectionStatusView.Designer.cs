namespace Caldazo.Sngpc.App.Sections.Sync.Section.Controls
{
    partial class ConnectionStatusView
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
            this.lnkStatus = new System.Windows.Forms.LinkLabel();
            this.pbQuality = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lnkStatus
            // 
            this.lnkStatus.Location = new System.Drawing.Point(3, 5);
            this.lnkStatus.Name = "lnkStatus";
            this.lnkStatus.Size = new System.Drawing.Size(400, 16);
            this.lnkStatus.TabIndex = 0;
            this.lnkStatus.TabStop = true;
            this.lnkStatus.Text = "Sem conexão com a ANVISA.";
            this.lnkStatus.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkStatus_LinkClicked);
            // 
            // pbQuality
            // 
            this.pbQuality.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pbQuality.Location = new System.Drawing.Point(657, 4);
            this.pbQuality.Name = "pbQuality";
            this.pbQuality.Size = new System.Drawing.Size(100, 16);
            this.pbQuality.TabIndex = 1;
            // 
            // ConnectionStatusView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbQuality);
            this.Controls.Add(this.lnkStatus);
            this.Name = "ConnectionStatusView";
            this.Size = new System.Drawing.Size(760, 24);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.LinkLabel lnkStatus;
        private System.Windows.Forms.ProgressBar pbQuality;
    }
}
