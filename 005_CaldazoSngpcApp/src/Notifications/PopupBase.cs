using System;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Notifications
{
    /// <summary>
    /// Aviso que aparece no canto inferior direito da tela, sem tomar o foco: título, mensagem e,
    /// quando LinkText é dado, um link que chama LinkCallback e fecha o aviso.
    /// </summary>
    public partial class PopupBase : Form
    {
        public PopupBase()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        public string LinkText
        {
            get { return lnkAction.Text; }
            set
            {
                lnkAction.Text = value;
                lnkAction.Visible = !string.IsNullOrEmpty(value);
            }
        }

        public EventHandler LinkCallback { get; set; }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var area = Screen.PrimaryScreen.WorkingArea;
            Location = new System.Drawing.Point(area.Right - Width - 8, area.Bottom - Height - 8);
        }

        private void lnkAction_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Close();
            if (LinkCallback != null)
                LinkCallback(this, EventArgs.Empty);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
