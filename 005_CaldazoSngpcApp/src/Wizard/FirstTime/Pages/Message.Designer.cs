namespace Caldazo.Sngpc.App.Wizard.FirstTime.Pages
{
    partial class Message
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
            this.lblMessage = new System.Windows.Forms.Label();
            this.lnkContacts = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(470, 20);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Cadastro concluído";
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(12, 44);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(470, 60);
            this.lblMessage.TabIndex = 1;
            this.lblMessage.Text = "Os dados da sua drogaria foram gravados.\r\n\r\nClique em Concluir para começar a usar o programa.";
            // 
            // lnkContacts
            // 
            this.lnkContacts.Location = new System.Drawing.Point(12, 116);
            this.lnkContacts.Name = "lnkContacts";
            this.lnkContacts.Size = new System.Drawing.Size(470, 20);
            this.lnkContacts.TabIndex = 2;
            this.lnkContacts.TabStop = true;
            this.lnkContacts.Text = "Dúvidas? Fale com o nosso suporte.";
            this.lnkContacts.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkContacts_LinkClicked);
            // 
            // Message
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lnkContacts);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblTitle);
            this.Name = "Message";
            this.Size = new System.Drawing.Size(494, 290);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.LinkLabel lnkContacts;
    }
}
