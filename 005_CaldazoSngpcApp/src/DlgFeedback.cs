using System;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App
{
    /// <summary>
    /// Pergunta se o uso foi bom ou teve problema, com um comentário livre.
    /// </summary>
    public partial class DlgFeedback : Form
    {
        public DlgFeedback()
        {
            InitializeComponent();
        }

        public bool HasProblem
        {
            get { return rbProblem.Checked; }
        }

        public string Comment
        {
            get { return txtComment.Text; }
        }

        private void Choice_CheckedChanged(object sender, EventArgs e)
        {
            btnSend.Enabled = rbOk.Checked || rbProblem.Checked;
        }
    }
}
