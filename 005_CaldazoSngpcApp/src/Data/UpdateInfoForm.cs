using System;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Data
{
    /// <summary>
    /// Janela que acompanha a atualização da base de produtos (UpdateData): mensagem, progresso e
    /// o pedido de cancelamento. Os métodos são chamados pela thread da atualização.
    /// </summary>
    public partial class UpdateInfoForm : Form
    {
        private volatile bool mblnCancel;

        public UpdateInfoForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Verdadeiro depois que o usuário pediu o cancelamento.
        /// </summary>
        public bool Cancel
        {
            get { return mblnCancel; }
        }

        public void SetMessage(string strMessage)
        {
            Invoke(new MethodInvoker(() => lblMessage.Text = strMessage));
        }

        public void SetProgressMaximum(int intMaximum)
        {
            Invoke(new MethodInvoker(() => { progressBar.Value = 0; progressBar.Maximum = intMaximum; }));
        }

        public void SetProgressValue(int intValue)
        {
            Invoke(new MethodInvoker(() => progressBar.Value = intValue));
        }

        /// <summary>
        /// Fecha a janela depois do tempo dado, deixando a última mensagem à vista.
        /// </summary>
        public void DisposeTimer(TimeSpan objTime)
        {
            Invoke(new MethodInvoker(() =>
            {
                btnCancel.Enabled = false;
                var objTimer = new Timer { Interval = (int)objTime.TotalMilliseconds };
                objTimer.Tick += (sender, e) => { objTimer.Dispose(); Dispose(); };
                objTimer.Start();
            }));
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            mblnCancel = true;
            btnCancel.Enabled = false;
        }
    }
}
