using System;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Sections.SubSections
{
    /// <summary>
    /// Janela que hospeda um controle de cadastro (InputControl) com uma explicação acima dele; OK
    /// grava pelo controle e só fecha quando ele aceita os dados.
    /// </summary>
    public partial class DlgInputControlContainer : Form
    {
        private InputControl _innerControl;

        public DlgInputControlContainer()
        {
            InitializeComponent();
        }

        public InputControl InnerControl
        {
            get { return _innerControl; }
            set
            {
                pnlContent.Controls.Clear();
                _innerControl = value;
                _innerControl.Dock = DockStyle.Fill;
                pnlContent.Controls.Add(_innerControl);
            }
        }

        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (_innerControl.Save())
                DialogResult = DialogResult.OK;
        }
    }
}
